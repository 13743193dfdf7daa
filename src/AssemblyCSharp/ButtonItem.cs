/*
 * Adds a text label widget to a textured item: showing, hiding and destroying act on the main
 * object and sprite first, then on the label, whose colour can also be set on its own.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class ButtonItem : TextureItem
	{
		// ラベル
		private UIWidget label;

		public ButtonItem( GameObject hontai, UIWidget spriteWidget, UIWidget labelWidget ) : base( hontai, spriteWidget )
		{
			label = labelWidget;
		}

		/// <summary>
		/// 非表示
		/// </summary>
		public override void DrawOff()
		{
			base.DrawOff();
			this.label.gameObject.SetActive( false );
		}

		/// <summary>
		/// 表示
		/// </summary>
		public override void DrawOn()
		{
			base.DrawOn();
			this.label.gameObject.SetActive( true );
		}

		/// <summary>
		/// 破棄する
		/// </summary>
		public override void Destory()
		{
			base.Destory();
			GameObject.Destroy( label );
		}

		/// <summary>
		/// フォントの色を変える
		/// </summary>
		/// <param name="fontColor">Font color.</param>
		public void SetFontColor( Color fontColor )
		{
			// Changes only the label's tint; the sprite keeps its colour.
			label.color = fontColor;
		}
	}
}
