// Stand-in for NGUI 2.x Localization and UILocalize: setting currentLanguage loads the language file of that name, as NGUI
// does (a TextAsset from Resources, lines "key = value": src/Resources/Vietnamese.txt); Get returns its value, or the key it lacks.
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInst;

	/// <summary>The Localization in the level, or a new one on a kept "_Localization" object.</summary>
	static public Localization instance
	{
		get
		{
			if (mInst == null)
			{
				mInst = Object.FindObjectOfType(typeof(Localization)) as Localization;
				if (mInst == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInst = go.AddComponent<Localization>();
				}
			}
			return mInst;
		}
	}

	public string startingLanguage = "English";

	string mLanguage;
	Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	/// <summary>The language name; setting it loads the language file of that name (none found: no values).</summary>
	public string currentLanguage
	{
		get { return string.IsNullOrEmpty(mLanguage) ? startingLanguage : mLanguage; }
		set
		{
			if (mLanguage == value) return;
			mLanguage = value;
			mDictionary.Clear();
			TextAsset txt = string.IsNullOrEmpty(value) ? null : Resources.Load(value, typeof(TextAsset)) as TextAsset;
			if (txt == null) return;
			foreach (string line in txt.text.Split('\n'))
			{
				int i = line.IndexOf('=');
				if (i > 0) mDictionary[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
			}
		}
	}

	public string Get(string key)
	{
		string val;
		return mDictionary.TryGetValue(key, out val) ? val : key;
	}

	void OnDestroy()
	{
		if (mInst == this) mInst = null;
	}
}

/// <summary>Sets its label's text (or sprite's name) to Localization's value for key on start and on enable.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	bool mStarted = false;

	void OnEnable()
	{
		if (mStarted) Localize();
	}

	void Start()
	{
		mStarted = true;
		Localize();
	}

	public void Localize()
	{
		UIWidget w = GetComponent<UIWidget>();
		UILabel lbl = w as UILabel;
		UISprite sp = w as UISprite;

		// No key: the label's own text is the key, as NGUI takes it.
		if (string.IsNullOrEmpty(key) && lbl != null) key = lbl.text;
		string val = string.IsNullOrEmpty(key) ? "" : Localization.instance.Get(key);

		if (lbl != null) lbl.text = val;
		else if (sp != null) sp.spriteName = val;
	}
}
