/*
 * Wraps a main GameObject and a sprite widget so they can be shown, hidden or destroyed together;
 * the virtual methods let subclasses add more widgets to each step.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class TextureItem
	{
		// 本体オブジェ
		public GameObject	ObjectHontai;
		// sprite.
		private UIWidget	sprite;

		public TextureItem( GameObject hontai, UIWidget spriteWidget )
		{
			ObjectHontai = hontai;
			sprite = spriteWidget;
		}

		/// <summary>
		/// Read-only access to the sprite; the field is set once, in the constructor.
		/// </summary>
		public UIWidget SpriteTexture
		{
			get
			{
				return this.sprite;
			}
		}

		/// <summary>
		/// 非表示
		/// </summary>
		public virtual void DrawOff()
		{
			this.ObjectHontai.SetActive( false );
			this.sprite.gameObject.SetActive( false );
		}

		/// <summary>
		/// 表示
		/// </summary>
		public virtual void DrawOn()
		{
			this.ObjectHontai.SetActive( true );
			this.sprite.gameObject.SetActive( true );
		}

		/// <summary>
		/// 破棄する
		/// </summary>
		public virtual void Destory()
		{
			GameObject.Destroy( ObjectHontai );
			GameObject.Destroy( sprite );
		}
	}
}
