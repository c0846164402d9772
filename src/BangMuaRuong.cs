/*
 * Builds a horizontally scrolling shop list of chests from the shared shop info and handles
 * viewing and buying them. Each time the object is enabled, renderChestList rebuilds the static
 * chestsData from the shop entries, destroys the previous GUIChest objects and instantiates one
 * prefab and one model per entry. The view button copies the chest's model sprites and description
 * into chestDescription. The open button checks the player's balance, then either sends a buy
 * request or shows a dialog whose callbacks open the coin or gold purchase screens.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BangMuaRuong : MonoBehaviour
{
    public ChestDescription chestDescription;
    public UIPanel chestList;
    public UISprite left; 
    public UISprite right;

    public List<GUIChest> chests;

    /// <summary>
    /// Horizontal spacing between chest prefabs: the n-th entry is placed at x = 200 * n, so the
    /// third one sits at 400.
    /// </summary>
    float chestWidth = 200;


    /// <summary>
    /// Static, so all instances share the filtered list and each render overwrites it; it is null
    /// when no shop info is loaded.
    /// </summary>
    public static Dictionary<string,EGHttpResponse.ItemInfo> chestsData;

    /// <summary>
    /// Shop names that have their own model prefab under UI/Prefabs; any other chest name falls
    /// back to ChestModelEvent, and Combo_Golden_Chest reuses the golden model.
    /// </summary>
    Dictionary<string,string> modelNames = new Dictionary<string,string>{
		{"Silver_Chest","ChestModelSilver"},
		{"Golden_Chest","ChestModelGolden"},
		{"Combo_Golden_Chest","ChestModelGolden"},
		{"Silver_Tool_Chest","ChestModelSilverTool"},
		{"Golden_Tool_Chest","ChestModelGoldenTool"}
    };

    void Start() {
        
    }

   void OnEnable() {
        renderChestList();
    }

    void Update() {
        // Arrow hints follow the panel's horizontal clip position: the left arrow shows past 50
        // and the right one hides past 360, so at 200 both show.
        if (chestList.clipRange.x > 50) {
            left.alpha = 0.6f;
        } else {
            left.alpha = 0;
        }

        if (chestList.clipRange.x > 360) {
            right.alpha = 0;
        } else {
            right.alpha = 0.6f;
        }
    }

    public void getChestsData() {
        // With no shop info, chestsData becomes null and renderChestList returns early, leaving
        // any chests built earlier in place.
        if (EGHttpResponseXedien.instance == null || EGHttpResponseXedien.instance.m_ShopInfo == null || EGHttpResponseXedien.instance.m_ShopInfo.Count == 0) {
            BangMuaRuong.chestsData = null;
            return;
        }
        BangMuaRuong.chestsData = new Dictionary<string, EGHttpResponse.ItemInfo>();
        foreach (KeyValuePair<string, EGHttpResponse.ItemInfo> item in EGHttpResponseXedien.instance.m_ShopInfo) {
            // Only entries whose m_Name contains _Chest and whose description is non-empty are
            // listed.
            if (item.Value.m_Name.Contains("_Chest") && !item.Value.m_sDescription.Equals(string.Empty))
                BangMuaRuong.chestsData.Add(item.Key, item.Value);
        }
    }

    public void renderChestList() {
        getChestsData();
        if (chestsData == null||BangMuaRuong.chestsData.Count==0) return;

        // Old entries are destroyed before rebuilding so that re-enabling does not stack
        // duplicates.
        if (chests != null) {
            for (int i=0;i<chests.Count;i++) {
                Destroy(chests[i].gameObject);
            }
        }

        chests = new List<GUIChest>();
        int count=0;
        foreach (KeyValuePair<string,EGHttpResponse.ItemInfo> item in BangMuaRuong.chestsData) {
            print("renderChestList "+item.Value.m_Name);
            GameObject chest = (GameObject)Instantiate(Resources.Load("UI/Prefabs/Chest"));
            chest.transform.parent = chestList.transform;
            chest.transform.localScale = Vector3.one;
            chest.transform.localPosition = new Vector3(chestWidth * count, 0, 0);

            GUIChest guiChest = chest.GetComponent<GUIChest>();

            chests.Add(guiChest);
            guiChest.data = item.Value;

            if(modelNames.ContainsKey(item.Value.m_Name)) {
                guiChest.model = (GameObject)Instantiate(Resources.Load("UI/Prefabs/" + modelNames[item.Value.m_Name]));
            } else {
                guiChest.model = (GameObject)Instantiate(Resources.Load("UI/Prefabs/ChestModelEvent"));
            }
            guiChest.model.transform.parent = guiChest.transform;
            guiChest.model.transform.localScale = Vector3.one;
            guiChest.model.transform.localPosition = Vector3.zero;

            guiChest.labelName.text = item.Value.m_sDisplayName;
            // A positive coin price wins; the gold price is shown only when the coin price is 0 or
            // less, and onClickOpenChest uses the same rule.
            if (item.Value.m_iBuyCoin > 0)
            {
                guiChest.labelGold.text = item.Value.m_iBuyCoin.ToString();
                //non chest chi bang coin
                guiChest.spriteCoin.spriteName = "Cua_hang_05";
            }
            else
            {
                guiChest.labelGold.text = item.Value.m_iBuyGold.ToString();
                guiChest.spriteCoin.spriteName = "Cua_hang_10";
            }
            

            // Both handlers find the GUIChest through the button's parent, so the buttons must be
            // direct children of the chest prefab root.
            UIEventListener.Get(guiChest.buttonView.gameObject).onClick = onClickViewChest;
            UIEventListener.Get(guiChest.buttonOpen.gameObject).onClick = onClickOpenChest;

            count++;
        }
    }

    void onClickViewChest(GameObject go) {
        chestDescription.gameObject.SetActiveRecursively(true);

        GUIChest guiChest = go.transform.parent.GetComponent<GUIChest>();

        chestDescription.description.text = guiChest.data.m_sDescription;
        // Sprites are copied from the SpriteTop, SpriteBody and SpriteEffect children of the model
        // prefab, so every model must have all three.
        chestDescription.chestCap.spriteName = guiChest.model.transform.Find("SpriteTop").GetComponent<UISprite>().spriteName;
        chestDescription.chest.spriteName = guiChest.model.transform.Find("SpriteBody").GetComponent<UISprite>().spriteName;

        chestDescription.lapLanh.color = guiChest.model.transform.Find("SpriteEffect").GetComponent<UISprite>().color;

        gameObject.SetActiveRecursively(false);
    }

    void onClickOpenChest(GameObject go)
    {
        GUIChest guiChest = go.transform.parent.GetComponent<GUIChest>();
        if (guiChest.data.m_iBuyCoin > 0)
        {
            // Coin prices are checked against myTrophy and gold prices against myMoney; on a
            // shortfall a yes/no dialog is created with OnBuyCoin or OnBuyGold on this object as
            // its callback.
            if(CBQuanLy.instance.myTrophy<guiChest.data.m_iBuyCoin)
            {//not enough coin
                BangQC.Create(BangQC.LoaiBang.YesNo, this.gameObject, "OnBuyCoin", string.Empty, "CoinEmtpy");
                return;
            }
        }
        else
        {
            if (CBQuanLy.instance.myMoney < guiChest.data.m_iBuyGold)
            {
                BangQC.Create(BangQC.LoaiBang.YesNo, this.gameObject, "OnBuyGold", string.Empty, "GoldEmpty");
                return;
            }
        }
        
        // Buys one unit by shop id with WaitForBuyItem as the response handler, and the request
        // type is recorded right after the call.
        EGHttpRequest.BuyItem(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForBuyItem), guiChest.data.m_iShopId, 1);
        EGHttpResponseXedien.instance.m_XedienRequestType = EGHttpResponseXedien.XEDIEN_REQUEST_TYPE.BUY_ITEM;
    }

    void OnExitButton() {
        NGUITools.SetActive(this.gameObject, false);
    }

    void OnBuyCoin() {
        bool isConnnected = false;
        // Counts as connected only when the access token is non-null and non-empty; otherwise an
        // OK/Cancel dialog is created with FacebookConnect as its callback.
        if (FacebookAndroid.getAccessToken() != null && !FacebookAndroid.getAccessToken().Equals(string.Empty)) {
            isConnnected = true;
        }
        if (isConnnected) {
            MuaXuScreen.Create();
            MuaVangScreen.ReleaseObject();
            NGUITools.SetActive(this.gameObject, false);
        } else
            BangQC.Create(BangQC.LoaiBang.OkCancel, this.gameObject, "FacebookConnect", string.Empty, "Not_connect_facebook_warning");
    }

    void OnBuyGold() {
        // Needs a BangDKChinh in the scene for its moneyInfo.
        MuaVangScreen.Create((FindObjectOfType(typeof(BangDKChinh)) as BangDKChinh).moneyInfo);
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Returns home through BangDKChinh, then calls OnFacebookButton on NhinXepHang and hides this
    /// board; both objects must exist in the scene.
    /// </summary>
    void FacebookConnect() {
        (FindObjectOfType(typeof(BangDKChinh)) as BangDKChinh).OnHome();

        Debug.Log("Facebook connect &&&");
        (FindObjectOfType(typeof(NhinXepHang)) as NhinXepHang).OnFacebookButton();
        gameObject.SetActiveRecursively(false);
    }

}
