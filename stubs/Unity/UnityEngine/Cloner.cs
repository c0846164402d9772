// Stand-in for Unity's Object.Instantiate (internal): a deep copy of the object's hierarchy. Component fields are
// copied by reflection as Unity's serializer would (public or [SerializeField] fields; every field when the original
// is a prefab asset or an engine type); references to objects/components inside the copied tree point to the copies;
// arrays, List<T> and [Serializable] classes are copied; other reference fields (dictionaries, delegates) keep what the
// new component's constructor gave. Awake/OnEnable run on the copy once it is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null || original.m_Destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			if (go == null && original is Component) go = ((Component)original).m_GameObject;
			if (go == null)
			{
				// an asset: a shallow copy with its own identity
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.m_InstanceID = Object.NextId();
				copy.name = original.name + "(Clone)";
				return copy;
			}

			bool fromPrefab = go.m_IsPrefab;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(go, null, map);
			foreach (KeyValuePair<Object, Object> p in map)
				if (p.Key is Component && !(p.Key is Transform))
					CopyFields(p.Key, p.Value, map, fromPrefab);

			root.name = go.name + "(Clone)";
			Transform rt = root.m_Transform, ot = go.m_Transform;
			rt.localPosition = placed ? position : ot.position;
			rt.localRotation = placed ? rotation : ot.rotation;
			rt.localScale = ot.localScale;
			World.SyncTree(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.m_ActiveSelf = src.m_ActiveSelf;
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.isStatic = src.isStatic;
			map[src] = dst;
			Transform st = src.m_Transform, dt = dst.m_Transform;
			map[st] = dt;
			dt.localPosition = st.localPosition;
			dt.localRotation = st.localRotation;
			dt.localScale = st.localScale;
			if (parent != null) dt.SetParentRaw(parent);
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)copy).m_Enabled = b.m_Enabled;
				World.Attach(dst, copy);
				map[c] = copy;
			}
			foreach (Transform child in st.m_Children.ToArray())
				if (!child.m_Destroyed) CopyTree(child.m_GameObject, dt, map);
			return dst;
		}

		// the types whose fields are the engine's bookkeeping, never copied
		static bool IsBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
		}

		static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map, bool all)
		{
			for (Type t = src.GetType(); !IsBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (((int)f.Attributes & 0x80) != 0 || f.IsInitOnly) continue;	// 0x80: [NonSerialized]
					bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || all || t.Namespace == "UnityEngine";
					if (!serialized) continue;
					object value;
					if (Convert(f.GetValue(src), f.FieldType, map, 0, out value)) f.SetValue(dst, value);
				}
		}

		// false: keep the field as the new component's constructor left it
		static bool Convert(object value, Type type, Dictionary<Object, Object> map, int depth, out object result)
		{
			result = value;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				if (map.TryGetValue(obj, out mapped)) result = mapped;
				return true;
			}
			if (depth > 8) return false;
			Type vt = value.GetType();
			if (vt.IsArray)
			{
				Array a = (Array)value;
				Type et = vt.GetElementType();
				Array copy = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					object e;
					if (Convert(a.GetValue(i), et, map, depth + 1, out e)) copy.SetValue(e, i);
				}
				result = copy;
				return true;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type et = vt.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(vt);
				foreach (object item in (IList)value)
				{
					object e;
					copy.Add(Convert(item, et, map, depth + 1, out e) ? e : null);
				}
				result = copy;
				return true;
			}
			if (vt.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(vt) && !typeof(IEnumerable).IsAssignableFrom(vt))
			{
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(vt);
				for (Type t = vt; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object e;
						if (Convert(f.GetValue(value), f.FieldType, map, depth + 1, out e)) f.SetValue(copy, e);
					}
				result = copy;
				return true;
			}
			return false;
		}
	}
}
