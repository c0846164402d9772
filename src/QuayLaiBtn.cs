/*
 * Sends the main menu from its current screen back to the XepHangGoc screen.
 */
using UnityEngine;

public class QuayLaiBtn : MonoBehaviour 
{
	public BangDKChinh mainMenu;

	// Use this for initialization
	void Start () {
	
    }
		
    public void OnQuayLaiBtn()
    {                          
		mainMenu.VisibleMenu(mainMenu.currentMenu, CBQuanLy.Cuaso.XepHangGoc);
    }
}
