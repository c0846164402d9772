// Stand-in for NGUI 2.x widgets (UIWidget, UISprite, UILabel, UITexture, UIFont, UIAtlas): they keep their values, nothing is drawn.
using System.Text.RegularExpressions;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	protected Color mColor = Color.white;
	protected Pivot mPivot = Pivot.Center;
	protected int mDepth = 0;

	public Color color { get { return mColor; } set { mColor = value; } }

	public float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}

	public int depth { get { return mDepth; } set { mDepth = value; } }

	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

	public Transform cachedTransform { get { return transform; } }

	/// <summary>Sizes the widget to its art in NGUI; art is a placeholder here, so it keeps its scale.</summary>
	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	string mSpriteName;

	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

	/// <summary>The sprite's atlas entry; with placeholder art its outer rect is the widget's scale (its pixel size).</summary>
	public UIAtlas.Sprite GetAtlasSprite()
	{
		UIAtlas.Sprite sp = new UIAtlas.Sprite();
		sp.name = mSpriteName;
		Vector3 s = cachedTransform.localScale;
		sp.outer = new Rect(0f, 0f, s.x, s.y);
		return sp;
	}
}

public class UILabel : UIWidget
{
	string mText = "";
	UIFont mFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }

	public UIFont font { get { return mFont; } set { mFont = value; } }

	/// <summary>
	/// Printed size in font units: x about half a unit per character of the longest line, y one per
	/// line; colour codes ([rrggbb], [-]) take no room. At least (1, 1), as NGUI gives.
	/// </summary>
	public Vector2 relativeSize
	{
		get
		{
			string[] lines = Regex.Replace(mText, @"\[[0-9a-fA-F]{6}\]|\[-\]", "").Split('\n');
			int longest = 0;
			foreach (string line in lines) longest = Mathf.Max(longest, line.Length);
			return new Vector2(Mathf.Max(1f, longest * 0.5f), Mathf.Max(1f, lines.Length));
		}
	}
}

public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIFont : MonoBehaviour
{
}

public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
	}
}
