/*
 * Event panel that builds one GUIEventItem row per event. A locally built first-payment and
 * first-Facebook event always comes first, followed by the server's m_EventInfo list. Enabling the
 * panel sends the GetEventInfo request, and renderList rebuilds every row. selectedIndex keeps one
 * row open while repositionItems restacks all rows under it. Clicking a title selects its row, and
 * instance points at the last panel to wake.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUIEventList : MonoBehaviour
{
	public Transform itemContainer;
	public static GUIEventList instance;
	public List<GUIEventItem> items;
	public List<EGHttpResponse.EventInfo> eventsData;
	public UIButton buttonClose;
	
	/// <summary>
	/// Deactivating before the lookups is harmless, because Transform.Find also finds inactive
	/// children.
	/// </summary>
	void Awake () {
		instance = this;
		itemContainer = transform.Find("ItemContainer");
		this.gameObject.SetActiveRecursively(false);
		
		buttonClose = transform.Find("ButtonClose").GetComponent<UIButton>();
		UIEventListener.Get(buttonClose.gameObject).onClick =this.onClickButtonClose;
	}
	
	public void onClickButtonClose(GameObject go){
		this.gameObject.SetActiveRecursively(false);
	}
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	/// <summary>
	/// Rows are destroyed but the list is kept; renderList replaces it right after.
	/// </summary>
	public void clearItems()
	{
		if(items != null){
			for (int i=0; i<items.Count; i++){
				UnityEngine.Object.Destroy(items[i].gameObject);
			}
		}
	}
	
	/// <summary>
	/// The fixed event is added before the server events, so it is always index 0.
	/// </summary>
	public void getEventsData()
	{
		eventsData = new List<EGHttpResponse.EventInfo>();
		
		getFixedEvents();
		
		if(EGHttpResponse.instance.m_EventInfo != null){
			for (int i=0; i<EGHttpResponse.instance.m_EventInfo.Count; i++){
				eventsData.Add(EGHttpResponse.instance.m_EventInfo[i]);
			}
		}
	}
	
	/// <summary>
	/// Each fixed quest is listed only while its reward state is 0, 1 or 2. That state becomes the
	/// quest's receive status, which GUIEventItem maps to its claim button.
	/// </summary>
	public void getFixedEvents(){
		//First buy
		EGHttpResponse.EventInfo eventInfo = new EGHttpResponse.EventInfo();
		
		eventInfo.m_sDisplayName = "Quà tặng";
		eventInfo.m_sTime = string.Empty;
		eventInfo.m_sStory = "Lần đầu tiên của bé!";
		eventInfo.m_QuestList = new List<EGHttpResponse.EventQuest>();
		
		//First payment
		if(EGHttpResponseXedien.instance.m_GamerInfo.m_iPaymentRewardState == 0 
			|| EGHttpResponseXedien.instance.m_GamerInfo.m_iPaymentRewardState == 1
			|| EGHttpResponseXedien.instance.m_GamerInfo.m_iPaymentRewardState == 2)
		{
			EGHttpResponse.EventQuest eventQuest = new EGHttpResponse.EventQuest();
			eventQuest.m_iReceiveStatus = EGHttpResponseXedien.instance.m_GamerInfo.m_iPaymentRewardState;
			eventQuest.m_sCondition = "Quà tặng đặc biệt cho lần nạp cúp đầu tiên với mệnh giá bất kỳ.";
			eventQuest.m_sReward = "- Xe khủng 2: loại C\n- Bộ phụ kiện B\n- 10.000 gold";
			eventQuest.m_sQuestId = "firstbuy";
			eventInfo.m_QuestList.Add(eventQuest);
		}
		
		//First facebook
		if(EGHttpResponseXedien.instance.m_GamerInfo.m_iFacebookRewardState == 0 
			|| EGHttpResponseXedien.instance.m_GamerInfo.m_iFacebookRewardState == 1
			|| EGHttpResponseXedien.instance.m_GamerInfo.m_iFacebookRewardState == 2) 
		{
			EGHttpResponse.EventQuest eventQuest = new EGHttpResponse.EventQuest();
			eventQuest.m_iReceiveStatus = EGHttpResponseXedien.instance.m_GamerInfo.m_iFacebookRewardState;
			eventQuest.m_sCondition = "Quà tặng đặc biệt cho lần kết nối facebook đầu tiên.";
			eventQuest.m_sReward = "200 cúp";
			eventQuest.m_sQuestId = "firstfb";
			eventInfo.m_QuestList.Add(eventQuest);
		}
		
		eventsData.Add(eventInfo);
	}
	
	/// <summary>
	/// isReset opens the first row and scrolls to the top; otherwise the previous selection index
	/// is reapplied to the new rows.
	/// </summary>
	public void renderList(bool isReset=true)
	{
		clearItems();
		items = new List<GUIEventItem>();
		
		getEventsData();
		
		if (eventsData.Count == 0) {
			return;
		}

		for (int i=0; i<eventsData.Count; i++) {
			GameObject objClone = (GameObject)Instantiate(Resources.Load("UI/Prefabs/EventItem"));
			objClone.transform.parent = itemContainer;
			objClone.transform.localScale = Vector3.one;
			objClone.transform.localPosition = Vector3.zero;
			
			GUIEventItem eventItem = objClone.GetComponent<GUIEventItem>();
			items.Add(eventItem);
			
			// itemId is the row's position, which onClickItem feeds back into selectedIndex.
			eventItem.itemId = i;
			eventItem.eventInfo = eventsData[i];
			
			eventItem.titleLabel.text = eventItem.eventInfo.m_sDisplayName.ToUpper();
			eventItem.timeLabel.text = eventItem.eventInfo.m_sTime;
			
			UIEventListener.Get(eventItem.titleBackground.gameObject).onClick = 
				this.onClickItem;
		}

		if(eventsData.Count > 0 && isReset){
			selectedIndex = 0;
			itemContainer.GetComponent<UIDraggablePanel>().verticalScrollBar.scrollValue = 0;
		}else{
			// A claim can shorten the rebuilt list; an index past its end selects nothing.
			if(_selectedIndex >= items.Count){
				_selectedIndex = -1;
			}
			selectedIndex = _selectedIndex;
		}
	}
	
	/// <summary>
	/// The click comes from a title background, whose parent is the row. Clicking the already open
	/// row closes it and opens it again.
	/// </summary>
	public void onClickItem (GameObject go)
	{
		GUIEventItem item = go.transform.parent.GetComponent<GUIEventItem>();
		this.selectedIndex = item.itemId;
	}
	
	private int _selectedIndex = -1;
	public int selectedIndex
	{
		get{
			return _selectedIndex;
		}
		// Closes the old row (if a rebuilt list still has it), opens the new one, then restacks every
		// row by its new height.
		set{
			if(_selectedIndex >= 0 && items != null && _selectedIndex < items.Count && items[_selectedIndex] != null){
				items[_selectedIndex].close();
			}
			
			_selectedIndex = value;
			
			if(_selectedIndex >= 0 && items != null && items[_selectedIndex] != null){
				items[_selectedIndex].open();
			}
			
			repositionItems();
		}
	}
	
	/// <summary>
	/// Each row sits directly under the previous one: with row 0 at y 0 and height 250, row 1 moves
	/// to y -250. Row 0 keeps its position.
	/// </summary>
	public void repositionItems()
	{
		if(items == null || items.Count < 2){
			return;
		}
		for(int i=1; i<items.Count; i++){
			items[i].transform.localPosition = new Vector3(items[i].transform.localPosition.x, 
				items[i-1].transform.localPosition.y - items[i-1].height, items[i].transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Every enable asks the server for event info, with WaitForGetEventInfo as the handler.
	/// </summary>
	void OnEnable(){
		EGHttpRequestXedien.GetEventInfo(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForGetEventInfo));
	}
}
