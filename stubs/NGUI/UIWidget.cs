// Stand-in for NGUI 2.x UIWidget: base of the NGUI widgets; keeps colour, depth and pivot
// (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	private Color m_color = Color.white;
	private int m_depth;
	private Pivot m_pivot = Pivot.Center;

	public Color color
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public float alpha
	{
		get { return m_color.a; }
		set { m_color.a = value; }
	}

	public int depth
	{
		get { return m_depth; }
		set { m_depth = value; }
	}

	public Pivot pivot
	{
		get { return m_pivot; }
		set { m_pivot = value; }
	}

	// nothing to align to pixels in the stand-in
	public virtual void MakePixelPerfect()
	{
	}
}
