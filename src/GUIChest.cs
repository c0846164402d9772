/*
 * Holds references to one chest row's coin sprite, its open and view buttons, and its gold and
 * name labels; data and model are only declared here.
 */
using UnityEngine;

public class GUIChest : MonoBehaviour
{
	public EGHttpResponse.ItemInfo data;
	public UISprite spriteCoin;
	public UIButton buttonOpen;
	public UIButton buttonView;
	public UILabel  labelGold;
	public UILabel labelName;
	
	public GameObject model;

	/// <summary>
	/// Each named child must exist, since GetComponent is called directly on the Find result.
	/// </summary>
	void Awake ()
	{
		spriteCoin = transform.Find("SpriteCoin").GetComponent<UISprite>();
		buttonOpen = transform.Find("ButtonOpen").GetComponent<UIButton>();
		buttonView = transform.Find("ButtonView").GetComponent<UIButton>();
		labelGold = transform.Find("LabelGold").GetComponent<UILabel>();
		labelName = transform.Find("LabelName").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

}
