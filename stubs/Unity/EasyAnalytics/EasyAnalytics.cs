// Stand-in for the EasyAnalytics plug-in: views and events are accepted and dropped.
using UnityEngine;

public class EasyAnalytics : MonoBehaviour
{
	static EasyAnalytics s_Instance;

	/// <summary>The analytics object, made on first use and kept across levels.</summary>
	public static EasyAnalytics Instance
	{
		get
		{
			if (s_Instance == null)
			{
				GameObject go = new GameObject("EasyAnalytics");
				DontDestroyOnLoad(go);
				s_Instance = go.AddComponent<EasyAnalytics>();
			}
			return s_Instance;
		}
	}

	public void sendView(string screen)
	{
	}

	public void sendEventWith(string category, string action, string label, int value)
	{
	}
}
