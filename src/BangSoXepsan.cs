/*
 * Draws an integer as a row of digit sprites taken from the component's child UISprites. Awake
 * gathers and sorts the children, leaving out fixedLastCh, and Start picks one of three layout
 * routines from sort and applies fontColor. SetNumericSprite writes digits from the last array
 * slot toward the first, hides unused slots, and raises repositionNow, so the next Update runs the
 * chosen layout once.
 */
using UnityEngine;
using System;


/*
 [사용법]
1. BangSoXepsan 컴포넌트가 붙은 하위에 숫자 폰트를 갖고있는 UISprite를 부착한다
   e.g. index0 = '1', index1= '0' ... 순으로
2. detailInspector 드롭다운에서 숫자 정렬방식을 정한다.
3. Update 상황에서 SetNumericSprite( [숫자] )를 호출해줌으로써 숫자에 따른 text가 갱신되어진다.

[파라미터 설명]
padding = 숫자 간격
forceWidth = 고정한 경우 텍스처의 픽셀 크기는 무시하고 이 폭을 기준으로 padding이 적용됨
divisionPadding = 고정한 글자와 숫자 사이의 간격
spriteName = 숫자 텍스처명 앞의 식별 타이틀(e.g. TxtFont0 => TxtFont)
sort = 숫자 정렬 방식
fixedLastCh = 숫자 뒷 부분에 덧붙혀질 텍스처
fontColor = 폰트 색상
 */

[ExecuteInEditMode]
public class BangSoXepsan : UnityEngine.MonoBehaviour
{
	public enum KieuXep
	{
		Left,
		Center,
		Right,
	}

	private delegate void SortProcess();

	private UISprite[]	spriteList;
	/// <summary>
	/// -1 lets the first SetNumericSprite call with any non-negative number pass the early-return
	/// check.
	/// </summary>
	private int			prevNum			= -1;
	private SortProcess	sp;

	//public
	public float		padding			= 0f;
	public float		divisionPadding	= 0f;
	public float		forceWidth		= 0f;
	public string		spriteName		= null;
	public bool			repositionNow	= false;
	public UISprite		fixedLastCh		= null;
	public KieuXep		sort			= KieuXep.Left;
	public Color		fontColor		= Color.white;

	void Awake()
	{
		// GetComponentsInChildren also returns a UISprite on this object itself, so that sprite
		// becomes a digit slot too.
		UISprite[] all = GetComponentsInChildren<UISprite>();
		System.Collections.Generic.List<UISprite>	list	= new System.Collections.Generic.List<UISprite>();

		foreach( UISprite cur in all )
		{
			if( cur == fixedLastCh )	continue;

			list.Add(cur);
		}

		this.spriteList	= list.ToArray();

		// Slot order matters, because SetNumericSprite puts the ones digit in the last element
		// after this sort.
		System.Array.Sort( spriteList, new SapxepHinh() );
	}

	void Start()
	{
		switch( sort )
		{
		case KieuXep.Left:		sp = this.LeftSortProcess;		break;
		case KieuXep.Center:	sp = this.CenterSortProcess;	break;
		case KieuXep.Right:		sp = this.RightSortProcess;		break;
		}

		SetColor(fontColor);
	}

	void Update()
	{
		if( repositionNow )
		{
			if( sp!=null )	sp();
			// The flag is cleared even when sp was never set.
			repositionNow	= false;
		}
	}

	private void LeftSortProcess()
	{
		Vector3	pos = Vector3.zero;

		int	startIdx	= 0;

		// 끝에 붙는 글자가 있다면
		if( fixedLastCh != null )
		{
			// 그것부터 배치시키고
			pos.x	+= divisionPadding;

			fixedLastCh.cachedTransform.localPosition = Vector3.zero;
		}

		for( int i=startIdx; i<spriteList.Length; ++i )
		{
			// 의미없는(숨겨진) 숫자라면 패스한다
			if( spriteList[i].alpha == 0 )	continue;

			UISprite	cur	= spriteList[i];

			// Each visible digit sits one step (forceWidth or the atlas sprite's outer width, plus
			// padding) to the right of the previous one. Example: divisionPadding 4, forceWidth 10
			// and padding 2 give x = 16, 28, and fixedLastCh stays at 0.
			cur.cachedTransform.localPosition	= pos + new Vector3( ( forceWidth!=0 ? forceWidth : cur.GetAtlasSprite().outer.width ) + padding, 0f, 0f );
			pos									= cur.cachedTransform.localPosition;
		}
	}

	private void CenterSortProcess()
	{
		Vector3		pos			= Vector3.zero;
		int			startIdx	= 0;
		float		width		= 0f;

		if( fixedLastCh != null )
		{
			pos.x += divisionPadding;

			fixedLastCh.cachedTransform.localPosition	= Vector3.zero;

			width += divisionPadding;
		}

		for( int i=startIdx; i<spriteList.Length; ++i )
		{
			if( spriteList[i].alpha == 0 )	continue;

			UISprite	cur	= spriteList[i];
			float		w	= ( forceWidth!=0 ? forceWidth : cur.GetAtlasSprite().outer.width ) + padding;

			cur.cachedTransform.localPosition	= pos + new Vector3( w, 0f, 0f );
			pos									= cur.cachedTransform.localPosition;

			width += w;
		}

		// Half of the accumulated span is subtracted from every visible item. With the numbers
		// above and two digits, width = 4 + 12 + 12 = 28, so the digits end at 2 and 14 and
		// fixedLastCh at -14.
		width *= 0.5f;

		if( fixedLastCh != null )
			fixedLastCh.cachedTransform.localPosition	-= new Vector3( width, 0f, 0f );
		foreach( var cur in spriteList )
		{
			if( cur.alpha == 0 )	continue;

			cur.cachedTransform.localPosition	-= new Vector3( width, 0f, 0f );
		}
	}

	private void RightSortProcess()
	{
		Vector3		pos			= Vector3.zero;
		int			startIdx	= spriteList.Length-1;

		if( fixedLastCh != null )
		{
			pos.x -= divisionPadding;

			fixedLastCh.cachedTransform.localPosition	= Vector3.zero;
		}

		// Walks back from the last slot, so the ones digit is placed first, at -16 with the
		// numbers above.
		for( int i=startIdx; i>=0; --i )
		{
			if( spriteList[i].alpha == 0 )	continue;

			UISprite	cur	= spriteList[i];

			cur.cachedTransform.localPosition	= pos - new Vector3( ( forceWidth!=0 ? forceWidth : cur.GetAtlasSprite().outer.width ) + padding, 0f, 0f );
			pos									= cur.cachedTransform.localPosition;
		}
	}

	public void SetNumericSprite( int num )
	{
		if( prevNum == num )	return;

		int	one		= num%10;
		int	ten		= num/10;
		int	idx		= spriteList.Length-1;
		UISprite	sp	= spriteList[idx--];
		string	name	= ( !string.IsNullOrEmpty(spriteName) ? spriteName : "TxtFont" );

		sp.alpha	= 1.0f;
		sp.spriteName	= name + one;
		sp.MakePixelPerfect();
		Vector3	vec	= sp.cachedTransform.localScale;
		vec.z		= 0f;
		sp.cachedTransform.localScale	= vec;

		// Example with four slots and num 305: slot 3 gets 5, then 0 goes into slot 2 and 3 into
		// slot 1; ten reaches 0, and slot 0 is hidden below.
		while( ten != 0 && idx >= 0 )
		{
			one		= ten%10;
			ten		/= 10;

			sp						= spriteList[idx--];
			sp.enabled				= true;
			sp.alpha				= 1.0f;
			sp.spriteName			= name + one;
			sp.MakePixelPerfect();
			vec						= sp.cachedTransform.localScale;
			vec.z					= 0f;
			sp.cachedTransform.localScale			= vec;
		}

		// Digits that do not fit are dropped after this warning.
		if( ten != 0 )
		{
			Debug.LogWarning("it is have over for the numeric length.");
		}

		while( idx >= 0 )
		{
			sp				= spriteList[idx--];
			sp.alpha		= 0.0f;
			sp.enabled		= false;
		}

		prevNum			= num;
		repositionNow	= true;
	}

	private void SetColor( Color col )
	{
		foreach( UISprite sp in spriteList )
		{
			// Each sprite keeps its own alpha, so hidden digits stay hidden; fixedLastCh is not
			// tinted.
			col.a	= sp.color.a;
			sp.color= col;
		}
	}
}
