/*
 * Runs a timed alpha fade over all child UIWidgets of a prefab loaded from Resources. The static
 * Shot and ShotDangTai methods instantiate the prefab under a parent, tint its background, set the
 * start alpha, end alpha and duration, and mark the fade started. Update then interpolates alpha
 * until the duration passes, flags isEnded and can send a message to a sender object. An optional
 * Destroy timer equal to the duration removes the object.
 */
using UnityEngine;

public class HieuUngMoDan : MonoBehaviour {
	
	UIWidget[] mRes;
	private UIWidget[] res
	{
		get
		{
			if (mRes == null)
			{
				mRes = GetComponentsInChildren<UIWidget>();
			}
			return mRes;
		}
	}
	public float alpha
	{
		get 
		{ 
			if (res == null) return 0;
			// Reports the first widget's alpha; the setter writes one value to every widget, so
			// they agree.
			return res[0].alpha; 
		}
		set
		{
			if (res == null) return;
			foreach (UIWidget w in res) w.alpha = value;
		}
	}
	
	public UISprite background = null;
	public Color color
	{
		get
		{
			if (background == null) return Color.black;
			return background.color;
		}
		set
		{
			if (background == null) return;
			background.color = value;
		}
	}
	
	public UILabel mentLabel = null;
	
	private float mFrom;
	private float mTo;
	private float mTime;
	private float mElapsedTime;
	private bool isStart;
	
	private bool mEnded = false;
	public bool isEnded
	{
		get { return mEnded; }
	}
	
	public GameObject sender;
	public string functionName;
	
	void Start () 
	{
		
	}
	
	void Update () 
	{
		if(!isStart) {
			return;
		}
		
		if(isEnded)
		{
			return;
		}
		
		// Elapsed time is advanced before sampling, so the frame that reaches _time draws mTo and
		// finishes (and calls back) before an auto-destroy at _time removes the object.
		mElapsedTime += Time.deltaTime;
		// A fade from 1 to 0 over 1 s shows alpha 0.75 after 0.25 s; a time of 0 divides a
		// positive elapsed time to infinity, which clamps to 1 and ends the fade on its first
		// update.
		float f = Mathf.Clamp01(mElapsedTime / mTime);
		alpha = Mathf.Lerp(mFrom, mTo, f);
		if (Mathf.Approximately(f, 1f))
		{
			mEnded = true;
			OnFinishEffect();
			Debug.Log("Fade End");
		}
	}

	private void OnFinishEffect()
	{
		if (sender != null && !string.IsNullOrEmpty(functionName))
		{
			// DontRequireReceiver means no error is raised if no component on sender has a method
			// named functionName.
			sender.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
		}
		
	}
	public static HieuUngMoDan Shot(GameObject _parent, GameObject _sender, string _functionName, Color _col, float _from, float _to, float _time, bool _autoDestroy)
	{
		HieuUngMoDan f = Shot(_parent, _col, _from, _to, _time, _autoDestroy);
		f.sender = _sender;
		f.functionName = _functionName;
		return f;
	}
	
	public static HieuUngMoDan ShotDangTai(GameObject _parent, GameObject _sender, string _functionName, Color _col, float _from, float _to, float _time, bool _autoDestroy)
	{
		HieuUngMoDan f = ShotDangTai(_parent, _col, _from, _to, _time, _autoDestroy);
		f.sender = _sender;
		f.functionName = _functionName;
		return f;
	}
	
	public static HieuUngMoDan Shot(GameObject _parent, Color _col, float _from, float _to, float _time)
	{
		// Defaults to auto-destroy after _time seconds.
		return Shot(_parent, _col, _from, _to, _time, true);
	}
	
	public static HieuUngMoDan Shot(GameObject _parent, Color _col, float _from, float _to, float _time, bool _autoDestroy)
	{
		GameObject prefab = Resources.Load("Prefabs/HieuUngMoDan") as GameObject;
		GameObject obj = (GameObject) UnityEngine.Object.Instantiate(prefab);
		CommonHelper.SetParent(obj, _parent);
		
		HieuUngMoDan f = obj.GetComponent<HieuUngMoDan>();
		f.color = _col;
		f.mFrom = _from;
		f.mTo = _to;
		f.mTime = _time;
		f.mElapsedTime = 0.0f;
		// Alpha is applied at once, so the first rendered frame already shows the start value.
		f.alpha = f.mFrom;
		f.isStart = true;
		
		if(_autoDestroy)
		{
			Destroy(obj, _time);
		}
		
		return f;
	}
	
	
	public static HieuUngMoDan ShotDangTai(GameObject _parent, Color _col, float _from, float _to, float _time, bool _autoDestroy)
	{
		GameObject prefab = Resources.Load("Prefabs/FadeDangTai") as GameObject;
		GameObject obj = (GameObject) UnityEngine.Object.Instantiate(prefab);
		CommonHelper.SetParent(obj, _parent);
		
		HieuUngMoDan f = obj.GetComponent<HieuUngMoDan>();
		f.color = _col;
		f.mFrom = _from;
		f.mTo = _to;
		f.mTime = _time;
		f.mElapsedTime = 0.0f;
		f.alpha = f.mFrom;
		f.isStart = true;
		
		if(f.mentLabel != null)
		{
			// Random.Range with int arguments excludes the upper bound, so the key runs from
			// DangTai0 to DangTai37 and is looked up in Localization.
			string tooltip = "DangTai" +Random.Range(0,38);
			string localText = Localization.instance.Get(tooltip);
			f.mentLabel.text = localText;
		}
		
		if(_autoDestroy)
		{
			Destroy(obj, _time);
		}
		
		return f;
	}
}
