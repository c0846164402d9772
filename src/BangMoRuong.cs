/*
 * Plays a reward-reveal animation for one or several opened chests and maps item identifiers to
 * sprite names and display names. OpenChest activates the object, resets timer and puts every
 * widget into its starting state: chests and caps are black and opaque, while labels, icons and
 * effect widgets are transparent. It also fills in each item's label, icon and class frame. Update
 * then advances timer every frame and drives a three-second sequence in one-second bands: brighten
 * the chest, swap to the open cap while laplanhTexture or lapLanhSprite rises, then fade the chest
 * out and reveal the items. The single-chest path runs when itemQuantity has exactly one entry and
 * uses the texture widgets; any other count uses the sprite arrays slot by slot.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BangMoRuong : MonoBehaviour
{
    #region Member Variable
    /// <summary>
    /// Seconds since the last OpenChest call; Update adds Time.deltaTime each frame and picks the
    /// animation band from it, so OpenChest must reset it to 0 for the sequence to replay.
    /// </summary>
    float timer = 0;
    /// <summary>
    /// Chest kind read by both OpenChest and Update: 1 picks chestTextures[0] with gold caps, 0
    /// picks chestTextures[1] with silver caps, 2 and 3 pick chestTextures[2] and [3] with tool
    /// caps, and any other value picks chestTextures[4] with event caps.
    /// </summary>
    public int m_bGoldChest;
    /// <summary>
    /// Item identifiers, parallel to itemQuantity; each entry is matched by substring (_Part, _S_,
    /// _A_, _B_, Event_Item_) and passed through ItemToDisplayName and ItemToSpriteName.
    /// </summary>
    public string[] itemName;
    /// <summary>
    /// Its length chooses the layout: exactly one entry uses the single-chest textures, and any
    /// other length uses the per-slot sprite arrays, which must then have at least that many
    /// elements.
    /// </summary>
    public int[] itemQuantity;
    
    /// <summary>
    /// Widgets of the single-chest layout; OpenChest sets their starting alpha, colour and texture,
    /// and Update animates them.
    /// </summary>
    public UITexture chestTexture;
    public UITexture chestCapTexture;
    public UITexture splashTexture;
    public UITexture laplanhTexture;
    /// <summary>
    /// Per-slot chest bodies of the multi-chest layout; its length is the slot count, so itemLabel,
    /// itemIcon, itemBackground, lapLanhSprite and chestCapSprite need at least as many elements,
    /// since OpenChest's clearing loop and Update index them up to chestSprite.Length.
    /// </summary>
    public UISprite[] chestSprite;
    public UILabel[] itemLabel;
    
    // Display Item Image
    public UITexture itemTexture;
    /// <summary>
    /// Index 0 doubles as the single-chest icon; for Event_Item_ rewards the single path reveals
    /// itemTexture instead, which downloadTexture fills.
    /// </summary>
    public UISprite[] itemIcon;
    /// <summary>
    /// Class frame used only behind _Part items; OpenChest deactivates it for every other item, and
    /// Update fades it in during the last band.
    /// </summary>
    public UISprite[] itemBackground;
    
    // Miltiple chest
    public UISprite[] lapLanhSprite;
    /// <summary>
    /// All slots share one closed cap sprite at capPosition[0]; Update swaps each one to the open
    /// sprite at capPosition[1].
    /// </summary>
    public UISprite[] chestCapSprite;
	
	// Texture For single chest
	public Texture2D[] chestTextures;
	/// <summary>
	/// Each cap array holds closed caps at the lower indices and open caps at the higher ones:
	/// gold, silver and event use [0] closed and [1] open, while the tool array needs four entries,
	/// [0] and [1] closed for kinds 2 and 3, and [2] and [3] open.
	/// </summary>
	public Texture2D[] silverChestCapTextures;
	public Texture2D[] goldChestCapTextures;
	public Texture2D[] toolChestCapTextures;
	public Texture2D[] eventChestCapTextures;
	
	// Postion for parsing chest
	public Vector3[] capPosition;
	
	// Gui chest display
	public GameObject muaChest;
    #endregion
    #region Chest Methods
    /// <summary>
    /// Must run before the Update animation means anything: it activates the whole hierarchy,
    /// zeroes timer and sets every widget to its frame-zero state, then fills in labels and icons
    /// so they are ready when Update reveals them after two seconds.
    /// </summary>
    public void OpenChest()
    {
        gameObject.SetActiveRecursively(true);
        if(itemQuantity.Length == 1)
        {
            timer = 0;
			// Change chest type
			if(m_bGoldChest == 1)
			{
				// Closed body and cap for the chest kind; Update later replaces only the cap, with
				// the open texture from the same array.
				chestTexture.mainTexture = chestTextures[0];
				chestCapTexture.mainTexture = goldChestCapTextures[0];
			}
			else if(m_bGoldChest == 0)
			{
				chestTexture.mainTexture = chestTextures[1];
				chestCapTexture.mainTexture = silverChestCapTextures[0];
			}
			else if(m_bGoldChest == 2)
			{
				chestTexture.mainTexture = chestTextures[2];
				chestCapTexture.mainTexture = toolChestCapTextures[0];
			}
			else if(m_bGoldChest == 3)
			{
				chestTexture.mainTexture = chestTextures[3];
				chestCapTexture.mainTexture = toolChestCapTextures[1];
			}
			else
			{
				chestTexture.mainTexture = chestTextures[4];
				chestCapTexture.mainTexture = eventChestCapTextures[0];
			}
            // Body and cap start opaque but black so Update can brighten them by adding to their
            // colour, while the item, label, laplanhTexture and splash stay invisible until the
            // last band.
            itemTexture.alpha = 0;
            chestTexture.alpha = 1;
            chestTexture.color = new Color(0,0,0,1);
            splashTexture.alpha = 0;
            itemLabel[0].alpha = 0;
            laplanhTexture.alpha = 0;
            chestCapTexture.alpha = 1;
            itemIcon[0].alpha = 0;
            chestTexture.MakePixelPerfect();
            chestCapTexture.color = new Color(0,0,0,1);
			// capPosition needs four entries: [0] and [1] are the closed and open cap positions
			// for gold and silver, and [2] and [3] are those for the tool and event kinds.
			if(m_bGoldChest == 1 || m_bGoldChest == 0)
			{
            	chestCapTexture.transform.localPosition = capPosition[0];
			}
			else
			{
				chestCapTexture.transform.localPosition = capPosition[2];
			}
            chestCapTexture.MakePixelPerfect();
            
            // Quantities above one get a prefix with no spaces, e.g. 3 of Booster gives "3xNitro";
            // a quantity of 1 gives "Nitro" alone, and an unmapped name gives an empty display
            // name.
            if(itemQuantity[0] > 1)
            {
                itemLabel[0].text = itemQuantity[0].ToString() + "x" + ItemToDisplayName(itemName[0]);
            }
            else
            {
                itemLabel[0].text = ItemToDisplayName(itemName[0]);
            }
            
            // Part items get a class frame chosen by the _S_, _A_ or _B_ marker; the frame is
            // activated at alpha 0 so Update can fade it in, and if no marker matches it keeps
            // whatever sprite it already had.
            if(itemName[0].Contains("_Part"))
            {
                itemBackground[0].alpha = 0;
                itemBackground[0].gameObject.SetActiveRecursively(true);
                // ItemToSpriteName already strips _Part, so e.g. BMW_A_Part shows the BMW_A
                // sprite.
                itemIcon[0].spriteName = ItemToSpriteName(itemName[0]).Replace("_Part", string.Empty);
                if(itemName[0].Contains("_S_"))
                {
                    itemBackground[0].spriteName = "manh_Sclass";
                }
                else if(itemName[0].Contains("_A_"))
                {
                    itemBackground[0].spriteName = "manh_Aclass";
                }
                else if(itemName[0].Contains("_B_"))
                {
                    itemBackground[0].spriteName = "manh_Bclass";
                }
                
            }
            else if(itemName[0].Contains("Event_Item_"))
            {
                // Event items have no atlas sprite: the image link is looked up in the shop info
                // under the item name and fetched by coroutine, and Update reveals itemTexture
                // rather than itemIcon for them.
                itemBackground[0].gameObject.SetActiveRecursively(false);			
				StartCoroutine(downloadTexture(EGHttpResponseXedien.instance.m_ShopInfo[itemName[0]].m_sImageLink));
            }
            else if(itemName[0].Equals("Coin"))
            {
                itemBackground[0].gameObject.SetActiveRecursively(false);
                // Coin and Gold are matched exactly and use fixed sprites instead of the mapper.
                itemIcon[0].spriteName = "muado2_07";
                itemIcon[0].MakePixelPerfect();
            }
            else if(itemName[0].Equals("Gold"))
            {
                itemBackground[0].gameObject.SetActiveRecursively(false);
                itemIcon[0].spriteName = "mua-vang_11";
                itemIcon[0].MakePixelPerfect();
            }
            else
            {
                // Any other item uses its mapped sprite name, which for names the mapper does not
                // list is the identifier itself.
                itemBackground[0].gameObject.SetActiveRecursively(false);
                itemIcon[0].spriteName = ItemToSpriteName(itemName[0]);
                itemIcon[0].MakePixelPerfect();
            }
            
        }
        else
        {
            // Each slot i below the item count is reset like the single layout and filled from
            // itemName[i] and itemQuantity[i]; for example, two items fill slots 0 and 1, and the
            // next loop empties the rest.
            timer = 0;
            for(int i = 0 ; i < itemQuantity.Length ; ++i)
            {
                    chestSprite[i].alpha = 1;
                    chestSprite[i].color = new Color(0,0,0,1);
                    splashTexture.alpha = 0;
                    itemLabel[i].alpha = 0;
                    itemBackground[i].alpha = 0;
                    itemIcon[i].alpha = 0;
                    lapLanhSprite[i].alpha = 0;
                    chestCapSprite[i].alpha = 1;
                    // Every slot uses the same closed cap whatever m_bGoldChest holds, unlike the
                    // single path.
                    chestCapSprite[i].spriteName = ("Ruong_vang_vua_nap1");
                    chestCapSprite[i].color = new Color(0,0,0,1);
                chestCapSprite[i].transform.localPosition = capPosition[0];
                    chestCapSprite[i].MakePixelPerfect();
                    
                    if(itemQuantity[i] > 1)
                    {
                        itemLabel[i].text = itemQuantity[i].ToString() + "x" + ItemToDisplayName(itemName[i]);
                    }
                    else
                    {
                        itemLabel[i].text = ItemToDisplayName(itemName[i]);
                    }
                    
                    // Part handling matches the single path, but icons are not resized here;
                    // Update calls MakePixelPerfect on them while fading them in.
                    if(itemName[i].Contains("_Part"))
                    {
                        if(itemName[i].Contains("_S_"))
                        {
                            itemBackground[i].spriteName = "manh_Sclass";
                        }
                        else if(itemName[i].Contains("_A_"))
                        {
                            itemBackground[i].spriteName = "manh_Aclass";
                        }
                        else if(itemName[i].Contains("_B_"))
                        {
                            itemBackground[i].spriteName = "manh_Bclass";
                        }
                        itemBackground[i].gameObject.SetActiveRecursively(true);
                        itemIcon[i].spriteName = ItemToSpriteName(itemName[i]).Replace("_Part", string.Empty);
                    }
                    else
                    {
                        itemBackground[i].gameObject.SetActiveRecursively(false);
                        itemIcon[i].spriteName = ItemToSpriteName(itemName[i]);
                    }
            }           
            // Slots beyond the items are emptied, so none shows what an earlier opening left there.
            for(int i = itemQuantity.Length ; i < chestSprite.Length ; ++i)
            {
                itemLabel[i].text = string.Empty;
                itemIcon[i].spriteName = string.Empty;
                itemBackground[i].gameObject.SetActiveRecursively(false);
            }
        }
    }
    
    /// <summary>
    /// Coroutine that waits for the WWW request to finish, then assigns its texture to itemTexture
    /// and activates it; it leaves alpha alone, which the single-chest Update sets to 1 in its last
    /// band.
    /// </summary>
    IEnumerator downloadTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        
        itemTexture.mainTexture = www.texture;
        NGUITools.SetActive(itemTexture.gameObject, true);
    }
    
    /// <summary>
    /// Maps an item identifier to an atlas sprite name: it strips _Part, collapses any name
    /// containing Event_Chest to Event_Chest, renames five fixed items and otherwise returns the
    /// stripped name, so Camaro_B_Part gives Camaro_B.
    /// </summary>
    public static string ItemToSpriteName(string itemName)
    {
        if(itemName.Contains("_Part"))
        {
            itemName = itemName.Replace("_Part", string.Empty);
        }
        
        if(itemName.Contains("Event_Chest"))
        {
            itemName = "Event_Chest";
        }
        switch(itemName)
        {
            case("Combo_Golden_Chest"):
                return "Golden_Chest";
            case("PremiumOil"):
                return "Cua_hang_21";
            case("Booster"):
                return "Cua_hang_23";
            case("LastOil"):
                return "Cua_hang_34";
            case("FrontSensor"):
                return "Cua_hang_48";
            default:
                return itemName;
        }
    }
    
    /// <summary>
    /// Any name containing _Chest is read from the shop info by key, so that entry must exist;
    /// other names go through a fixed table that has separate entries for parts, and unknown names
    /// give an empty string.
    /// </summary>
    public static string ItemToDisplayName(string itemName)
    {
        if(itemName.Contains("_Chest"))
        {
            return EGHttpResponseXedien.instance.m_ShopInfo[itemName].m_sDisplayName;
        }
        switch(itemName)
        {
            case("Wave_C"):
                return "Wave chiến";
            case("PinkMiniVan_C"):
                return "Pink Rhino";
            case("CyanMiniVan_B"): 
                return "Silver Rhino";            
            case("Camaro_B"): 
                return "Cheetah";            
            case("SUVX5_B"): 
                return "Big Hawk";            
            case("Cadilac_B"): 
                return "Little Bear";            
            case("AudiTT_B"): 
                return "Red Thunder";            
            case("BMW_A"): 
                return "Panther";            
            case("Mustang_A"): 
                return "Sailfish";            
            case("RX8_A"): 
                return "Beano";            
            case("MiniVan_C"): 
                return "Mini8008";            
            case("Beetle_B"): 
                return "Cute Meow";            
            case("LegoF1Red_B"): 
                return "Fer80";            
            case("Hummer_A"): 
                return "Dinosaur";            
            case("Minicooper_B"): 
                return "Lolita";            
            case("SportMotor_A"): 
                return "Blue BFZ";            
            case("CruiserMotor_A"): 
                return "Black BGZ";            
            case("Lada_A"): 
                return "Tập lái";            
            case("ToonBluePolice_A"): 
                return "Xe cảnh sát";            
            case("ToonRedFireDept_A"): 
                return "Xe cứu hỏa";            
            case("ToonPinkVan_A"): 
                return "Nữ y tá";            
            case("Gallardo_S"): 
                return "Gaurus";            
            case("ToonHelicopter_A"): 
                return "Trực thăng";            
            case("Porsche_S"): 
                return "Super Model";            
            case("BH_B"): 
                return "RocketK";            
            case("Vanquish_S"): 
                return "Silver Lighting";            
            case("RocketCarRed_C"): 
                return "Orange Rocket";            
            case("RocketCarYellow_C"): 
                return "Yeallow Rocket";            
            case("TrackRacingCarBlue_C"): 
                return "Xe đua F1";            
            case("MonsterTruck1_C"): 
                return "Xe Khủng 1";            
            case("MonsterTruck2_C"): 
                return "Xe Khủng 2";            
            case("MonsterTruck3_B"): 
                return "Xe Khủng 3";
            case("Wave_C_Part"): 
                return "Mảnh Wave chiến";
            case("PinkMiniVan_C_Part"): 
                return "Mảnh Pink Rhino";
            case("CyanMiniVan_B_Part"): 
                return "Mảnh Silver Rhino";            
            case("Camaro_B_Part"): 
                return "Mảnh Cheetah";            
            case("SUVX5_B_Part"): 
                return "Mảnh Big Hawk";            
            case("Cadilac_B_Part"): 
                return "Mảnh Little Bear";            
            case("AudiTT_B_Part"): 
                return "Mảnh Red Thunder";            
            case("BMW_A_Part"): 
                return "Mảnh Panther";            
            case("Mustang_A_Part"): 
                return "Mảnh Sailfish";            
            case("RX8_A_Part"): 
                return "Mảnh Beano";            
            case("MiniVan_C_Part"): 
                return "Mảnh Mini8008";            
            case("Beetle_B_Part"): 
                return "Mảnh Cute Meow";            
            case("LegoF1Red_B_Part"): 
                return "Mảnh Fer80";            
            case("Hummer_A_Part"): 
                return "Mảnh Dinosaur";            
            case("Minicooper_B_Part"): 
                return "Mảnh Lolita";            
            case("SportMotor_A_Part"): 
                return "Mảnh Blue BFZ";            
            case("CruiserMotor_A_Part"): 
                return "Mảnh Black BGZ";            
            case("Lada_A_Part"): 
                return "Mảnh Tập lái";            
            case("ToonBluePolice_A_Part"): 
                return "Mảnh Xe cảnh sát";            
            case("ToonRedFireDept_A_Part"): 
                return "Mảnh Xe cứu hỏa";            
            case("ToonPinkVan_A_Part"): 
                return "Mảnh Nữ y tá";            
            case("Gallardo_S_Part"): 
                return "Mảnh Gaurus";            
            case("ToonHelicopter_A_Part"): 
                return "Mảnh Trực thăng";            
            case("Porsche_S_Part"): 
                return "Mảnh Super Model";            
            case("BH_B_Part"): 
                return "Mảnh RocketK";            
            case("Vanquish_S_Part"): 
                return "Mảnh Silver Lighting";            
            case("RocketCarRed_C_Part"): 
                return "Mảnh Orange Rocket";            
            case("RocketCarYellow_C_Part"): 
                return "Mảnh Yellow Rocket";            
            case("TrackRacingCarBlue_C_Part"): 
                return "Mảnh Xe đua F1";            
            case("MonsterTruck1_C_Part"): 
                return "Mảnh Xe Khủng 1";            
            case("MonsterTruck2_C_Part"): 
                return "Mảnh Xe Khủng 2";            
            case("MonsterTruck3_B_Part"): 
                return "Mảnh Xe Khủng 3"; 

                //Item
            case("PremiumOil"): 
                return "Xăng sạch";
            case("Booster"): 
                return "Nitro";
            case("LastOil"): 
                return "Nhiên liệu khẩn cấp";
            case("FrontSensor"): 
                return "Cảm biến trước mặt"; 
                
            case("car_body_S"):
                return "Vỏ xe cấp S";
            case("car_body_A"):
                return "Vỏ xe cấp A";
            case("car_body_B"):
                return "Vỏ xe cấp B";
            case("car_tire_S"):
                return "Bánh xe cấp S";
            case("car_tire_A"):
                return "Bánh xe cấp A";
            case("car_tire_B"):
                return "Bánh xe cấp B";
            case("car_engine_S"):
                return "Động cơ cấp S";
            case("car_engine_A"):
                return "Động cơ cấp A";
            case("car_engine_B"):
                return "Động cơ cấp B";
            case("car_chassis_S"):
                return "Khung xe cấp S";
            case("car_chassis_A"):
                return "Khung xe cấp A";
            case("car_chassis_B"):
                return "Khung xe cấp B";
            default:
                return string.Empty;
        }
    }
    #endregion
    
    void Start()
    {
    
    }
    
    /// <summary>
    /// Hides the whole board; in the Nhaxe scene it also reactivates the NhaXeScreen inventory
    /// board, found by type, so that scene must contain one.
    /// </summary>
    void OnExitButton()
    {
        gameObject.SetActiveRecursively(false);
        if(Application.loadedLevelName.Equals("Nhaxe"))
        {
            (FindObjectOfType(typeof(NhaXeScreen)) as NhaXeScreen).inventoryBoard.SetActiveRecursively(true);
        }
        
    }
    
    /// <summary>
    /// Drives the reveal from timer in bands: up to 1 s brighten, up to 2 s open the cap and raise
    /// the effect, up to 3 s fade the chest out and reveal the items; after 3 s no branch matches
    /// and the widgets stay as they are.
    /// </summary>
    void Update()
    {
        timer += Time.deltaTime;
        if(itemQuantity.Length == 1)
        {
            if(timer <= 1)
            {
                // Adding deltaTime to each channel takes black to about white in one second: at 60
                // frames per second each frame adds about 0.0167, and 60 frames add about 1.0.
                chestTexture.color += new Color(Time.deltaTime, Time.deltaTime, Time.deltaTime, 0);
                chestCapTexture.color += new Color(Time.deltaTime, Time.deltaTime, Time.deltaTime, 0);
            }
            else if(timer <= 2)
            {
                // From 1.2 s on, the open cap and its position are applied on every frame of the
                // band, not just once.
                if(timer >= 1.2f)
                {
					if(m_bGoldChest == 1)
					{
                    	chestCapTexture.mainTexture = goldChestCapTextures[1];
					}
					else if(m_bGoldChest == 0)
					{
						chestCapTexture.mainTexture = silverChestCapTextures[1];
					}
					else if(m_bGoldChest == 2)
					{
						chestCapTexture.mainTexture = toolChestCapTextures[2];
					}
					else if(m_bGoldChest == 3)
					{
						chestCapTexture.mainTexture = toolChestCapTextures[3];
					}
					else
					{
						chestCapTexture.mainTexture = eventChestCapTextures[1];
					}
					
					if(m_bGoldChest == 1 || m_bGoldChest == 0)
					{
                    	chestCapTexture.transform.localPosition = capPosition[1];
					}
					else
					{
						chestCapTexture.transform.localPosition = capPosition[3];
					}
                }
                
                
                // laplanhTexture alpha climbs by deltaTime, reaching about 1 by the end of the
                // band.
                laplanhTexture.alpha += Time.deltaTime;
                chestCapTexture.MakePixelPerfect();
            }
            else if(timer <= 3)
            {
                // Subtracting twice deltaTime fades an opaque widget in about half a second, e.g.
                // alpha 1 at 2.0 s nears 0 around 2.5 s, while itemBackground fades in at the same
                // rate.
                chestTexture.alpha -= 2f * Time.deltaTime;
                chestCapTexture.alpha -= 2f * Time.deltaTime;
                itemLabel[0].alpha = 1;
                laplanhTexture.alpha -= 2f * Time.deltaTime;
                splashTexture.alpha -= 2f * Time.deltaTime;
                itemBackground[0].alpha += 2f *Time.deltaTime;
                // Event items reveal itemTexture, which downloadTexture fills; all others reveal
                // itemIcon[0].
                if(itemName[0].Contains("Event_Item_"))
                {
                    itemTexture.alpha = 1;
                }
                else
                {
                    itemIcon[0].alpha =1;
                }
            }
        }
        else
        {
            // The multi path loops over every chestSprite slot, including those OpenChest emptied,
            // so those slots animate with blank labels and icons.
            if(timer <= 1)
            {
                for(int i = 0 ; i < chestSprite.Length ; ++i)
                {
                    chestSprite[i].color += new Color(Time.deltaTime, Time.deltaTime, Time.deltaTime, 0);
                    chestCapSprite[i].color += new Color(Time.deltaTime, Time.deltaTime, Time.deltaTime, 0);
                }            
            }
            else if(timer <= 2)
            {
                for(int i = 0 ; i < chestSprite.Length ; ++i)
                {
                    if(timer >= 1.2f)
                    {
                        // Each slot switches to the open cap sprite at capPosition[1], the same
                        // position the gold and silver single chests use.
                        chestCapSprite[i].spriteName = ("Ruong_vang_vua_nap2");
                        chestCapSprite[i].transform.localPosition = capPosition[1];
                    }
                    
                    
                    lapLanhSprite[i].alpha += Time.deltaTime;
                    chestCapSprite[i].MakePixelPerfect();
                }
            }
            else if(timer <= 3)
            {
                for(int i = 0 ; i < chestSprite.Length ; ++i)
                {
                    chestSprite[i].alpha -= 2f * Time.deltaTime;
                    chestCapSprite[i].alpha -= 2f * Time.deltaTime;
                    itemLabel[i].alpha = 1;
                    lapLanhSprite[i].alpha -= 2f * Time.deltaTime;
                    itemBackground[i].alpha += 2f *Time.deltaTime;
                    // Icons fade in rather than appear at once, and are resized here because
                    // OpenChest set their sprite names without MakePixelPerfect.
                    itemIcon[i].alpha += 2f * Time.deltaTime;
                    itemIcon[i].MakePixelPerfect();
                }
            }
        }
    }
}
