// Stand-in for UnityEngine.Rect (Unity 4 API): a 2D rectangle (x, y, width, height) whose
// xMin/xMax/yMin/yMax setters move one edge and keep the other, as in Unity.
namespace UnityEngine
{
	public struct Rect
	{
		private float m_x;
		private float m_y;
		private float m_width;
		private float m_height;

		public Rect(float left, float top, float width, float height)
		{
			m_x = left;
			m_y = top;
			m_width = width;
			m_height = height;
		}

		public Rect(Rect source)
		{
			m_x = source.m_x;
			m_y = source.m_y;
			m_width = source.m_width;
			m_height = source.m_height;
		}

		public static Rect MinMaxRect(float left, float top, float right, float bottom)
		{
			return new Rect(left, top, right - left, bottom - top);
		}

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }

		public float xMin
		{
			get { return m_x; }
			set { float oldMax = xMax; m_x = value; m_width = oldMax - m_x; }
		}

		public float yMin
		{
			get { return m_y; }
			set { float oldMax = yMax; m_y = value; m_height = oldMax - m_y; }
		}

		public float xMax
		{
			get { return m_width + m_x; }
			set { m_width = value - m_x; }
		}

		public float yMax
		{
			get { return m_height + m_y; }
			set { m_height = value - m_y; }
		}

		public Vector2 center { get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); } }

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public static bool operator ==(Rect lhs, Rect rhs)
		{
			return lhs.m_x == rhs.m_x && lhs.m_y == rhs.m_y && lhs.m_width == rhs.m_width && lhs.m_height == rhs.m_height;
		}

		public static bool operator !=(Rect lhs, Rect rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Rect && this == (Rect)other;
		}

		public override int GetHashCode()
		{
			return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
		}
	}
}
