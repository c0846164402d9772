/*
 * Help panel that reuses the event row prefab and GUIEventItem to show three fixed guide entries,
 * each with a story and a link. Every enable rebuilds the rows and opens the first one.
 * selectedIndex keeps one row open, and repositionItems restacks the rest below it. Unlike
 * GUIEventList, it sends no request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GUIHelpList : MonoBehaviour
{
	public Transform itemContainer;
	public List<GUIEventItem> items;
	public List<EGHttpResponse.EventInfo> eventsData;

	/// <summary>
	/// The panel starts hidden; rows are built only once it is enabled.
	/// </summary>
	void Awake () {
		itemContainer = transform.Find("ItemContainer");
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
	
	public void clearItems()
	{
		if(items != null){
			for (int i=0; i<items.Count; i++){
				UnityEngine.Object.Destroy(items[i].gameObject);
			}
		}
	}
	
	public void getEventsData()
	{
		eventsData = new List<EGHttpResponse.EventInfo>();
		
		getFixedEvents();
	}
	
	/// <summary>
	/// Each guide stores its URL in m_sTime, because GUIEventItem.setDesc turns an m_sTime
	/// containing "http" into a clickable link under the story.
	/// </summary>
	public void getFixedEvents(){
		//Fix 1
		EGHttpResponse.EventInfo eventInfo = new EGHttpResponse.EventInfo();
		
		eventInfo.m_sDisplayName = "Hướng dẫn cơ bản";
		eventInfo.m_sTime = "http://www.youtube.com/watch?v=qesjnw_t4gA";
		eventInfo.m_sStory = "+ Chào mừng các tay đua đến với Xế Siêu Hạng. Đây là hướng dẫn giúp bạn hiểu và thao tác trên những phím cơ bản, " +
			"ngoài ra biết những kỹ năng để đạt được điểm cao.\n+ Hãy xem chi tiết hướng dẫn tại đây:";
		
		eventsData.Add(eventInfo);
		
		//Fix 2
		eventInfo = new EGHttpResponse.EventInfo();
		
		eventInfo.m_sDisplayName = "Hướng dẫn nhân vật";
		eventInfo.m_sTime = "http://www.youtube.com/watch?v=TlrbxmbDMcg";
		eventInfo.m_sStory = "+ Mỗi nhân vật trong Xế Siêu Hạng đều có những tính cách, đặc điểm hoàn toàn khác nhau." +
			" Bên cạnh đó, nhân vật còn giúp bạn sở hữu những kỹ năng vô cùng đặc biệt."  +
				"\n+ Hãy chọn cho mình một nhân vật ưng ý nhé:";
		eventsData.Add(eventInfo);
		
		//Fix 3
		eventInfo = new EGHttpResponse.EventInfo();
		
		eventInfo.m_sDisplayName = "Hướng dẫn vật phẩm";
		eventInfo.m_sTime = "http://www.youtube.com/watch?v=wvbapAfjJC0";
		eventInfo.m_sStory = "+ Vật phẩm trong Xế Siêu Hạng vô cùng phong phú, hấp dẫn." +
			"Mỗi vật phẩm đều có đặc điểm, tính năng hỗ trợ người chơi rất hữu dụng.\n+ Nào cùng theo dõi hướng dẫn vật phẩm các bạn nhé:";
		
		eventsData.Add(eventInfo);
	}
	
	/// <summary>
	/// With isReset left true, the first guide opens and the scroll bar returns to the top.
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
			
			eventItem.itemId = i;
			eventItem.eventInfo = eventsData[i];
			
			eventItem.titleLabel.text = eventItem.eventInfo.m_sDisplayName.ToUpper();
			// The time label stays blank so the guide URL appears only as the link.
			eventItem.timeLabel.text = string.Empty;
			
			UIEventListener.Get(eventItem.titleBackground.gameObject).onClick = 
				this.onClickItem;
		}

		if(eventsData.Count > 0 && isReset){
			selectedIndex = 0;
			itemContainer.GetComponent<UIDraggablePanel>().verticalScrollBar.scrollValue = 0;
		}else{
			selectedIndex = _selectedIndex;
		}
	}
	
	
	/// <summary>
	/// The clicked title background's parent is the row, and the row's itemId is its index.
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
		// Closes the previously open row, opens the new one, then restacks; a value of -1 leaves
		// all rows closed.
		set{
			if(_selectedIndex >= 0 && items != null && items[_selectedIndex] != null){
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
	/// Rows stack by the height of the row above, which changes as rows open and close.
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
	/// Enabling always rebuilds from the fixed list and selects the first guide.
	/// </summary>
	void OnEnable(){
		renderList();
	}
}
