// Stand-in for UnityEngine.MonoBehaviour and the yield instructions: coroutines run by EngineHost.Frame (see World).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return World.StartCoroutine(this, methodName, null, false); }
		public Coroutine StartCoroutine(string methodName, object value) { return World.StartCoroutine(this, methodName, value, true); }
		public void StopAllCoroutines() { World.StopCoroutines(this); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	// resumes the coroutine when game time (Time.time) has advanced by the seconds
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// resumes the coroutine at the end of the frame, after LateUpdate
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		public bool isDone { get { return m_IsDone; } }
		public float progress { get { return m_IsDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;			// what the routine yielded last
		internal float m_WaitUntil;		// for WaitForSeconds
		internal int m_StepFrame;		// Time.frameCount when it last ran
		internal bool m_Done;
		internal string m_MethodName;
	}
}
