// Stand-in for UnityEngine.Transform (Unity 4 API): position, rotation and scale of a GameObject
// in a parent/child hierarchy (world values computed from the local ones through the parents).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_localPosition = Vector3.zero;
		internal Quaternion m_localRotation = Quaternion.identity;
		internal Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_parent, null)) t = t.m_parent;
				return t;
			}
		}

		internal Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_localScale;
				for (Transform p = m_parent; !ReferenceEquals(p, null); p = p.m_parent)
				{
					s = new Vector3(s.x * p.m_localScale.x, s.y * p.m_localScale.y, s.z * p.m_localScale.z);
				}
				return s;
			}
		}

		internal Vector3 TransformPoint(Vector3 local)
		{
			Vector3 scaled = new Vector3(local.x * m_localScale.x, local.y * m_localScale.y, local.z * m_localScale.z);
			Vector3 p = Quaternion.Rotate(m_localRotation, scaled) + m_localPosition;
			return ReferenceEquals(m_parent, null) ? p : m_parent.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 world)
		{
			Vector3 p = ReferenceEquals(m_parent, null) ? world : m_parent.InverseTransformPoint(world);
			Vector3 r = Quaternion.Rotate(Quaternion.Inverse(m_localRotation), p - m_localPosition);
			return new Vector3(Div(r.x, m_localScale.x), Div(r.y, m_localScale.y), Div(r.z, m_localScale.z));
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 position
		{
			get { return ReferenceEquals(m_parent, null) ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
			set { m_localPosition = ReferenceEquals(m_parent, null) ? value : m_parent.InverseTransformPoint(value); }
		}

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_parent, null) ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
			set { m_localRotation = ReferenceEquals(m_parent, null) ? value : Quaternion.Mul(Quaternion.Inverse(m_parent.rotation), value); }
		}

		/// <summary>
		/// Read-only here, unlike Unity, where eulerAngles can also be set.
		/// </summary>
		public Vector3 eulerAngles
		{
			get { return rotation.EulerAngles(); }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		// Setting the parent keeps the world position, rotation and (axis-wise) scale, as Unity does.
		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool keepWorld)
		{
			if (ReferenceEquals(newParent, m_parent)) return;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = m_gameObject.activeInHierarchy;
			if (!ReferenceEquals(m_parent, null)) m_parent.m_children.Remove(this);
			m_parent = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.m_children.Add(this);
			if (keepWorld)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = ReferenceEquals(newParent, null) ? Vector3.one : newParent.lossyScale;
				m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			Engine.ActiveChanged(m_gameObject, wasActive);
		}

		public int childCount { get { return m_children.Count; } }

		/// <summary>
		/// Out of range throws the list's ArgumentOutOfRangeException here; Unity throws its own
		/// exception.
		/// </summary>
		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		// obsolete (later childCount)
		public int GetChildCount()
		{
			return m_children.Count;
		}

		// obsolete (later Transform.Find): a direct child by name, or a "a/b" path below this one
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_children)
				{
					if (c.m_gameObject.name == part) { found = c; break; }
				}
				if (ReferenceEquals(found, null)) return null;
				t = found;
			}
			return t;
		}

		// Moves along the object's own axes (Space.Self).
		public void Translate(float x, float y, float z)
		{
			position = position + Quaternion.Rotate(rotation, new Vector3(x, y, z));
		}

		// Rotates about the object's own axes (Space.Self).
		public void Rotate(Vector3 eulerAngles)
		{
			m_localRotation = Quaternion.Mul(m_localRotation, Quaternion.Euler(eulerAngles));
		}
	}
}
