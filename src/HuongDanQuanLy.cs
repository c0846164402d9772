using UnityEngine;

/// <summary>
/// In-race tutorial. Each step's message is a child named after the step (PTTutorial0...), shown
/// once per device (PlayerPrefs) and hidden after showTime seconds or when the next step shows.
/// The steering help is the child "TypeHelp"; the help button is the HuongDanBtn below this object.
/// </summary>
public class HuongDanQuanLy : MonoBehaviour
{
	public enum eMessageType
	{
		PTTutorial0,
		PTTutorial1,
		PTTutorial2,
		PTTutorial3,
		PTTutorial4,
		PTTutorial5,
		PTTutorial6,
		PTTutorial7,
	}

	public float showTime = 3.0f;

	private GameObject current;		// 보여지고 있는 설명
	private float remainTime;

	void Update()
	{
		if (current == null) return;

		remainTime -= Time.deltaTime;
		if (remainTime <= 0.0f) HideMessage();
	}

	public bool IsSucceedTutorial(eMessageType type)
	{
		return PlayerPrefs.GetInt(type.ToString(), 0) == 1;
	}

	public void SetSucceedTutorial(eMessageType type, bool succeed)
	{
		PlayerPrefs.SetInt(type.ToString(), succeed ? 1 : 0);
	}

	public void Show(eMessageType type)
	{
		HideMessage();

		Transform message = transform.Find(type.ToString());
		if (message == null) return;

		current = message.gameObject;
		NGUITools.SetActive(current, true);
		remainTime = showTime;
	}

	private void HideMessage()
	{
		if (current != null) NGUITools.SetActive(current, false);
		current = null;
	}

	public void ShowHuongDanBtn()
	{
		HuongDanBtn button = GetComponentInChildren<HuongDanBtn>();
		if (button != null) button.Show();
	}

	public void HideHuongDanBtn()
	{
		HuongDanBtn button = GetComponentInChildren<HuongDanBtn>();
		if (button != null) button.Hide();
	}

	public void ShowTypeHelp(bool show)
	{
		Transform typeHelp = transform.Find("TypeHelp");
		if (typeHelp != null) NGUITools.SetActive(typeHelp.gameObject, show);
	}
}
