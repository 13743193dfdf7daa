// Stand-in for UnityEngine.Object (Unity 4 API): base of every engine object. Holds the name,
// treats a destroyed object as null (==, != and the bool conversion), and offers
// Destroy / DontDestroyOnLoad / Instantiate.
using System;

namespace UnityEngine
{
	public class Object
	{
		private string m_name = string.Empty;
		internal bool m_isDestroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		internal bool IsAlive { get { return !m_isDestroyed; } }

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_isDestroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Engine.QueueDestroy(obj, 0);
		}

		public static void Destroy(Object obj, float t)
		{
			Engine.QueueDestroy(obj, (int)Math.Round(t * 60f));
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
			if (ReferenceEquals(go, null)) return;
			go.transform.root.gameObject.m_dontDestroyOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, position, rotation);
		}

		// Copy of an asset (Material, texture, ...); engine components are copied by Cloner.
		internal virtual Object CloneAsset()
		{
			return (Object)MemberwiseClone();
		}
	}
}
