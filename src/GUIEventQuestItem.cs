/*
 * Binds one quest row's claim button, two backgrounds, and condition and reward labels, which
 * GUIEventItem fills, sizes and wires.
 */
using UnityEngine;

public class GUIEventQuestItem : MonoBehaviour
{
	public string itemId;
	public UIButton buttonClaim;
	public UISprite background;
	public UISprite background2;
	public UILabel conditionLabel;
	public UILabel rewardLabel;
	
	/// <summary>
	/// Each named child must exist, since GetComponent is called directly on the Find result.
	/// </summary>
	void Awake ()
	{
		buttonClaim = transform.Find("ButtonClaim").GetComponent<UIButton>();
		conditionLabel = transform.Find("ConditionLabel").GetComponent<UILabel>();
		rewardLabel = transform.Find("RewardLabel").GetComponent<UILabel>();
		background = transform.Find("Background").GetComponent<UISprite>();
		background2 = transform.Find("Background2").GetComponent<UISprite>();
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
