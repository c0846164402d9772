/*
 * Expandable row in an event or help list that shows one EventInfo's title and time and, when
 * opened, its story, an optional link and one quest sub-row per EventQuest. open fills the
 * description, builds the quest rows and lays them out; close removes them and shrinks the
 * background back to closedHeight. The row's vertical size lives in titleBackground's y scale,
 * which height exposes so the owning list can stack rows. Claim clicks are routed to the matching
 * HTTP request by quest id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GUIEventItem : MonoBehaviour
{
	public int itemId;
	public EGHttpResponse.EventInfo eventInfo;
	public List<GUIEventQuestItem> questItems;
	public GameObject goLink;
	public UILabel titleLabel;
	public UILabel timeLabel;
	public UILabel descLabel;
	public Transform quests;
	public UISprite titleBackground;
	private static float questItemHeight = 50;
	/// <summary>
	/// Height of a collapsed row, and also the y offset where the description starts below the
	/// title.
	/// </summary>
	private static float closedHeight = 75;
	public bool isOpened;
	
	/// <summary>
	/// Reads the background's y scale, which refreshBGHeight and close set; the lists stack rows by
	/// this value.
	/// </summary>
	public float height
	{
		get{
			return this.titleBackground.transform.localScale.y;
		}
	}
	
	void Awake()
	{
		titleLabel = transform.Find("TitleLabel").GetComponent<UILabel>();
		timeLabel = transform.Find("TimeLabel").GetComponent<UILabel>();
		descLabel = transform.Find("DescLabel").GetComponent<UILabel>();
		titleBackground = transform.Find("TitleBackground").GetComponent<UISprite>();
		quests = transform.Find("Quests");
		
		descLabel.text = string.Empty;
		NGUITools.SetActive(descLabel.gameObject, false);
	}
	
	/// <summary>
	/// Adds a link only when m_sTime contains "http", then pushes the quest area below the title,
	/// description and link. Example: a description 60 tall and no link give quests y = -(75 + 60 +
	/// 0 + 15) = -150.
	/// </summary>
	public void setDesc(string desc){
		descLabel.text = desc;
		NGUITools.SetActive(descLabel.gameObject, true);
		
		if(eventInfo.m_sTime.Contains("http")){
			insertLink(eventInfo.m_sTime);
		}
		
		quests.localPosition = new Vector3(0, -(
			GUIEventItem.closedHeight + descLabel.relativeSize.y * descLabel.transform.localScale.y + (goLink != null ? goLink.GetComponent<UILabel>().relativeSize.y * goLink.transform.localScale.y + 10 : 0) + 15), -1);
		refreshBGHeight();
	}
	
	/// <summary>
	/// Replaces any earlier link object so that repeated opens keep a single link. The link sits 5
	/// units under the description and opens the stored URL on click.
	/// </summary>
	public void insertLink(string linkUrl){
		if(goLink != null){
			UnityEngine.Object.Destroy(goLink);
		}
		goLink = new GameObject();
		goLink.transform.parent = this.transform;
		goLink.transform.localScale = new Vector3(30, 30, 1);
		
		UILabel linkLabel = goLink.AddComponent<UILabel>();
		linkLabel.font = descLabel.font;
		linkLabel.text = "[00ccff]" + linkUrl + "[-]";
		linkLabel.pivot = UIWidget.Pivot.TopLeft;
		NGUITools.AddWidgetCollider(goLink);
		
		goLink.transform.localPosition = new Vector3(this.descLabel.transform.localPosition.x, 
			-GUIEventItem.closedHeight - descLabel.relativeSize.y * descLabel.transform.localScale.y - 5, -1);
		_linkUrl = linkUrl;
		UIEventListener.Get(goLink).onClick = this.onClickLink;
	}
	
	private string _linkUrl;
	public void onClickLink(GameObject go)
	{
		Debug.Log("CLICK LINK " + _linkUrl);
		Application.OpenURL(_linkUrl);
	}
	
	/// <summary>
	/// Total height is the quest area's offset plus each quest background and a 10-unit gap.
	/// Example: an offset of -150 and two quests 40 tall give 150 + 50 + 50 = 250.
	/// </summary>
	public void refreshBGHeight(){
		float height = 0;
		
		height += -quests.localPosition.y;
		if(questItems != null && questItems.Count > 0){
			for (int i=0; i<questItems.Count; i++){
				height += questItems[i].background.transform.localScale.y + 10;
			}
		}
		
		titleBackground.transform.localScale = new Vector3(titleBackground.transform.localScale.x,
			height, titleBackground.transform.localScale.z);
	}
	
	public void open(){
		this.isOpened = true;
		setDesc(eventInfo.m_sStory);
		renderList();
		if(goLink != null){
			NGUITools.SetActive(goLink, true);
		}
	}
	
	/// <summary>
	/// Reverses open: drops the quest rows, hides the description and link, and restores the
	/// collapsed height so height reports 75.
	/// </summary>
	public void close(){
		this.isOpened = false;
		descLabel.text = string.Empty;
		clearItems();
		if(goLink != null){
			NGUITools.SetActive(goLink, false);
		}
		NGUITools.SetActive(descLabel.gameObject, false);
		
		titleBackground.transform.localScale = new Vector3(titleBackground.transform.localScale.x,
			GUIEventItem.closedHeight, titleBackground.transform.localScale.z);
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame, but nulling the list keeps later calls from
	/// touching these rows.
	/// </summary>
	public void clearItems(){
		if(questItems != null){
			for (int i=0; i<questItems.Count; i++){
				UnityEngine.Object.Destroy(questItems[i].gameObject);
			}
			questItems = null;
		}
	}
	
	/// <summary>
	/// Rebuilds the quest rows downward from y 0. Each background is 6 taller than its taller
	/// label, and the next row starts 10 below it. Example: reward 60 and condition 30 give a
	/// background of 66 and move curHeight by -76.
	/// </summary>
	public void renderList()
	{
		if(eventInfo == null){
			return;
		}
		clearItems();
		questItems = new List<GUIEventQuestItem>();
		
		if(eventInfo.m_QuestList != null){
			float curHeight = 0;
			for (int i=0; i<eventInfo.m_QuestList.Count; i++){
				GameObject objClone = (GameObject)Instantiate(Resources.Load("UI/Prefabs/EventQuestItem"));
				objClone.transform.parent = quests;
				objClone.transform.localScale = Vector3.one;
				objClone.transform.localPosition = new Vector3(0, curHeight, 0);
				
				GUIEventQuestItem eventItem = objClone.GetComponent<GUIEventQuestItem>();
				questItems.Add(eventItem);
				
				eventItem.itemId = eventInfo.m_QuestList[i].m_sQuestId;
				
				eventItem.conditionLabel.text = eventInfo.m_QuestList[i].m_sCondition;
				eventItem.rewardLabel.text = eventInfo.m_QuestList[i].m_sReward;
				
				float rewardLabelHeight = eventItem.rewardLabel.relativeSize.y * eventItem.rewardLabel.transform.localScale.y;
				float conditionLabelHeight = eventItem.conditionLabel.relativeSize.y * eventItem.conditionLabel.transform.localScale.y;
				if(rewardLabelHeight > conditionLabelHeight){
					eventItem.background.transform.localScale = new Vector3(eventItem.background.transform.localScale.x,
					   rewardLabelHeight + 6, eventItem.background.transform.localScale.z);
				}else{
					eventItem.background.transform.localScale = new Vector3(eventItem.background.transform.localScale.x,
					   conditionLabelHeight + 6, eventItem.background.transform.localScale.z);
				}
				
				eventItem.background2.transform.localScale = eventItem.background.transform.localScale;
				
				string buttonLabel = string.Empty;
				// Statuses 0, 1 and 2 pick the button text; any other status leaves it empty.
				switch(eventInfo.m_QuestList[i].m_iReceiveStatus){
				case 0:
					buttonLabel = "Chưa đủ";
					break;
				case 1:
					buttonLabel = "Nhận thưởng";
					break;
				case 2:
					buttonLabel = "Đã nhận";
					break;
				}
				
				eventItem.buttonClaim.transform.Find("Label").GetComponent<UILabel>().text = buttonLabel;
				// Only status 1 makes the button clickable; 0 and 2 show it disabled, and 3 hides
				// it.
				eventItem.buttonClaim.isEnabled = eventInfo.m_QuestList[i].m_iReceiveStatus == 1;
				NGUITools.SetActive(eventItem.buttonClaim.gameObject, eventInfo.m_QuestList[i].m_iReceiveStatus != 3);
				if (eventItem.buttonClaim.enabled)
					UIEventListener.Get(eventItem.buttonClaim.gameObject).onClick = this.onClickItem;
				
				curHeight -= eventItem.background.transform.localScale.y + 10;
			}
		}
		
		refreshBGHeight();
		
	}
	
	
	/// <summary>
	/// The click comes from the claim button, whose parent is the quest row. The fixed ids built in
	/// GUIEventList route to their own requests; every other id is sent as a quest claim.
	/// </summary>
	public void onClickItem (GameObject go)
	{
		GUIEventQuestItem item = go.transform.parent.GetComponent<GUIEventQuestItem>();
		print("REQUEST EVENT QUEST ID: " + item.itemId);
		
		if(item.itemId == "firstbuy"){
			EGHttpRequestXedien.FirstPayment(
					new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForFirstPaymentReward));
		}else if(item.itemId == "firstfb"){
			EGHttpRequestXedien.FacebookRewardClaim(
					new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForClaimFacebookReward));
		}else{
			EGHttpRequestXedien.ClaimQuestReward(new EGHttpRequest.OnRequest(EGHttpResponseXedien.instance.WaitForClaimQuestReward),
					                                     item.itemId);
		}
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
