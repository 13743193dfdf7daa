// Stand-in for UnityEngine.GameObject (Unity 4 API): a named object in the scene with components,
// a Transform, a layer and active flags; GameObject.Find looks up active objects by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_dontDestroyOnLoad;
		private int m_layer;

		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			AttachComponent(m_transform);
			Engine.RegisterObject(this);
		}

		// A GameObject without its Transform yet (used by Instantiate).
		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			m_transform = transform;
			AttachComponent(m_transform);
			Engine.RegisterObject(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31.
		/// </summary>
		public int layer
		{
			get { return m_layer; }
			set { m_layer = value; }
		}

		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_isDestroyed) return false;
				for (Transform t = m_transform; !ReferenceEquals(t, null); t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			Engine.ActiveChanged(this, wasActive);
		}

		// obsolete since Unity 4.0: sets the active flag of the object and all its descendants
		public void SetActiveRecursively(bool state)
		{
			bool wasActive = activeInHierarchy;
			SetSelfRecursively(this, state);
			Engine.ActiveChanged(this, wasActive);
		}

		private static void SetSelfRecursively(GameObject go, bool state)
		{
			go.m_activeSelf = state;
			foreach (Transform child in go.m_transform.m_children.ToArray())
			{
				SetSelfRecursively(child.m_gameObject, state);
			}
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			return Engine.FirstActive(go => MatchesPath(go, parts, fromRoot));
		}

		private static bool MatchesPath(GameObject go, string[] parts, bool fromRoot)
		{
			Transform t = go.m_transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (ReferenceEquals(t, null) || t.m_gameObject.name != parts[i]) return false;
				t = t.m_parent;
			}
			return !fromRoot || ReferenceEquals(t, null);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			AttachComponent(c);
			Engine.ComponentAdded(c);
			return c;
		}

		internal void AttachComponent(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in m_components)
			{
				if (c is T t && !c.m_isDestroyed) return t;
			}
			return null;
		}

		internal Component GetComponentByName(string type)
		{
			foreach (Component c in m_components)
			{
				if (c.m_isDestroyed) continue;
				for (Type t = c.GetType(); t != null; t = t.BaseType)
				{
					if (t.Name == type) return c;
				}
			}
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(this, list, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_components)
			{
				if (c is T t && !c.m_isDestroyed) list.Add(t);
			}
			return list.ToArray();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			List<T> list = new List<T>();
			CollectInChildren(this, list, false);
			return list.ToArray();
		}

		// Components on this object and its descendants that are active in the hierarchy.
		private static void CollectInChildren<T>(GameObject go, List<T> list, bool firstOnly) where T : Component
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.m_components)
			{
				if (c is T t && !c.m_isDestroyed)
				{
					list.Add(t);
					if (firstOnly) return;
				}
			}
			foreach (Transform child in go.m_transform.m_children)
			{
				CollectInChildren(child.m_gameObject, list, firstOnly);
				if (firstOnly && list.Count > 0) return;
			}
		}
	}
}
