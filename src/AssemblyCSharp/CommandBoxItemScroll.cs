/*
 * Lists a transport squad's items in a one-column scroll box for the person who opened it.
 * DrawItem draws one row: an icon, the name on the left, the remaining and maximum uses on the
 * right, and a one-pixel line under the row.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 輸送隊のアイテム一覧（スクロールあり）。アイコン、名前、残り回数を並べ、
	/// 開いた人が装備も使用もできないものは灰色。
	/// </summary>
	public class CommandBoxItemScroll : CommandBoxScrollBase
	{
		protected PersonScript m_pPerson;

		public CommandBoxItemScroll(PersonScript p, List<CommandItem> vtItem, string sKey)
			: base(sKey, vtItem, 1)
		{
			m_pPerson = p;
		}

		/// <summary>
		/// カーソルの項目。なければnull。
		/// </summary>
		public ItemCommandItem SelectedItem
		{
			get
			{
				// The cast expects every item to be an ItemCommandItem; a null selection stays
				// null.
				return (ItemCommandItem)GetSelectedItem();
			}
		}

		protected override void DrawItem(string sKey, int cnt, Rect rect, CommandItem itemCom, Color color, bool isTmpDisp)
		{
			ItemCommandItem itemCom2 = (ItemCommandItem)itemCom;
			// 選択中の行は矢印の色のまま
			if (itemCom != GetSelectedItem() && !m_pPerson.IsEquipable(itemCom2.ItemOne) && !m_pPerson.IsUsable(itemCom2.ItemOne))
			{
				// Items the person can neither equip nor use turn grey; the cursor row is not
				// changed.
				color = Color.gray;
			}
			// The text area is 10 px narrower on the right.
			rect.width -= 10;
			NGUI2D.DrawIcon(sKey + "_icon_" + cnt, itemCom2.ItemOne.GetIconName(), new Rect(rect.x, rect.y, 24, 24), true, 0, m_dwPanelNum);

			Rect rName = new Rect(rect);
			rName.x += 24;
			// The name starts after the 24 px icon.
			rName.width -= 24;
			NGUI2D.DrawUILabel(sKey + cnt, rName, itemCom2.CommandStr, m_dwFontSize, color, UIWidget.Pivot.Left, isTmpDisp, m_dwPanelNum);

			NGUI2D.DrawUILabel(sKey + cnt + "_TIME", rect, itemCom2.ItemOne.KaisuuNumStr + "/" + itemCom2.ItemOne.MaxKaisuuStr, m_dwFontSize, color, UIWidget.Pivot.Right, isTmpDisp, m_dwPanelNum);

			// The line is placed 2 px above the row's bottom, 1 px high.
			rect.yMin += rect.height - 2;
			rect.height = 1;
			NGUI2D.DrawUITexture(sKey + "_lineskin_" + cnt, rect, "line", true, false, 1.0f, 3, m_dwPanelNum);
		}
	}
}
