// Stand-in for NGUI 2.x UISprite: a widget showing one sprite of an atlas by name; `sprite` is the
// atlas' own Sprite entry (null when the atlas has none of that name).
using UnityEngine;

public class UISprite : UIWidget
{
	private UIAtlas m_atlas;
	private string m_spriteName = string.Empty;

	public UIAtlas atlas
	{
		get { return m_atlas; }
		set { m_atlas = value; }
	}

	public string spriteName
	{
		get { return m_spriteName; }
		set { m_spriteName = value; }
	}

	public UIAtlas.Sprite sprite
	{
		get { return m_atlas == null ? null : m_atlas.GetSprite(m_spriteName); }
	}

	// as NGUI 2.x does for a simple sprite: scale to the sprite's size in pixels
	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = sprite;
		if (sp == null) return;
		transform.localScale = new Vector3(sp.outer.width, sp.outer.height, 1f);
	}
}
