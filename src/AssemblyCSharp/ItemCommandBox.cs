/*
 * Shows one person's items as a command box. Each item in the person's data becomes an
 * ItemCommandItem. The box is fixed at 300 pixels wide and centred on screen. Draw lays the
 * entries out row by row, each with its icon, name, remaining and maximum uses, and an E mark on
 * the equipped item. Items the person can neither equip nor use are drawn gray. SelectedItem maps
 * the cursor entry back to its Item.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// 一人の持ち物の一覧。アイコン、名前、残り回数を並べ、装備中のものにEをつける。
	/// 装備も使用もできないものは灰色。
	/// </summary>
	public class ItemCommandBox : CommandBox
	{
		protected PersonScript m_pPerson;

		public ItemCommandBox(PersonScript p, string sKey)
			: base(CreateItemList(p), sKey)
		{
			m_pPerson = p;
		}

		public ItemCommandBox(PersonScript p, List<CommandItem> vtItem)
			: base(vtItem)
		{
			m_pPerson = p;
		}

		private static List<CommandItem> CreateItemList(PersonScript p)
		{
			var vtList = new List<CommandItem>();
			// Every entry gets the dummy state, and the order follows the person's item list.
			p.PersonData.ItemList.ForEach(it => vtList.Add(new ItemCommandItem(it, E_NormalState.E_DUMMY)));
			return vtList;
		}

		/// <summary>
		/// カーソルのアイテム。なければnull。
		/// </summary>
		public Item SelectedItem
		{
			get
			{
				// The entry must be an ItemCommandItem or a subclass for this cast to work. With
				// no selection the property returns null.
				ItemCommandItem itemCom = (ItemCommandItem)GetSelectedItem();
				return (itemCom == null) ? null : itemCom.ItemOne;
			}
		}

		protected override void Init(List<CommandItem> vtList)
		{
			base.Init(vtList);
			// 幅は固定で画面中央
			float w = 300f;
			// The inner width is split evenly between the columns. With two columns and padding p,
			// each cell is (300 - 2p) / 2 wide.
			xWidth = (w - xPadding * 2) / m_dwXNum;
			m_rect = new Rect(Screen.width / 2 - w / 2, m_rect.y, w, m_rect.height);
		}

		public override void Draw(bool isTmpDisp)
		{
			// GetMaxCnt までの欄を描く（空き欄には矢印だけ）
			for (int i = 0; i <= GetMaxCnt(); i++)
			{
				Rect r = new Rect(m_rect);
				r.height = yHeight;
				r.width = xWidth;
				// Cell i goes in row i / m_dwXNum and column i % m_dwXNum. With two columns, i = 5
				// lands in row 2, column 1.
				r.y += yPadding + (i / m_dwXNum) * yHeight;
				r.x += xPadding + (i % m_dwXNum) * xWidth;
				// Indices past the end of the list have no entry, so that cell draws nothing
				// except a possible arrow.
				ItemCommandItem itemCom = (i < m_tCommandList.Count) ? (ItemCommandItem)m_tCommandList[i] : null;
				Color c = Color.white;
				// The entry at ItemCnt gets the arrow and stays white. Only the other entries can
				// turn gray.
				if (i == ItemCnt)
				{
					DrawArrow(r, ref c);
				}
				else if (itemCom != null && !m_pPerson.IsEquipable(itemCom.ItemOne) && !m_pPerson.IsUsable(itemCom.ItemOne))
				{
					c = Color.gray;
				}
				if (itemCom != null)
				{
					DrawItem(m_sKey, i, r, itemCom, c);
				}
			}
			DrawSkin(isTmpDisp);
		}

		protected virtual void DrawItem(string sKey, int cnt, Rect rect, ItemCommandItem itemCom, Color color)
		{
			rect.x += 10;
			rect.width -= 20;
			// Every widget key includes the row index, so each row keeps its own icon, labels and
			// line.
			NGUI2D.DrawIcon(sKey + "_icon_" + cnt, itemCom.ItemOne.GetIconName(), new Rect(rect.x, rect.y, 24, 24), true, 0, m_dwPanelNum);
			if (itemCom.ItemOne == m_pPerson.PersonData.EquipItem)
			{
				Rect rE = new Rect(rect.x - 8, rect.y + 8, 16, 16);
				NGUI2D.DrawUITexture(sKey + "_E_", rE, "E", true, false, 1.0f, 0, m_dwPanelNum);
			}

			Rect rName = new Rect(rect);
			rName.x += 24;
			rName.width -= 24;
			NGUI2D.DrawUILabel(sKey + cnt, rName, itemCom.CommandStr, m_dwFontSize, color, UIWidget.Pivot.Left, true, m_dwPanelNum);

			NGUI2D.DrawUILabel(sKey + cnt + "_TIME", rect, itemCom.ItemOne.KaisuuNumStr + "/" + itemCom.ItemOne.MaxKaisuuStr, m_dwFontSize, color, UIWidget.Pivot.Right, true, m_dwPanelNum);

			// The divider is a 1-pixel line two pixels above the bottom of the cell.
			rect.yMin += rect.height - 2;
			rect.height = 1;
			NGUI2D.DrawUITexture(sKey + "_lineskin_" + cnt, rect, "line", true, false, 1.0f, 3, m_dwPanelNum);
		}
	}
}
