// Stand-in for NGUI 2.x UIAtlas (with its nested Sprite): a list of named sprite rectangles on a
// material's texture.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name = "Unity Bug";
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	private List<Sprite> m_sprites = new List<Sprite>();

	public List<Sprite> spriteList
	{
		get { return m_sprites; }
		set { m_sprites = value ?? new List<Sprite>(); }
	}

	public Material spriteMaterial { get; set; }

	public Texture texture
	{
		get { return spriteMaterial == null ? null : spriteMaterial.mainTexture; }
	}

	internal Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in m_sprites)
		{
			if (s.name == name) return s;
		}
		return null;
	}

	public List<string> GetListOfSprites()
	{
		List<string> list = new List<string>();
		foreach (Sprite s in m_sprites) list.Add(s.name);
		return list;
	}
}
