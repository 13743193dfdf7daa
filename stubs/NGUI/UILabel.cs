// Stand-in for NGUI 2.x UILabel: a text widget that keeps its text, font and effect settings.
using UnityEngine;

public class UILabel : UIWidget
{
	public enum Effect
	{
		None,
		Shadow,
		Outline,
	}

	private string m_text = string.Empty;

	public UIFont font { get; set; }

	public string text
	{
		get { return m_text; }
		set { m_text = value ?? string.Empty; }
	}

	public Effect effectStyle { get; set; } = Effect.None;
	public Color effectColor { get; set; } = Color.black;
	public Vector2 effectDistance { get; set; } = new Vector2(1f, 1f);
}
