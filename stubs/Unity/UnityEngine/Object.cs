// Stand-in for UnityEngine.Object: name, instance id, Unity's `==`/bool against destroyed objects, Destroy/Instantiate/Find statics.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId = 1;

		[NonSerialized] internal int m_InstanceID = NextId();
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name = "";

		internal static int NextId() { return s_NextId++; }

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }

		public int GetInstanceID() { return m_InstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool IsAlive(Object o) { return !o.m_Destroyed; }

		public static implicit operator bool(Object exists) { return (object)exists != null && IsAlive(exists); }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null, yNull = (object)y == null;
			if (xNull && yNull) return true;
			if (yNull) return !IsAlive(x);
			if (xNull) return !IsAlive(y);
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		/// <summary>
		/// This is a plain reference check. Unity's Equals follows ==, so there a destroyed object
		/// equals null.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return m_InstanceID; }

		// destroyed at the end of the frame (after t seconds of game time)
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if ((object)obj != null) World.DestroyLater(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) World.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target) { World.KeepOnLoad(target); }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Instantiate(original, true, position, rotation); }

		// active objects in the scene only (no assets, no inactive objects)
		public static Object FindObjectOfType(Type type) { return World.FindObjectOfType(type); }
		public static Object[] FindObjectsOfType(Type type) { return World.FindObjectsOfType(type); }
	}
}
