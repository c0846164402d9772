/*
 * Shows a dialog prefab with a localized message and a set of buttons chosen by dialog style, and
 * reports the pressed button to a caller object by method name. Create and CreateInGame destroy
 * the previous popup and instantiate a prefab under the object tagged Popup2. They then fill in
 * the key, arguments, target and method names, show buttons through SetType, and disable them
 * until OnFinishEvent runs. Update runs the phaseProc entry for the current phase, and Create,
 * Init and the click handlers move that phase forward.
 */
using UnityEngine;

public class BangQC : PhienTP
{
	public enum LoaiBang
	{
		Done = 0,
		OkCancel,
		Exit,
		None,
		/// <summary>
		/// None has no case in SetType, so a dialog of this style shows no buttons at all.
		/// </summary>
		YesNo,
		OkQuestion,
        ReBuyCancel,
        Ok,
        News,
	}

	/// <summary>
	/// Each value is used as an index into button, so the inspector array must hold the Ok, Cancel,
	/// Done and Exit buttons in that order; MAX_COUNT_BUTTON_TYPE is 4, the expected count.
	/// </summary>
	public enum LoaiNut
	{
		Ok = 0,
		Cancel,
		Done,
		Exit,
		MAX_COUNT_BUTTON_TYPE
	}

	#region Variables
	[HideInInspector]
	public GameObject mTarget		= null;
	[HideInInspector]
	public string mOkMethod			= null;
	[HideInInspector]
	public string mCancelMethod		= null;

	//우옥 내용 Key값.
	[HideInInspector]
	public string key;
	[HideInInspector]
	public object[] list;
	public DichThuatQuanLy localPool;
	public LoaiBang style = LoaiBang.Done;
	
	public UIButton[] button;
	
	/// <summary>
	/// Static and shared by every dialog, it holds the most recently created popup. Release() does
	/// not clear it, so it can still refer to a dialog that has destroyed itself.
	/// </summary>
	static BangQC currentPopup;
	#endregion

	public static BangQC GetCurrentBangQC()
	{
		return currentPopup;
	}
	
	protected override void Awake()
	{
        base.Awake();

        // Falls back to a component on the same object when none is assigned in the inspector;
        // Init runs here, before Init() reads labels from it.
        if (localPool == null)
            localPool = GetComponent<DichThuatQuanLy>();

        if (localPool)
            localPool.Init();
    }

	void Update() { phaseProc[(int)phase].Invoke(); }
	
	#region Logic Event
	public override void Create() { phase = LoaiPhine.Init; }
	public override void Init()
	{
        UILabel label = localPool.GetLabel("dialog_content");

        // Normal styles treat key as a localization key and format it with list, so the text must
        // not use more {n} placeholders than list holds or string.Format throws; News shows key
        // itself as the text, unlocalized.
        if (style != LoaiBang.News)
        {
            string s = Localization.instance.Get(key);
            s = string.Format(s, list);
            label.text = s;
        }
        else
        {
            label.text = key;
        }

        phase = LoaiPhine.Process;
    }

	public override void Process() { }
	public override void Clear() { }
	public override void Release() { GameObject.Destroy(gameObject); }
	#endregion Logic Event
	
	#region Public
	public static BangQC Create(LoaiBang type, GameObject target, string ok, string cancel, string commentKey, params object[] param)
	{
        // The two branches differ only in the prefab: News loads DialogNew, every other style
        // loads Dialog.
        if (type == LoaiBang.News)
        {
            // Destroys the previous popup first, unless it is already in its Release phase.
            ReleaseObject();

            GameObject go = Instantiate(Resources.Load("UI/Prefabs/DialogNew")) as GameObject;

            GameObject popup_cam = GameObject.FindGameObjectWithTag("Popup2");
            // Without a Popup2-tagged object the dialog stays at the scene root with the prefab's
            // own transform.
            if (popup_cam != null)
            {
                go.transform.parent = popup_cam.transform;
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
            }

            BangQC bManager = go.GetComponent<BangQC>();

            bManager.key = commentKey;
            bManager.list = param;

            bManager.mTarget = target;
            bManager.mOkMethod = ok;
            bManager.mCancelMethod = cancel;
            bManager.SetType(type);
            currentPopup = bManager;

            // Buttons start disabled; OnFinishEvent turns them back on.
            bManager.Enable(false);

            return bManager;
        }
        else
        {
            ReleaseObject();

            GameObject go = Instantiate(Resources.Load("UI/Prefabs/Dialog")) as GameObject;

            GameObject popup_cam = GameObject.FindGameObjectWithTag("Popup2");
            if (popup_cam != null)
            {
                go.transform.parent = popup_cam.transform;
                go.transform.localPosition = new Vector3(0, 0, 0);
                go.transform.localRotation = Quaternion.identity;
                go.transform.localScale = Vector3.one;
            }

            BangQC bManager = go.GetComponent<BangQC>();

            bManager.key = commentKey;
            bManager.list = param;

            bManager.mTarget = target;
            bManager.mOkMethod = ok;
            bManager.mCancelMethod = cancel;
            bManager.SetType(type);
            currentPopup = bManager;

            bManager.Enable(false);

            return bManager;
        }
    }

    /// <summary>
    /// Same steps as Create, but it loads DialogInGame for every type.
    /// </summary>
    public static BangQC CreateInGame(LoaiBang type, GameObject target, string ok, string cancel, string commentKey, params object[] param)
    {
        ReleaseObject();

        GameObject go = Instantiate(Resources.Load("UI/Prefabs/DialogInGame")) as GameObject;

        GameObject popup_cam = GameObject.FindGameObjectWithTag("Popup2");
        if (popup_cam != null)
        {
            go.transform.parent = popup_cam.transform;
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
        }

        BangQC bManager = go.GetComponent<BangQC>();

        bManager.key = commentKey;
        bManager.list = param;

        bManager.mTarget = target;
        bManager.mOkMethod = ok;
        bManager.mCancelMethod = cancel;
        bManager.SetType(type);
        currentPopup = bManager;

        bManager.Enable(false);

        return bManager;
    }

    public void Enable(bool flag)
    {
        foreach (var item in button)
        { 
            item.isEnabled = flag;
        }
    }

	public static void ReleaseObject()
	{
		if(null == currentPopup)							return;
		// A popup already in its Release phase is left alone, and currentPopup keeps referring to
		// it.
		if(LoaiPhine.Release == currentPopup.phase)			return;
		
		Destroy(currentPopup.gameObject);
		currentPopup = null;
	}
	
	void SetType(LoaiBang type)
	{
		// Hides every button first, so each style shows just the ones it turns on. Button labels
		// come from Localization keys such as Ok or Cancel, and Exit gets an empty key.
		UnVisibleButton();
		
		switch(type)
		{
        case LoaiBang.News:
            {
                VisibleButton(LoaiNut.Done, true, "Ok");
                VisibleButton(LoaiNut.Exit, true, string.Empty);
            }
            break;

		case LoaiBang.Done:
			{
				VisibleButton(LoaiNut.Done, true, "Ok");
			}
			break;
			
		case LoaiBang.OkCancel:
			{
				VisibleButton(LoaiNut.Ok, true, "Ok");
				VisibleButton(LoaiNut.Cancel, true, "Cancel");
			}
			break;
			
		case LoaiBang.Exit:
			{
				VisibleButton(LoaiNut.Exit, true, string.Empty);
			}
			break;
			
		case LoaiBang.YesNo:
			{
				VisibleButton(LoaiNut.Ok, true, "Yes");
				VisibleButton(LoaiNut.Cancel, true, "No");
			}
			break;
			
		case LoaiBang.OkQuestion:
			{
				VisibleButton(LoaiNut.Ok, true, "Ok");
				VisibleButton(LoaiNut.Cancel, true, "Question");
			}
			break;

		case LoaiBang.ReBuyCancel:
			{
				VisibleButton(LoaiNut.Ok, true, "ReBuyToolBox");
				VisibleButton(LoaiNut.Cancel, true, "Cancel");
			}
			break;

        case LoaiBang.Ok:
            {
                VisibleButton(LoaiNut.Done, true, "MessageOkBtn");
            }
            break;
		}
	}
	#endregion
	
	#region Private
	void UnVisibleButton()
	{
		foreach(var item in button)
		{
			NGUITools.SetActive(item.gameObject, false);
		}
	}
	
	void VisibleButton(LoaiNut type, bool flag, string stringKey)
	{
		NGUITools.SetActive(button[(int)type].gameObject, flag);
		button[(int)type].enabled = true;
		
		UILabel label = button[(int)type].GetComponentInChildren<UILabel>();
		if(label != null)
		{
			label.text = Localization.instance.Get(stringKey);
		}
	}
	
	void OnOkClick()
	{
		if(null != mTarget && !string.IsNullOrEmpty(mOkMethod))
		{
			Debug.Log("Popup Ok : " + mTarget + "Method : " + mOkMethod);
			// DontRequireReceiver means a missing method on the target is ignored rather than
			// reported; the dialog moves to Release either way.
			mTarget.SendMessage(mOkMethod, SendMessageOptions.DontRequireReceiver);
		}
		
		phase = LoaiPhine.Release;
	}
	
	void OnCancelClick()
	{
		if(null != mTarget && !string.IsNullOrEmpty(mCancelMethod))
		{
			mTarget.SendMessage(mCancelMethod, SendMessageOptions.DontRequireReceiver);
		}
		
		phase = LoaiPhine.Release;
	}
	#endregion

	/// <summary>
	/// Scales the label rather than resizing it; z stays 1, and a missing label is ignored.
	/// </summary>
	public void SetLabelSize(float x, float y)
	{
		UILabel label = localPool.GetLabel("PopupMent_Label");
		if (label != null)
		{
			label.transform.localScale = new Vector3(x, y, 1);
		}
	}

	void OnFinishEvent()
	{
		Enable(true);
	}
}
