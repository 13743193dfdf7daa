// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity 4 API): a part attached to
// a GameObject, with the Unity 4 shortcut properties (renderer, camera, animation, particleEmitter).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject == null ? null : m_gameObject.transform; } }

		public override string name
		{
			get { return ReferenceEquals(m_gameObject, null) ? base.name : m_gameObject.name; }
			set { if (ReferenceEquals(m_gameObject, null)) base.name = value; else m_gameObject.name = value; }
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// obsolete Unity 3/4 property: whether the object is active
		public bool active { get { return m_gameObject != null && m_gameObject.activeInHierarchy; } }

		public Component GetComponent(string type)
		{
			return m_gameObject == null ? null : m_gameObject.GetComponentByName(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return m_gameObject == null ? null : m_gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return m_gameObject == null ? null : m_gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			// Setting it only stores the flag; Unity also sends OnEnable or OnDisable to a script
			// whose enabled state changes while its object is active.
			set { m_enabled = value; }
		}
	}
}
