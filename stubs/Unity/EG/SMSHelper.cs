// Stand-in for the device SMS helper EG.SMSHelper: records each message and reports it sent to the caller's object on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace EG
{
	public class SMSHelper : MonoBehaviour
	{
		public struct SentSMS
		{
			public string phone;
			public string message;
		}

		/// <summary>Every message sent, oldest first (a host/test may clear it).</summary>
		public static readonly List<SentSMS> sent = new List<SentSMS>();

		static SMSHelper s_Instance;

		/// <summary>The helper, made on first use and kept across levels.</summary>
		public static SMSHelper instance
		{
			get
			{
				if (s_Instance == null)
				{
					GameObject go = new GameObject("SMSHelper");
					DontDestroyOnLoad(go);
					s_Instance = go.AddComponent<SMSHelper>();
				}
				return s_Instance;
			}
		}

		List<GameObject> m_Pending = new List<GameObject>();

		/// <summary>Sends message to phone; callbackReceiver gets "OnSendSuccess" (no argument) once the device reports it sent.</summary>
		public void autoSendSMS(string phone, string message, GameObject callbackReceiver)
		{
			SentSMS sms;
			sms.phone = phone;
			sms.message = message;
			sent.Add(sms);
			m_Pending.Add(callbackReceiver);
		}

		void Update()
		{
			if (m_Pending.Count == 0) return;
			List<GameObject> done = new List<GameObject>(m_Pending);
			m_Pending.Clear();
			foreach (GameObject receiver in done)
			{
				if (receiver != null) receiver.SendMessage("OnSendSuccess", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}

namespace EGSingleTask
{
	// The maker's task namespace: src imports it but uses none of its types.
	internal static class SingleTaskInfo
	{
	}
}
