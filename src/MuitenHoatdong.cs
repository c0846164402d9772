/*
 * Caches the child sprites in Awake. Reset shows only the first sprite, at full alpha, and
 * disables the component. SetTarget stores a time and enables the component only for positive
 * values.
 */
using UnityEngine;

public class MuitenHoatdong : MonoBehaviour
{
	public MuitenHoatdong()
	{
		
	}
	
	UISprite[] spriteList;
	
	int index = 0;
	
	float delayTime;
	
	float targetTime = 0f;

	// Use this for initialization
	void Awake()
	{
		// Only children active at this moment are cached.
		spriteList = GetComponentsInChildren<UISprite>();
	}

	// Use this for initialization
	void Start()
	{
		Reset(0.2f);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void Reset(float target)
	{
		targetTime = 0f;
		delayTime = target;
		NGUITools.SetActiveChildren(this.gameObject, false);
		
		foreach(UISprite s in spriteList)
		{
			s.alpha = 1f;
		}
		
		index = 0;
		
		NGUITools.SetActive(spriteList[index].gameObject, true);
		
		enabled = false;
	}
	

	public void SetTarget(float target)
	{
		targetTime = target;
		enabled = target > 0;
	}
	
}
