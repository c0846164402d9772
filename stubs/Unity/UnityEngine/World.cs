// Stand-in for the Unity player's scene and message loop (internal): the objects of the scene, the script messages
// (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), coroutines, end-of-frame destroys, level loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();		// scene objects, in creation order
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
		static string s_PendingLevel;
		static AsyncOperation s_PendingLevelOp;

		// ---- scene membership ----

		internal static void AddObject(GameObject go) { s_Objects.Add(go); }

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
			{
				Debug.LogError("AddComponent: " + type + " is not a component type");
				return null;
			}
			if (type == typeof(Transform)) return go.m_Transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(go, c);
			Sync(c);
			return c;
		}

		// puts a new component on the object without running any message
		internal static void Attach(GameObject go, Component c)
		{
			c.m_GameObject = go;
			go.m_Components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !go.m_IsPrefab) s_Behaviours.Add(mb);
		}

		// ---- activation: Awake, OnEnable, OnDisable follow the object's state ----

		internal static void Sync(Component c)
		{
			GameObject go = c.m_GameObject;
			if (go == null || c.m_Destroyed || go.m_IsPrefab) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (go.activeInHierarchy && !c.m_Awoken)
			{
				c.m_Awoken = true;
				if (mb != null) Call(mb, "Awake");
			}
			bool want = go.activeInHierarchy && !c.m_Destroyed && (!(c is Behaviour) || ((Behaviour)c).m_Enabled);
			if (want && !c.m_OnEnableCalled)
			{
				c.m_OnEnableCalled = true;
				if (mb != null) Call(mb, "OnEnable");
			}
			else if (!want && c.m_OnEnableCalled)
			{
				c.m_OnEnableCalled = false;
				if (mb != null) Call(mb, "OnDisable");
			}
			if (mb != null && !go.activeInHierarchy) StopCoroutines(mb);
		}

		internal static void SyncTree(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray()) Sync(c);
			foreach (Transform t in go.m_Transform.m_Children.ToArray()) SyncTree(t.m_GameObject);
		}

		// applies a change of active flags or parents, then runs the messages of what changed
		internal static void ChangeActivation(GameObject go, Action change)
		{
			change();
			if (go != null) SyncTree(go);
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();

		// methods of that name with no or one parameter, in the class or its bases, any access (most derived first)
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
			found = list.ToArray();
			s_Methods[key] = found;
			return found;
		}

		static MethodInfo Pick(MethodInfo[] methods, object value, bool hasValue)
		{
			if (hasValue)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType : p[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			foreach (MethodInfo m in methods)
				if (m.GetParameters().Length == 0) return m;
			return methods.Length > 0 ? methods[0] : null;
		}

		// calls a message on a script; exceptions are logged as Unity does; an IEnumerator result runs as a coroutine
		static bool Invoke(MonoBehaviour mb, string name, object value, bool hasValue)
		{
			MethodInfo m = Pick(Methods(mb.GetType(), name), value, hasValue);
			if (m == null) return false;
			object[] args = null;
			if (m.GetParameters().Length == 1)
			{
				Type pt = m.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg == null) arg = pt.IsValueType ? Activator.CreateInstance(pt) : null;
				else if (!pt.IsInstanceOfType(arg))
				{
					try { arg = System.Convert.ChangeType(arg, pt); }
					catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": wrong argument type " + value.GetType().Name); return true; }
				}
				args = new object[] { arg };
			}
			try
			{
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static void Call(MonoBehaviour mb, string name) { Invoke(mb, name, null, false); }

		internal static void SendMessage(GameObject go, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			if (go.activeInHierarchy)
				foreach (Component c in go.m_Components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.m_Destroyed && Invoke(mb, methodName, value, hasValue)) received = true;
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver! (" + go.name + ")");
		}

		internal static void BroadcastMessage(GameObject go, string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in go.GetComponentsInChildren(typeof(MonoBehaviour), false))
				if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy && Invoke((MonoBehaviour)c, methodName, value, value != null)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver! (" + go.name + ")");
		}

		// ---- the frame ----

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy;
		}

		internal static void RunStarts()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (!mb.m_Started && Runs(mb))
					{
						mb.m_Started = true;
						any = true;
						Call(mb, "Start");
					}
			}
		}

		internal static void RunMessage(string name)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && Runs(mb)) Call(mb, name);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
			if (mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_Owner = mb;
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			MethodInfo m = Pick(Methods(mb.GetType(), methodName), value, hasValue);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
			Coroutine co = StartCoroutine(mb, routine);
			if (co != null) co.m_MethodName = methodName;
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_Coroutines)
				if (co.m_Owner == mb) co.m_Done = true;
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		// runs the routine to its next yield
		static void Step(Coroutine co)
		{
			co.m_StepFrame = Time.s_FrameCount;
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_Done = true;
					break;
				}
				if (co.m_Done) break;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) co.m_Done = true;
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = y;
				WaitForSeconds ws = y as WaitForSeconds;
				if (ws != null) co.m_WaitUntil = Time.s_Time + ws.m_Seconds;
				return;
			}
			s_Coroutines.Remove(co);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_Wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.m_StepFrame >= Time.s_FrameCount) return false;
			if (w is WaitForSeconds) return Time.s_Time >= co.m_WaitUntil;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			return true;
		}

		internal static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		// ---- destroy ----

		internal static void DestroyLater(Object obj, float t)
		{
			s_PendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.s_Time + t));
		}

		internal static void ProcessDestroys()
		{
			List<KeyValuePair<Object, float>> due = s_PendingDestroy.FindAll(p => p.Value <= Time.s_Time);
			s_PendingDestroy.RemoveAll(p => p.Value <= Time.s_Time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<Component> all = new List<Component>();
				CollectAll(go.m_Transform, all);
				foreach (Component c in all)
					if (c.m_OnEnableCalled && !c.m_Destroyed)
					{
						c.m_OnEnableCalled = false;
						if (c is MonoBehaviour) Call((MonoBehaviour)c, "OnDisable");
					}
				foreach (Component c in all)
					if (c.m_Awoken && c is MonoBehaviour && !c.m_Destroyed) Call((MonoBehaviour)c, "OnDestroy");
				foreach (Component c in all) Forget(c);
				go.m_Transform.SetParentRaw(null);
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
				if (comp.m_OnEnableCalled)
				{
					comp.m_OnEnableCalled = false;
					if (comp is MonoBehaviour) Call((MonoBehaviour)comp, "OnDisable");
				}
				if (comp.m_Awoken && comp is MonoBehaviour) Call((MonoBehaviour)comp, "OnDestroy");
				if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
				Forget(comp);
			}
			else
				obj.m_Destroyed = true;
		}

		static void CollectAll(Transform t, List<Component> list)
		{
			list.AddRange(t.m_GameObject.m_Components);
			foreach (Transform c in t.m_Children) CollectAll(c, list);
		}

		// marks a component (and, for a Transform, its object) destroyed and drops it from the loop
		static void Forget(Component c)
		{
			c.m_Destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { s_Behaviours.Remove(mb); StopCoroutines(mb); }
			if (c is Transform)
			{
				c.m_GameObject.m_Destroyed = true;
				s_Objects.Remove(c.m_GameObject);
			}
		}

		// ---- levels ----

		internal static void KeepOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).m_GameObject;
			if (go != null) go.m_Transform.root.m_GameObject.m_KeepOnLoad = true;
		}

		internal static AsyncOperation RequestLevel(string name)
		{
			s_PendingLevel = name;
			s_PendingLevelOp = new AsyncOperation();
			return s_PendingLevelOp;
		}

		internal static bool LevelPending { get { return s_PendingLevel != null; } }

		internal static void ProcessLevelLoad()
		{
			if (s_PendingLevel == null) return;
			string name = s_PendingLevel;
			AsyncOperation op = s_PendingLevelOp;
			s_PendingLevel = null;
			s_PendingLevelOp = null;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_KeepOnLoad) DestroyNow(go);
			Application.s_LoadedLevelName = name;
			op.m_IsDone = true;
			EngineHost.OnLevelLoaded(name);
		}

		// ---- lookups ----

		internal static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in s_Objects)
					if (go.name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
			foreach (GameObject go in s_Objects)
			{
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				if (rootOnly && go.m_Transform.m_Parent != null) continue;
				Transform t = parts.Length > 1 ? go.m_Transform.Find(parts[1]) : go.m_Transform;
				if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just finds nothing in this stub, unlike Unity, which throws
		/// for an undefined tag.
		/// </summary>
		internal static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in s_Objects)
				if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws for a tag
		/// that is not defined.
		/// </summary>
		internal static GameObject[] FindAllWithTag(string tag)
		{
			return s_Objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		internal static Object[] FindObjectsOfType(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed) list.Add(c);
			}
			return list.ToArray();
		}

		// ---- reset (EngineHost.Reset): everything goes, no messages run ----

		internal static void Clear()
		{
			foreach (GameObject go in s_Objects.ToArray())
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			foreach (Coroutine co in s_Coroutines) co.m_Done = true;
			s_Coroutines.Clear();
			s_PendingDestroy.Clear();
			s_PendingLevel = null;
			s_PendingLevelOp = null;
		}
	}
}
