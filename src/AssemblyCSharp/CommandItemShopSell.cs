using UnityEngine;
using System.Collections.Generic;


namespace AssemblyCSharp
{
	///-----------------------------------------------------------------
	/// <see cref="AssemblyCSharp.CommandItemShopSell"/> クラス
	/// <summary>
	/// アイテムショップ売却。
	/// </summary>
	///-----------------------------------------------------------------
	public class CommandItemShopSell : ItemCommandBox {
		/// <summary>
		/// コンストラクタ の <c>CommandItemShopSell</c> クラス。
		/// </summary>
		/// <param name="p">Person.PersonScript.</param>
		/// <param name="sKey">SKey.</param>
		public CommandItemShopSell(PersonScript p,string sKey)
		 : base(p,sKey){
		}

		/// <summary>
		/// Init.
		/// </summary>
		/// <param name="vtList">Vt list.</param>
		protected override void Init(List<CommandItem> vtList){

			// Let the base set up the window rectangle first, so the widening below adds to its
			// size instead of being overwritten.
			base.Init(vtList);

			// Widen by 200 and shift left by half that, so the window grows equally on both sides
			// and stays centred.
			m_rect.width += 200f;
			m_rect.x -= 100f;
		}

		/// <summary>
		/// Draws the item.
		/// </summary>
		/// <param name="sKey">S key.</param>
		/// <param name="cnt">Cnt.</param>
		/// <param name="rect">Rect.</param>
		/// <param name="itemCom">Item com.</param>
		/// <param name="color">Color.</param>
		protected override void DrawItem(string sKey, int cnt, Rect rect, ItemCommandItem itemCom, Color color){
			// Inset 25 on each side of the widened window, so a 600 wide window gives a 550 wide
			// row.
			rect.width = m_rect.width - 50f;
			rect.x = m_rect.x + 25f;
			NGUI2D.DrawUILabel(sKey + cnt.ToString(),rect,itemCom.CommandStr,20,color,UIWidget.Pivot.Left,true,m_dwPanelNum);

			// Copy before rect is shrunk to the divider strip, so the count and price labels keep
			// the full row height.
			Rect rect3 = new Rect(rect);
			Rect rect4 = new Rect(rect);

			rect.yMin += rect.height - 2f;
			rect.height = 1f;
			NGUI2D.DrawUITexture(m_sKey + "_lineskin_"+cnt,rect,"line",true,false,1f,3,m_dwPanelNum);
			// The count stops 150 short of the right edge, leaving that space for the
			// right-aligned price.
			rect3.width -= 150;
			NGUI2D.DrawUILabel(sKey + cnt.ToString()+"_TIME",rect3,itemCom.ItemOne.KaisuuNumStr+"/"+itemCom.ItemOne.MaxKaisuuStr,20,color,UIWidget.Pivot.Right,true,m_dwPanelNum);

			NGUI2D.DrawUILabel(sKey + cnt.ToString()+"_Cost",rect4,"\\" + itemCom.ItemOne.SellCost,20,color,UIWidget.Pivot.Right,true,m_dwPanelNum);



		}



	}
}
