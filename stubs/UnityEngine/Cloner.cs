// Stand-in for the copying behind UnityEngine.Object.Instantiate (Unity 4): copies a GameObject
// hierarchy with its components. As Unity does, a copied script gets its own fresh instance
// (constructor and field initialisers run) and then the values Unity would serialise (public
// fields: values, Unity objects, arrays/lists of them, [Serializable] classes); the stand-in's own
// components copy all their state. References to objects inside the copied hierarchy are re-pointed
// to the copies. Awake of the copies runs once the whole copy is built (if it is active).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		private static readonly HashSet<string> s_engineOnlyFields = new HashSet<string>
		{
			"m_name", "m_isDestroyed", "m_gameObject", "m_awoken", "m_started", "m_ownsMaterial",
		};

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (ReferenceEquals(go, null) && ReferenceEquals(comp, null))
			{
				Object copy = original.CloneAsset();
				copy.m_isDestroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject srcRoot = ReferenceEquals(go, null) ? comp.m_gameObject : go;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject cloneRoot;
			Engine.s_deferDepth++;
			try
			{
				cloneRoot = CopyTree(srcRoot, null, map, pairs);
				cloneRoot.name = srcRoot.name + "(Clone)";
				Transform st = srcRoot.m_transform, ct = cloneRoot.m_transform;
				ct.m_localPosition = position ?? st.position;
				ct.m_localRotation = rotation ?? st.rotation;
				ct.m_localScale = st.m_localScale;
				foreach (KeyValuePair<Component, Component> p in pairs) CopyComponent(p.Key, p.Value, map);
			}
			finally
			{
				Engine.s_deferDepth--;
			}
			Engine.ActiveChanged(cloneRoot, false);
			return ReferenceEquals(go, null) ? (Object)map[comp] : cloneRoot;
		}

		private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			Transform t = new Transform();
			GameObject clone = new GameObject(src.name, t);
			clone.m_activeSelf = src.m_activeSelf;
			clone.layer = src.layer;
			t.m_localPosition = src.m_transform.m_localPosition;
			t.m_localRotation = src.m_transform.m_localRotation;
			t.m_localScale = src.m_transform.m_localScale;
			if (!ReferenceEquals(parent, null))
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			map[src] = clone;
			map[src.m_transform] = t;
			foreach (Component c in src.m_components.ToArray())
			{
				if (c is Transform || c.m_isDestroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				clone.AttachComponent(cc);
				Engine.ComponentAdded(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in src.m_transform.m_children.ToArray())
			{
				CopyTree(child.m_gameObject, t, map, pairs);
			}
			return clone;
		}

		private static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type type = src.GetType(); type != null && type != typeof(Object); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (type.Assembly == engine)
					{
						if (s_engineOnlyFields.Contains(f.Name)) continue;
						if (f.IsInitOnly && IsContainer(f.FieldType)) FillContainer(f.GetValue(src), f.GetValue(dst), map, true);
						else f.SetValue(dst, CopyValue(f.GetValue(src), map, true, 0));
					}
					else if (IsSerialized(f))
					{
						f.SetValue(dst, CopyValue(f.GetValue(src), map, false, 0));
					}
				}
			}
		}

		private static bool IsSerialized(FieldInfo f)
		{
			// Only public fields of a script are copied here; Unity also copies private fields
			// marked SerializeField, which keep the copy's own initialised values in this stub.
			if (!f.IsPublic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			return IsSerializableType(f.FieldType);
		}

		private static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (t.Assembly == typeof(Object).Assembly && t.IsValueType) return true;
			return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System" && (t.IsValueType || t.IsClass);
		}

		private static bool IsContainer(Type t)
		{
			return t.IsArray || typeof(IList).IsAssignableFrom(t) || typeof(IDictionary).IsAssignableFrom(t);
		}

		// the copy of one value: Unity objects re-pointed into the copy, containers copied,
		// [Serializable] classes copied field by field (stand-in state: everything else shared)
		private static object CopyValue(object value, Dictionary<object, object> map, bool engineState, int depth)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string) return value;
			if (value is Object o)
			{
				object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (t.IsArray)
			{
				Array a = (Array)value;
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, engineState, depth + 1), i);
				return copy;
			}
			if (value is IList || value is IDictionary)
			{
				if (!engineState && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return value;
				object copy = Activator.CreateInstance(t);
				FillContainer(value, copy, map, engineState);
				return copy;
			}
			if (t.IsValueType || engineState || depth > 7) return value;
			if (!IsSerializableType(t)) return value;
			object obj = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!f.IsInitOnly && !f.IsNotSerialized && IsSerializableType(f.FieldType)) f.SetValue(obj, CopyValue(f.GetValue(value), map, false, depth + 1));
			}
			return obj;
		}

		private static void FillContainer(object src, object dst, Dictionary<object, object> map, bool engineState)
		{
			if (src == null || dst == null) return;
			if (src is IDictionary sd && dst is IDictionary dd)
			{
				dd.Clear();
				foreach (DictionaryEntry e in sd) dd[CopyValue(e.Key, map, engineState, 1)] = CopyValue(e.Value, map, engineState, 1);
			}
			else if (src is IList sl && dst is IList dl)
			{
				dl.Clear();
				foreach (object e in sl) dl.Add(CopyValue(e, map, engineState, 1));
			}
		}
	}
}
