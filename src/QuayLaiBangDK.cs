/*
 * The three handlers differ only in the CBQuanLy.Cuaso value they store. Each starts a black fade
 * on the object tagged Popup, clears the player's race state and records the target screen on
 * CBQuanLy.instance before the level load begins.
 */
using UnityEngine;

/// <summary>
/// Return-to-lobby buttons for a race: each sets which lobby screen to open, then loads "Nhaxe"
/// asynchronously.
/// </summary>
public class QuayLaiBangDK : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
	}
		
    public void OnReturnMyCarRoom(GameObject sender)
    {
        #region fadeout
        GameObject popArea = GameObject.FindGameObjectWithTag("Popup");
        HieuUngMoDan.Shot(popArea, Color.black, 0.0f, 1.0f, 1.0f);
        #endregion

		NguoiChoi.instance.Clear();			
		CBQuanLy.instance.selectMenu = CBQuanLy.Cuaso.NhaXeScreen;
		UIButton button = sender.GetComponent<UIButton>();
        // When present, the sender's UIButton is disabled so a second tap cannot start another
        // load, and time scale is reset to 1 here; a sender without a UIButton skips both steps.
        if (button != null)
        {
            Time.timeScale = 1.0f;
            button.isEnabled = false;
        }
		Application.LoadLevelAsync("Nhaxe");
    }
	
	public void OnReturnShop(GameObject sender)
    {
        #region fadeout
        GameObject popArea = GameObject.FindGameObjectWithTag("Popup");
        HieuUngMoDan.Shot(popArea, Color.black, 0.0f, 1.0f, 1.0f);
        #endregion
		
		NguoiChoi.instance.Clear();			
		CBQuanLy.instance.selectMenu = CBQuanLy.Cuaso.MuaDoScreen;
		UIButton button = sender.GetComponent<UIButton>();
        if (button != null)
        {
            Time.timeScale = 1.0f;
            button.isEnabled = false;
        }
		Application.LoadLevelAsync("Nhaxe");
    }

    public void OnReturnReady(GameObject sender)
    {
        #region fadeout
        GameObject popArea = GameObject.FindGameObjectWithTag("Popup");
        HieuUngMoDan.Shot(popArea, Color.black, 0.0f, 1.0f, 1.0f);
        #endregion

		NguoiChoi.instance.Clear();	
		CBQuanLy.instance.selectMenu = CBQuanLy.Cuaso.XepHangGoc;
		UIButton button = sender.GetComponent<UIButton>();
        if (button != null)
        {
            Time.timeScale = 1.0f;
            button.isEnabled = false;
        }		
		Application.LoadLevelAsync("Nhaxe");
    }
}
