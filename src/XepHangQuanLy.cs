/*
 * Builds and manages the rows of an NGUI draggable list that can show a score ranking, mailbox
 * entries, device or Facebook contacts to invite, or world players, each row a prefab instance
 * parented to this panel and stacked 95 units apart. The mail and invite builders first tear down
 * earlier rows through RemoveAllUnitList, then fill rows from the shared CBQuanLy and
 * EGHttpResponseXedien data and reset the panel position. Through the PhienTP phase chain, Update
 * drives Process every frame. Process turns the panel's scroll offset into a data index, recycles
 * a pool of at most 20 rank rows over longer rankings, and updates a fading scroll bar. The
 * single-item Remove methods destroy one row, renumber the rest and slide the rows below it up by
 * one slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;

using Random = UnityEngine.Random;
using System.Linq;

public class XepHangQuanLy : PhienTP
{
	/// <summary>
	/// Selects which list Process and OnDragFinished treat as current; Process only reads data for
	/// Rank, so for the other values the scroll bar stays at 0.
	/// </summary>
	public enum LoaiManHinh
	{
		Rank = 0,
		QuaTangScreen,
		Invite,
		Driver,
	}

	public enum LoaiRank
	{
		Friend,
		World,
	}

	UIPanel panel;
	public Camera cam;
	public NhinXeScreen viewPortCar;
	private QuaTangScreen _giftComponent;
	public QuaTangScreen giftComponent
	{
		get { return _giftComponent; }
		set { _giftComponent = value; }
	}
	public GameObject rankUnitPrefab;
	public GameObject mailUnitPrefab;
	public GameObject invitePrefab;
	public GameObject inviteFacebookPrefab;
	public GameObject viewPortPostion;
	/// <summary>
	/// Height of one list row; rows sit at y = -n * 95 under this panel (mail rows at twice that),
	/// and Process divides the scroll offset by it.
	/// </summary>
	private float imageSize = 95f;
	private float startPositionY = 0;
	private float endPositionY = 0;
	private BangDKChinh _mainMenu;
	public BangDKChinh mainMenu
	{
		get { return _mainMenu; }
		set { _mainMenu = value; }
	}

	List<XepHangDV> rankUnitList = new List<XepHangDV>();
	List<QuaTangDV> giftUnitList = new List<QuaTangDV>();
	List<MoiBanDV> inviteList = new List<MoiBanDV>();
	List<MoiBanFacebookDV> inviteFacebookList = new List<MoiBanFacebookDV>();
	List<WorldDV> worldList = new List<WorldDV>();
	/// <summary>
	/// Row index at the visible top of the list, recomputed by Process each frame from the panel's
	/// y offset.
	/// </summary>
	public int dataIndex = 0;
	/// <summary>
	/// First ranking entry held by the pooled rank rows; between scroll steps the rows hold up to
	/// 20 entries from startIndex on, with entry k always in rankUnitList[k % 20].
	/// </summary>
	public int startIndex = 0;
	public UIScrollBar scrollBar;

	List<CBQuanLy.RankData> boastRank = new List<CBQuanLy.RankData>();

	[HideInInspector] public LoaiRank loaiRank = LoaiRank.Friend;
	private float prevScrollBarValue = 0f;
    private int minXepHangDVCount = 5;
    /// <summary>
    /// Size of the rank row pool and cap on mail rows; recycling moves a row by this many slots (20
    /// * 95 = 1900 units).
    /// </summary>
    private int maxXepHangDVCount = 20;

    private Transform mTrans;
	/// <summary>
	/// Offset subtracted from the panel's y before it is turned into a row index; InitDriverList
	/// and the invite builders also derive their start positions from it.
	/// </summary>
	private readonly float heightPos = 234.5f;

	[HideInInspector]
	public LoaiManHinh type = LoaiManHinh.Driver;

	private bool isDangTaiRankProfileImage = false;
	private bool isDangTaiInviteProfileImage = false;
	/// <summary>
	/// Counts the shared mailbox entries, not the mail rows, which CreateMail caps at 20.
	/// </summary>
	public int giftCount { get { return EGHttpResponseXedien.instance.m_Mailbox.Count; } }

	/// <summary>
	/// Read by ProcessRankDataList, so rows recycled later pick the Present or Rank layout to match
	/// the current toggle.
	/// </summary>
	public bool isTogglePresent = false;
	/// <summary>
	/// When set, recycled rank rows only take their new entry index and keep the content they
	/// showed.
	/// </summary>
	public bool isPleaseMode = false;

	public BoxCollider collider;

	public long presentSeq(int index)
	{
		return 0;
	}

	/// <summary>
	/// Prefab fields left empty in the inspector fall back to Resources loads; collider must be
	/// assigned, since it is dereferenced here, and it starts disabled.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		panel = GetComponent<UIPanel>();
		mTrans = transform;
		if (rankUnitPrefab == null)
		{
			rankUnitPrefab = Resources.Load ("UI/Prefabs/XepHangDV") as GameObject;
		}
		if (mailUnitPrefab == null)
		{
			mailUnitPrefab = Resources.Load ("UI/Prefabs/MailUnit") as GameObject;
		}
		if (invitePrefab == null)
		{
			invitePrefab = Resources.Load ("UI/Prefabs/MoiBanDV") as GameObject;
		}

		if (inviteFacebookPrefab == null)
		{
			inviteFacebookPrefab = Resources.Load("UI/Prefabs/MoiBanFacebookDV") as GameObject;
		}

		GetComponent<UIDraggablePanel>().onDragFinished = OnDragFinished;
		// Records the panel's initial y; InitDriverList and the invite builders overwrite it
		// later.
		startPositionY = transform.localPosition.y;
		
		collider.enabled = false;
	}

	// Use this for initialization
	void Start()
	{
		
	}

	/// <summary>
	/// The player's own row (isMe) always stays out of present mode; every other rank row switches
	/// to Present when flag is true and back otherwise. Only rows already built are touched here;
	/// rows recycled later read isTogglePresent instead.
	/// </summary>
	public void SetPresentMode(bool flag)
	{
		isTogglePresent = flag;

		foreach (var unit in rankUnitList)
		{
			if (unit.isMe)
			{
				unit.presentMode = false;
				unit.SetQuaTangScreen();
				continue;
			}
			unit.presentMode = flag;
			if (flag)
			{
				unit.SetPresent();
			}
			else
			{
				unit.SetQuaTangScreen();
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		// Dispatches to the handler stored for the current phase; Create moves the phase to Init
		// and Init moves it to Process.
		phaseProc[(int)phase]();
	}

    public override void Create()
    {	
		phase = PhienTP.LoaiPhine.Init;
    }

    public override void Init()
    {
		phase = PhienTP.LoaiPhine.Process;
    }

    public override void Process()
    {
		// Example: a local y of 994.5 gives 760 after the offset and dataIndex 8; offsets pulled
		// past the top truncate toward zero.
		Vector3 position = mTrans.localPosition;
		position.y -= heightPos;
		dataIndex = (int)(position.y / imageSize);
		int count = 0;
		switch (type)
		{
		case LoaiManHinh.Rank:
                // Only the rank screen feeds a count and recycles rows; the other types leave
                // count at 0.
                count = CBQuanLy.instance.rankDataList.Count;
                ProcessRankDataList(dataIndex);
                break;
		case LoaiManHinh.QuaTangScreen:
			break;
		case LoaiManHinh.Invite:
			break;
		}

		// Scrollable height assumes 5 rows fit in view: 25 entries give (25 - 5) * 95 = 1900, and
		// an offset of 760 then gives a scroll value of 0.4. Five or fewer entries give a height
		// of 0 or less, so the value is fixed at 0.
		float height = (count - 5) * imageSize;
		if (height <= 0)
		{
			scrollBar.scrollValue = 0f;
		} else
		{
			scrollBar.scrollValue = position.y / height;
		}

		// scroll bar 감빡이는 코드
		if (scrollBar.scrollValue != prevScrollBarValue)
		{
			// Any change lights the bar at half alpha; the fade below takes deltaTime off each
			// frame, so it vanishes about half a second after scrolling stops.
			scrollBar.foreground.alpha = 0.5f;
			prevScrollBarValue = scrollBar.scrollValue;
		}
		scrollBar.foreground.alpha = Mathf.Max(scrollBar.foreground.alpha - Time.deltaTime, 0f);
    }

    /// <summary>
    /// Recycles the pooled rank rows as the list scrolls, keyed on the entry index at the top of
    /// the view. It needs the rows CreateRank built and the order it left, since rows are refilled
    /// straight from rankDataList by index.
    /// </summary>
    void ProcessRankDataList(int targetIndex)
    {
        // Nothing to recycle before CreateRank runs or after RemoveAllUnitList.
        if (rankUnitList.Count == 0)
        {
            return;
        }

        // With 20 entries or fewer every entry already has its own row, so nothing moves.
        if (CBQuanLy.instance.rankDataList.Count > maxXepHangDVCount)
        {
			// 하단 처리
			if (startIndex <= CBQuanLy.instance.rankDataList.Count - maxXepHangDVCount)
			{
				// Each pass moves the topmost pooled row 20 rows (20 * 95 = 1900) lower and gives
				// it the entry 20 further on, until only 5 rows sit above targetIndex or the last
				// row holds the last entry. For example, with startIndex 0 and targetIndex 7, rows
				// 0 and 1 take entries 20 and 21, and startIndex ends at 2.
				for (int i = targetIndex - startIndex; i > 5 && startIndex < CBQuanLy.instance.rankDataList.Count - maxXepHangDVCount; startIndex++, i--)
				{
					int index = (targetIndex - i) % maxXepHangDVCount;
					rankUnitList[index].transform.localPosition -= new Vector3(0, maxXepHangDVCount * imageSize, 0);
					int dataIndex = rankUnitList[index].index + maxXepHangDVCount;
					CBQuanLy.RankData data = CBQuanLy.instance.rankDataList[dataIndex];
                    // In please mode the row is moved and takes the entry's index but keeps its old
                    // content; the loop header still advances startIndex.
                    if (isPleaseMode) { rankUnitList[index].index = dataIndex; continue; }
                    if (!isTogglePresent)
					{
						// Rank numbers are 1-based, so entry 20 shows as rank 21.
						rankUnitList[index].Set(data, dataIndex, dataIndex + 1, XepHangDV.LoaiDV.Rank);
					}
					else
					{
						rankUnitList[index].Set(data, dataIndex, dataIndex + 1, XepHangDV.LoaiDV.Present);
					}
				}
				// 상단
				if (startIndex > 0)
				{
					// This reverses the step above: the pooled row just before startIndex
					// (wrapping through +19) moves 1900 higher and takes the entry 20 earlier. For
					// example, startIndex 3 with targetIndex 5 (or less) moves rows 2, 1 and 0 back up
					// and leaves startIndex at 0.
					for (int i = targetIndex - startIndex; i < 5 && startIndex > 0; startIndex--, i++)
					{
						int index = (startIndex + maxXepHangDVCount - 1) % maxXepHangDVCount;
						rankUnitList[index].transform.localPosition += new Vector3(0, maxXepHangDVCount * imageSize, 0);
						int dataIndex = rankUnitList[index].index - maxXepHangDVCount;
						CBQuanLy.RankData data = CBQuanLy.instance.rankDataList[dataIndex];
	                    if (isPleaseMode) { rankUnitList[index].index = dataIndex; continue; }
	                    if (!isTogglePresent)
						{
							rankUnitList[index].Set(data, dataIndex, dataIndex + 1, XepHangDV.LoaiDV.Rank);
						}
						else
						{
							rankUnitList[index].Set(data, dataIndex, dataIndex + 1, XepHangDV.LoaiDV.Present);
						}
					}
				}
			}
        }

        return;
    }


    public override void Clear()
    {
    }
	public override void Release()
	{
		RemoveAllUnitList();
	}


	/// <summary>
	/// Destroys every row of all five kinds and resets the scroll bookkeeping, so the next builder
	/// starts numbering and recycling from 0. Unity's Destroy takes effect at the end of the frame,
	/// while the lists are emptied at once.
	/// </summary>
	public void RemoveAllUnitList()
	{
		startIndex = 0;
		dataIndex = 0;

		RemoveXepHangDVList();
		RemoveQuaTangDVList();
		RemoveMoiBanDVList();
		RemoveMoiBanFacebookDVList();
		RemoveWorldDVList();
	}

	/// <summary>
	/// Switches to the driver screen and springs the panel to y = 234.5 - 83 = 151.5 with strength
	/// 2; endPositionY becomes 870 - 151.5 = 718.5. No rows are built here.
	/// </summary>
	public void InitDriverList()
	{
		type = LoaiManHinh.Driver;
		
		startPositionY = heightPos - 83f;
		endPositionY = 870f - startPositionY;

		Debug.Log("EndPos : " + endPositionY);

		SpringPanel.Begin( gameObject , new Vector3( mTrans.localPosition.x , startPositionY , mTrans.localPosition.z ) , 2f );


	}

	/// <summary>
	/// Instantiates one invite row as a child of this panel at slot count (y = -count * 95) and
	/// names it by zero-padded count, e.g. 7 gives "007_MoiBanDV". It is registered in inviteList
	/// so the remove and refresh methods reach it.
	/// </summary>
	MoiBanDV CreateMoiBanDV(int count)
	{
		GameObject go = Instantiate(invitePrefab) as GameObject;
		var t = go.transform;
		t.parent = this.transform;
		t.localScale = Vector3.one;
		t.localPosition = new Vector3(0, -(count * imageSize), 0);

		string goName = string.Format("{0:D3}_" + "MoiBanDV", count);

		go.name = goName;

		MoiBanDV component = go.GetComponent<MoiBanDV>();
		
		component.viewPortCar = viewPortCar;
		component.rankManager = this;
		inviteList.Add(component);

		return component;
	}

	/// <summary>
	/// Same layout and naming as CreateMoiBanDV, but the row goes into inviteFacebookList.
	/// </summary>
	MoiBanFacebookDV CreateMoiBanFacebookDV(int count)
	{
		GameObject go = Instantiate(inviteFacebookPrefab) as GameObject;
		var t = go.transform;
		t.parent = this.transform;
		t.localScale = Vector3.one;
		t.localPosition = new Vector3(0, -(count * imageSize), 0);

		string goName = string.Format("{0:D3}_" + "MoiBanDV", count);

		go.name = goName;

		MoiBanFacebookDV component = go.GetComponent<MoiBanFacebookDV>();

		component.viewPortCar = viewPortCar;
		component.rankManager = this;
		inviteFacebookList.Add(component);

		return component;
	}
	
	/// <summary>
	/// Lowercases the search text and rebuilds the contact list chosen by the static flag on
	/// MoiBanScreen; an empty string lists every contact.
	/// </summary>
	public void OnInviteSearch(string inputString)
	{
		if (!MoiBanScreen.m_bFacebookFriendList)
		{
			CreateInvite(inputString.ToLower());
		}
		else
		{
			CreateInviteFacebook(inputString.ToLower());
		}
	}

	/// <summary>
	/// Rebuilds the device-contact rows from scratch. Matching is a lowercase substring test on the
	/// contact name, and createCount, not i, picks the slot, so skipped contacts leave no gaps. The
	/// loop stops once 101 rows exist, since the check runs after the increment.
	/// </summary>
	public void CreateInvite(string filter)
	{
		type = LoaiManHinh.Invite;
	 	minXepHangDVCount = 5;

		RemoveAllUnitList();

		int contactsCount = EGHttpResponseXedien.instance.m_DeviceContactsList.Count;
		int createCount = 0;

		for (int i = 0; i < contactsCount; i++ )
		{
			EGHttpResponse.ContactInfo contactInfo = EGHttpResponseXedien.instance.m_DeviceContactsList[i];

			if (filter.Length > 0)
			{
				string name = contactInfo.m_Name.ToLower();
				if ( !name.Contains(filter)) continue;

			}
			MoiBanDV moiBanDV = CreateMoiBanDV(createCount);

			moiBanDV.Set(createCount, contactInfo);

			createCount++;

			if (contactInfo.m_CanSendInvite)
			{
				moiBanDV.inviteButton.isEnabled = true;
			}
			else
			{
				moiBanDV.inviteButton.isEnabled = false;
			}
			if (createCount > 100)
			{
				break;
			}
			
		}

		startPositionY = heightPos;

		// This test uses the source list's size, not the number of matches, so a filter that
		// matches nothing still resets the panel.
		if (contactsCount == 0)
		{
			return;
		};

		if (contactsCount > 0)
		{
			GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}

	/// <summary>
	/// Mirrors CreateInvite over m_FacebookContactList, with the same filter, 101-row limit and row
	/// packing.
	/// </summary>
	public void CreateInviteFacebook(string filter)
	{
		type = LoaiManHinh.Invite;
		minXepHangDVCount = 5;

		RemoveAllUnitList();

		int contactsCount = EGHttpResponseXedien.instance.m_FacebookContactList.Count;
		int createCount = 0;

		for (int i = 0; i < contactsCount; i++)
		{
			EGHttpResponse.ContactInfo contactInfo = EGHttpResponseXedien.instance.m_FacebookContactList[i];

			if (filter.Length > 0)
			{
				string name = contactInfo.m_Name.ToLower();
				if (!name.Contains(filter)) continue;

			}
			
			MoiBanFacebookDV moiBanDV = CreateMoiBanFacebookDV(createCount);

			moiBanDV.Set(createCount, contactInfo);

			createCount++;

			if (contactInfo.m_CanSendInvite)
			{
				moiBanDV.inviteButton.isEnabled = true;
			}
			else
			{
				moiBanDV.inviteButton.isEnabled = false;
			}
			if (createCount > 100)
			{
				break;
			}

		}

		startPositionY = heightPos;

		if (contactsCount == 0)
		{
			return;
		};

		if (contactsCount > 0)
		{
			GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}

	/// <summary>
	/// Takes the text before the first 'U', 'T', 'C' or '.', parses it with the exact pattern
	/// (ParseExact throws FormatException on a mismatch), adds 9 hours, and returns the whole days
	/// from that moment to midnight today, negative when it lies later.
	/// </summary>
	private int CheckInviteDate(string date)
	{
		DateTime NowKST = DateTime.Today;

		char[] del = new char[] { 'U', 'T', 'C', '.' };
		string[] utcSplits = date.Split(del);
		DateTime inviteKST = DateTime.ParseExact(utcSplits[0], "yyyy-MM-dd HH:mm:ss", null).AddHours(9);

		TimeSpan diff = NowKST - inviteKST;
		return diff.Days;
	}

	public void RemoveMoiBanDVList()
	{
		foreach (var unit in inviteList)
		{
			Destroy(unit.gameObject);
		}
		inviteList.Clear();
	}

	public void RemoveMoiBanFacebookDVList()
	{
		foreach (var unit in inviteFacebookList)
		{
			Destroy(unit.gameObject);
		}

		inviteFacebookList.Clear();
	}

	/// <summary>
	/// Removes the first row with userId, renumbers the rest from 0 in list order and slides those
	/// below it up one slot over 0.2 s. Example: removing index 2 of five rows leaves 0 and 1 in
	/// place and moves the old 3 and 4 up 95 units as 2 and 3. destroyIndex starts at the list size
	/// and keeps it when nothing matches, which skips the second pass.
	/// </summary>
	public void RemoveMoiBanDVList(string userId)
	{
		int destroyIndex = inviteList.Count;
		int count = inviteList.Count;
		foreach (var invite in inviteList)
		{
			if (invite.user_Id == userId)
			{
				Destroy(invite.gameObject);
				destroyIndex = invite.index;
				// The break right after Remove is required, because the list's enumerator throws
				// if iteration continues after the list changes.
				inviteList.Remove(invite);
				break;
			}
		}

		if (destroyIndex != count)
		{
			int index = 0;
			foreach (var invite in inviteList)
			{
				if (destroyIndex > index)
				{
					invite.index = index;
					index++;
					continue;
				}
				invite.index = index;

				Vector3 v = invite.transform.localPosition;
				TweenPosition.Begin(invite.gameObject, 0.2f, new Vector3(v.x, v.y + imageSize, v.z));

				index++;
			}
		}
	}

	/// <summary>
	/// Same removal, renumbering and slide as the contact version, applied to inviteFacebookList.
	/// </summary>
	public void RemoveMoiBanFacebookDVList(string userId)
	{
		int destroyIndex = inviteFacebookList.Count;
		int count = inviteFacebookList.Count;
		foreach (var invite in inviteFacebookList)
		{
			if (invite.user_Id == userId)
			{
				Destroy(invite.gameObject);
				destroyIndex = invite.index;
				inviteFacebookList.Remove(invite);
				break;
			}
		}

		if (destroyIndex != count)
		{
			int index = 0;
			foreach (var invite in inviteFacebookList)
			{
				if (destroyIndex > index)
				{
					invite.index = index;
					index++;
					continue;
				}
				invite.index = index;

				Vector3 v = invite.transform.localPosition;
				TweenPosition.Begin(invite.gameObject, 0.2f, new Vector3(v.x, v.y + imageSize, v.z));

				index++;
			}
		}
	}

	/// <summary>
	/// Mail rows are twice as tall, so slot n sits at y = -n * 190; names are four-digit, e.g. 3
	/// gives "0003_QuaTangDV".
	/// </summary>
	QuaTangDV CreateQuaTangDV(int count)
	{
		GameObject go = Instantiate(mailUnitPrefab) as GameObject;
		var t = go.transform;
		t.parent = this.transform;
		t.localScale = Vector3.one;

		t.localPosition = new Vector3(0, -(count * imageSize * 2), 0);

		string goName = string.Format("{0:D4}_" + "QuaTangDV", count);

		go.name = goName;

		QuaTangDV component = go.GetComponent<QuaTangDV>();

		component.viewPortCar = viewPortCar;
		component.rankManager = this;
		giftUnitList.Add(component);

		return component;
	}
	
	public void OnGetAllTurn()
	{
		EGHttpRequestXedien.UseAllTurnMail();
	}


	/// <summary>
	/// Rebuilds mail rows in the order the mailbox's Values enumerate, stopping at 20 rows. Mail
	/// rows are not recycled, so entries past the twentieth get no row.
	/// </summary>
	public void CreateMail()
	{
		RemoveAllUnitList();
		type = LoaiManHinh.QuaTangScreen;
		minXepHangDVCount = 5;

		int max = Mathf.Clamp(EGHttpResponseXedien.instance.m_Mailbox.Count, 0, maxXepHangDVCount);

		int count = 0;
		foreach (var v in EGHttpResponseXedien.instance.m_Mailbox.Values)
		{
			QuaTangDV component = CreateQuaTangDV(count);
			component.Set(count, v);
			count++;

			if (count >= maxXepHangDVCount)
			{
				break;
			}
		}
		if (count > 0)
		{
			GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}


	/// <summary>
	/// Removes the rank row whose versusData.matchNo equals matchNo, then renumbers and slides the
	/// rows below it as RemoveMoiBanDVList(string) does; no row changes when nothing matches.
	/// </summary>
	public void RemoveVersusData( long matchNo)
	{
		int destroyIndex = rankUnitList.Count;
		int count = rankUnitList.Count;
		foreach (var unit in rankUnitList)
		{
			if (unit.versusData.matchNo == matchNo)
			{
				destroyIndex = unit.index;
				Destroy(unit.gameObject);
				rankUnitList.Remove(unit);
				Debug.Log("REmovEVersusData : " + matchNo);
				break;
			}
		}

		if (destroyIndex != count)
		{
			int index = 0;
			foreach (var unit in rankUnitList)
			{
				if (destroyIndex > index)
				{
					unit.index = index;
					index++;
					continue;
				}
				unit.index = index;

				Vector3 v = unit.transform.localPosition;
				TweenPosition.Begin(unit.gameObject, 0.2f, new Vector3(v.x, v.y + imageSize, v.z));

				index++;
			}
		}
	}

	void RemoveQuaTangDVList()
	{
		foreach (var unit in giftUnitList)
		{
			Destroy(unit.gameObject);
		}
		giftUnitList.Clear();
	}

	void RemoveWorldDVList()
	{
		foreach (var world in worldList)
		{
			Destroy(world.gameObject);
		}
		worldList.Clear();
	}


	/// <summary>
	/// Refreshes only the send-turn part of each rank row.
	/// </summary>
	public void RefreshRankunitUI()
	{
		foreach (var unit in rankUnitList)
		{
			unit.RefreshSendTurnUI();
		}
	}

	/// <summary>
	/// Refreshes both invite lists, while RefreshMoiBanFacebookDVUI covers only the Facebook one.
	/// </summary>
	public void RefreshMoiBanDVUI()
	{
		foreach(var invite in inviteList)
		{
			invite.RefreshUI();
		}

		foreach (var invite in inviteFacebookList)
		{
			invite.RefreshUI();
		}
	}

	public void RefreshMoiBanFacebookDVUI()
	{
		foreach (var invite in inviteFacebookList)
		{
			invite.RefreshUI();
		}
	}

	/// <summary>
	/// Adds one world row per player from either the search results or the world list, at slots
	/// counted from 0. Like CreateRank it keeps existing rows, so RemoveAllUnitList has to run
	/// first if rows from another list remain. World rows are not in rankUnitList, so Process never
	/// recycles them.
	/// </summary>
	public void CreateWorldRank(bool isSearchList)
	{
		minXepHangDVCount = 5; 
		type = LoaiManHinh.Rank;
		int count = 0;

		if (isSearchList)
		{
			foreach (var world in EGHttpResponse.instance.m_SearchFriendList)
			{
				WorldDV component = CreateWorldDV(count);
				component.Set(world);
				count++;
			}
		}
		else
		{
			foreach (var world in EGHttpResponse.instance.m_WorldPlayerList)
			{
				WorldDV component = CreateWorldDV(count);
				component.Set(world);
				count++;
			}
		}

		if (count > 0)
		{
			GetComponent<UIDraggablePanel>().ResetPosition();
		}
	}

	/// <summary>
	/// Sorts the shared rankDataList in place by descending score (ascending sort, then Reverse),
	/// then builds up to 20 rows, rank i + 1 at slot i. Example: scores 10, 30, 20 become 30, 20,
	/// 10, ranked 1, 2 and 3; equal scores get no fixed order. ProcessRankDataList reads this same
	/// list by index, so its order must not change while the rows are shown.
	/// </summary>
	public void CreateRank()
	{
		minXepHangDVCount = 5; 
		type = LoaiManHinh.Rank;

		CBQuanLy.RankData myInfo = CBQuanLy.instance.GetMyInfo();

        CBQuanLy.instance.rankDataList.Sort((CBQuanLy.RankData x, CBQuanLy.RankData y) =>
        {
            return x.score.CompareTo(y.score);
        });
        CBQuanLy.instance.rankDataList.Reverse();
		
		int myIndex = CBQuanLy.instance.rankDataList.IndexOf(myInfo);

        int max = Mathf.Min(CBQuanLy.instance.rankDataList.Count, maxXepHangDVCount);

        for (int i = 0; i < max; i++)
        {
            XepHangDV component = CreateXepHangDV(i);
            CBQuanLy.RankData rankData = CBQuanLy.instance.rankDataList[i];
            component.Set(rankData, i, i + 1, XepHangDV.LoaiDV.Rank);
        }

        if (max > 0)
        {
            GetComponent<UIDraggablePanel>().ResetPosition();
        }
    }

	void RemoveXepHangDVList()
	{
		foreach (var unit in rankUnitList)
		{
			Destroy(unit.gameObject);
		}
		rankUnitList.Clear();
	}
	
	/// <summary>
	/// Rank rows sit at y = -rank * 95 and take mainMenu from viewPortCar, which must be set before
	/// the first row is built.
	/// </summary>
	XepHangDV CreateXepHangDV(int rank)
	{
		GameObject go = Instantiate(rankUnitPrefab) as GameObject;
		var t = go.transform;
		t.parent = this.transform;
		t.localScale = Vector3.one;
		t.localPosition = new Vector3(0, -(rank * imageSize), 0);

		string goName = string.Format("{0:D4}_" + "XepHangDV", rank);

		go.name = goName;

		XepHangDV component = go.GetComponent<XepHangDV>();

		component.mainMenu = viewPortCar.mainMenu;
		rankUnitList.Add(component);

		return component;
	}

	/// <summary>
	/// Loads the WorldDV prefab from Resources on every call instead of using a prefab field;
	/// placement and naming follow the rank rows.
	/// </summary>
	WorldDV CreateWorldDV(int rank)
	{
		GameObject go = Instantiate(Resources.Load("UI/Prefabs/WorldDV")) as GameObject;
		var t = go.transform;
		t.parent = this.transform;
		t.localScale = Vector3.one;
		t.localPosition = new Vector3(0, -(rank * imageSize), 0);

		string goName = string.Format("{0:D4}_" + "WorldDV", rank);

		go.name = goName;

		WorldDV component = go.GetComponent<WorldDV>();

		component.mainMenu = viewPortCar.mainMenu;
		worldList.Add(component);

		return component;
	}

	void OnClickList()
	{
		Debug.Log("OnClickList");
	}

	void OnPressList()
	{
		Debug.Log("OnPressList");
	}

	/// <summary>
	/// Awake installs this as the panel's onDragFinished callback; it picks a count per screen
	/// type, with the driver screen using the MAX_LOAI_LAI_XE enum value.
	/// </summary>
	void OnDragFinished()
	{
		int count = 0;
		switch (type)
		{
		case LoaiManHinh.Rank:
			count = CBQuanLy.instance.rankDataList.Count;
			break;
		case LoaiManHinh.QuaTangScreen:
			count = giftCount;
			break;
		case LoaiManHinh.Invite:
			break;
		case LoaiManHinh.Driver:
			count = (int)CBQuanLy.LoaiLaiXe.MAX_LOAI_LAI_XE;
			break;
		}
	}
}
