using UnityEngine;

/// <summary>
/// The "Nhaxe" level's objects for events, rewards, help, settings and the phone check, as the scene holds them
/// (only what the code finds, binds or sends to), put into the level Lobby.Enter built.
/// </summary>
public static class EventsLevel
{
	/// <summary>
	/// The event board (GUIEventList: "ItemContainer", "ButtonClose"; Awake hides it), the first-payment button
	/// "reward_btn" (an NGUI activate button showing "FirstPaymentReward"), the help list on the extra "Help"
	/// screen, the settings screen (the TuyChinhScreen prefab) as the extra "Setting" screen, the contact links.
	/// </summary>
	public static void Build()
	{
		BangDKChinh main = Lobby.Main;
		GameObject board = Go("EventList", Lobby.Root);
		Panel(board);
		Button("ButtonClose", board, board, null);
		board.AddComponent<GUIEventList>();
		Button("reward_btn", GameObject.Find("LeftopAnchorEvent"), null, null);

		Panel(main.extraScreenHelp);
		main.extraScreenHelp.AddComponent<GUIHelpList>();

		GameObject setting = (GameObject)Object.Instantiate(Resources.Load("UI/Prefabs/TuyChinhScreen"));
		setting.name = "Setting";
		setting.transform.parent = main.extraScreens.transform;
		Object.DestroyImmediate(main.extraScreenSetting);
		main.extraScreenSetting = setting;

		Button("HomePageBtn", main.extraScreenContact, main.gameObject, "OnLinkHomePage");
		Button("FacebookPageBtn", main.extraScreenContact, main.gameObject, "OnLinkFacebook");
	}

	/// <summary>The phone check board: number, code and search panels, each with its input and buttons.</summary>
	public static XacThucPhone Phone()
	{
		GameObject go = Go("XacThucPhone", Lobby.Root);
		XacThucPhone phone = go.AddComponent<XacThucPhone>();
		phone.SendObj = Go("Send", go);
		phone.PhoneInput = Go("PhoneInput", phone.SendObj).AddComponent<UIInput>();
		Button("SendBtn", phone.SendObj, go, "OnSendPhoneNumber");
		phone.ConfirmObj = Go("Confirm", go);
		phone.CodeInput = Go("CodeInput", phone.ConfirmObj).AddComponent<UIInput>();
		Button("ConfirmBtn", phone.ConfirmObj, go, "OnSendConfirmCode");
		Button("ReInputBtn", phone.ConfirmObj, go, "OnReInputPhone");
		phone.SearchObj = Go("Search", go);
		phone.SearchInput = Go("SearchInput", phone.SearchObj).AddComponent<UIInput>();
		Button("VerifyBtn", phone.SearchObj, go, "OnReInputPhone");
		Button("SearchBtn", phone.SearchObj, go, "OnSearchFriend");
		phone.SendMessage("OnVisibile");
		return phone;
	}

	// a list's "ItemContainer": a draggable panel with its scroll bar
	static void Panel(GameObject list)
	{
		GameObject items = Go("ItemContainer", list);
		items.AddComponent<UIDraggablePanel>().verticalScrollBar = Go("ScrollBar", list).AddComponent<UIScrollBar>();
	}

	// a button as NGUI's: collider, UIButton, and (with fn) a UIButtonMessage sending fn to target
	static UIButton Button(string name, GameObject parent, GameObject target, string fn)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<BoxCollider>();
		if (fn != null)
		{
			UIButtonMessage msg = go.AddComponent<UIButtonMessage>();
			msg.target = target;
			msg.functionName = fn;
		}
		return go.AddComponent<UIButton>();
	}

	static GameObject Go(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}
}
