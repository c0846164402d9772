// Stand-in for UnityEngine.GameObject: name, tag, layer, active state (Unity 4 rules), components, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_IsPrefab;		// an asset (Resources.Load): not in the scene, never runs
		[NonSerialized] internal bool m_KeepOnLoad;	// DontDestroyOnLoad
		string m_Tag = "Untagged";
		int m_Layer;
		bool m_IsStatic;

		public GameObject() : this("New Game Object", false) { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			m_IsPrefab = prefab;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!prefab)
				World.AddObject(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		/// <summary>
		/// This stub accepts any string as a tag. Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public int layer { get { return m_Layer; } set { m_Layer = value; } }
		public bool isStatic { get { return m_IsStatic; } set { m_IsStatic = value; } }

		// activeSelf of this object and its parents (ignores whether it is in the scene)
		internal bool ActiveInTree
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return !m_IsPrefab && !m_Destroyed && ActiveInTree; } }
		// Unity 3.5 name: reads activeInHierarchy, sets activeSelf
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			World.ChangeActivation(this, delegate { m_ActiveSelf = value; });
		}

		public void SetActiveRecursively(bool state)
		{
			World.ChangeActivation(this, delegate { SetTreeActive(m_Transform, state); });
		}

		static void SetTreeActive(Transform t, bool state)
		{
			t.m_GameObject.m_ActiveSelf = state;
			foreach (Transform c in t.m_Children) SetTreeActive(c, state);
		}

		public bool CompareTag(string tag) { return m_Tag == tag; }

		// components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return World.AddComponent(this, componentType); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return Cast<T>(GetComponents(typeof(T))); }
		public Component[] GetComponents(Type type)
		{
			List<Component> list = new List<Component>();
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			return list.ToArray();
		}

		// on this object or its children; only on active objects (the tree of a prefab counts as active)
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return Cast<T>(GetComponentsInChildren(typeof(T), false)); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			if (includeInactive || ActiveInTree)
				Collect(m_Transform, type, includeInactive, list);
			return list.ToArray();
		}

		static void Collect(Transform t, Type type, bool includeInactive, List<Component> list)
		{
			if (!includeInactive && !t.m_GameObject.m_ActiveSelf) return;
			foreach (Component c in t.m_GameObject.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			foreach (Transform child in t.m_Children.ToArray()) Collect(child, type, includeInactive, list);
		}

		internal static T[] Cast<T>(Component[] array) where T : Component
		{
			T[] result = new T[array.Length];
			for (int i = 0; i < array.Length; i++) result[i] = (T)array[i];
			return result;
		}

		// shortcuts of Unity 3.5/4
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		// messages, by reflection, to every MonoBehaviour on this object
		public void SendMessage(string methodName) { World.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { World.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { World.SendMessage(this, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { World.SendMessage(this, methodName, null, false, options); }
		// to this object and all its children
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter) { BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { World.BroadcastMessage(this, methodName, parameter, options); }

		// scene lookups: active objects only
		public static GameObject Find(string name) { return World.Find(name); }
		public static GameObject FindGameObjectWithTag(string tag) { return World.FindWithTag(tag); }
		public static GameObject FindWithTag(string tag) { return World.FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return World.FindAllWithTag(tag); }
	}
}
