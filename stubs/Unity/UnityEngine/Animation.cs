// Stand-in for UnityEngine.Animation, AnimationState: a host keeping clips and play state; a played clip ends after
// its length (blank clips: at once) unless its wrap mode is Loop, PingPong or ClampForever.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public sealed class AnimationState
	{
		internal string m_Name;
		internal AnimationClip m_Clip;
		public AnimationClip clip { get { return m_Clip; } }
		public string name { get { return m_Name; } }
		public WrapMode wrapMode { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public bool enabled { get; set; }
		public float length { get { return m_Clip != null ? m_Clip.length : 0f; } }
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> m_States = new List<AnimationState>();
		AnimationState m_Playing;
		float m_StartTime;

		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.m_Name == name) return s;
				return null;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.m_Name = newName;
				s.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
				m_States.Add(s);
			}
			s.m_Clip = clip;
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.m_Clip : null;
		}

		public bool isPlaying { get { return IsRunning(m_Playing); } }
		public bool IsPlaying(string name) { return m_Playing != null && m_Playing.m_Name == name && IsRunning(m_Playing); }

		bool IsRunning(AnimationState s)
		{
			if (s == null) return false;
			WrapMode mode = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
			float speed = s.speed != 0f ? System.Math.Abs(s.speed) : 1f;
			return Time.time < m_StartTime + s.length / speed;
		}

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			m_Playing = s;
			s.enabled = true;
			m_StartTime = Time.time;
			return true;
		}
		/// <summary>
		/// CrossFade and Blend here only call Play, so they switch straight to the named state with
		/// no fade time and no weighting; Unity fades the state in over time, and Blend leaves the
		/// other playing states running.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void Blend(string animation) { Play(animation); }
		public void Stop() { if (m_Playing != null) m_Playing.enabled = false; m_Playing = null; }

		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }
	}
}
