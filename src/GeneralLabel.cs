/*
 * Sets its own UISprite or UILabel each time it is enabled. The value comes from the selected car
 * (CBQuanLy.carName and its class in ThongTinXeQuanLy) or from shop prices keyed by this
 * GameObject's name. valueType picks which value to show, and PART_NEED sets nothing.
 */
using System;
using UnityEngine;

public class GeneralLabel : MonoBehaviour
{
	
	public enum ValueType{
		CAR_ICON, PUZZLE_ICON, PART_NEED, PART_HAVE, ITEM_PRICE_COIN, ITEM_PRICE_GOLD
	}
	
	public ValueType valueType;
	
	void Start ()
	{
		
	}
	
	public void OnEnable(){
		switch(valueType){
		case ValueType.CAR_ICON:
			// The sprite name is built from the car name, "_" and the class letter, then converted
			// by BangMoRuong.ItemToSpriteName.
			this.GetComponent<UISprite>().spriteName = BangMoRuong.ItemToSpriteName(CBQuanLy.instance.carName.ToString()+"_"+ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString());
			break;
			
		case ValueType.PUZZLE_ICON:
			// Classes C, B, A and S each pick their matching manh_ sprite; any other class keeps
			// the current sprite.
			if(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString().Equals("C")){
				this.GetComponent<UISprite>().spriteName = "manh_Cclass";
			}else if(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString().Equals("B")){
				this.GetComponent<UISprite>().spriteName = "manh_Bclass";
			}else if(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString().Equals("A")){
				this.GetComponent<UISprite>().spriteName = "manh_Aclass";
			}else if(ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString().Equals("S")){
				this.GetComponent<UISprite>().spriteName = "manh_Sclass";
			}
			break;
			
		case ValueType.PART_HAVE:
			// Shows owned parts over buyCost: with 3 parts and a buyCost of 10 it reads "3/10",
			// and a missing inventory key reads "0/10".
			if(EGHttpResponseXedien.instance.m_Inventory.ContainsKey(CBQuanLy.instance.carName.ToString()+"_"+ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString()+"_Part")){
				this.GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_Inventory[CBQuanLy.instance.carName.ToString()+"_"+ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).classType.ToString()+"_Part"].m_iQuanlity.ToString()+"/"+ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).buyCost.ToString();
			}else{
				this.GetComponent<UILabel>().text = "0/"+ThongTinXeQuanLy.instance.GetThongTinXe(CBQuanLy.instance.carName).buyCost.ToString();
			}
			break;
			
		case ValueType.PART_NEED:
			break;
			
		case ValueType.ITEM_PRICE_COIN: //GIÁ ICON XU
			// The GameObject's name must be a key in m_ShopInfo.
			this.GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo[this.name].m_iBuyCoin.ToString();
			break;
			
		case ValueType.ITEM_PRICE_GOLD: //GIÁ ICON VÀNG
			this.GetComponent<UILabel>().text = EGHttpResponseXedien.instance.m_ShopInfo[this.name].m_iBuyGold.ToString();
			break;
		}
	}
}
