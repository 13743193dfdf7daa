/*
 * Lays menu items out in a grid of m_dwXNum columns, with a cursor kept as a column and a row.
 * Move reads the arrow keys and button 0 each call. Draw puts one NGUI2D label per item, keyed by
 * m_sKey plus the item index, then adds the arrow and the skin. Wherever the final row is short,
 * the cursor is clamped to the last item. Subclasses override GetMaxCnt, Move and Draw to reuse
 * the same rect and fields for a gauge or a scrolling list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>
	/// メニュー。m_dwXNum列 m_dwYNum行に並べた項目をカーソル(m_dwItemCntX, m_dwItemCntY)で選ぶ。
	/// 上下で行、左右で列を動かし、端では反対側へ回る。ボタン0で決定。
	/// IsActive 0:入力なし・矢印なし 1:入力あり・黄色の矢印 2:入力なし・灰色の矢印
	/// </summary>
	public class CommandBox
	{
		protected List<CommandItem> m_tCommandList;
		protected Rect m_rect;
		protected string m_sKey;
		protected string m_sSkin = "Bright";
		protected string m_sSkin2 = "Flat Outline";
		protected Color m_skinColor = new Color(0.3f, 0.3f, 0.75f);
		protected int m_dwItemCntX = 0;
		protected int m_dwItemCntY = 0;
		protected int m_dwXNum = 1;
		protected int m_dwYNum = 0;
		protected int m_dwFontSize = 20;
		protected int m_dwPanelNum = 0;
		protected float xWidth = 100f;
		protected float yHeight = 30f;
		protected float xPadding = 5f;
		protected float yPadding = 5f;
		protected int m_dwActive = 1;

		public CommandBox(List<CommandItem> vtItem)
			: this(vtItem, 1, null)
		{
		}

		public CommandBox(List<CommandItem> vtItem, int xNum)
			: this(vtItem, xNum, null)
		{
		}

		public CommandBox(List<CommandItem> vtItem, string sKey)
			: this(vtItem, 1, sKey)
		{
		}

		public CommandBox(List<CommandItem> vtItem, int xNum, string sKey)
		{
			// This must be set before Init, which divides the item count by it.
			m_dwXNum = xNum;
			// キーがない時は項目の文字列をつなげてキーにする
			m_sKey = sKey ?? string.Concat(vtItem.Select(c => c.CommandStr).ToArray());
			Init(vtItem);
		}

		/// <summary>
		/// 行数と大きさを決めて画面中央に置く。幅は一番長い項目の文字数から。
		/// </summary>
		protected virtual void Init(List<CommandItem> vtList)
		{
			m_tCommandList = vtList;
			// Rows round up: 7 items in 3 columns give 3 rows.
			m_dwYNum = (int)Math.Ceiling((double)m_tCommandList.Count / (double)m_dwXNum);
			if (m_tCommandList.Count > 0)
			{
				// Column width comes from the longest string: 4 characters at font 20 give 4*20+40
				// = 120. An empty list keeps the previous width.
				xWidth = m_tCommandList.Max(c => c.CommandStr.Length) * m_dwFontSize + 40;
			}
			float yAll = yHeight * m_dwYNum + yPadding * 2;
			float xAll = xWidth * m_dwXNum + xPadding * 2;
			// Centred on screen; 2 rows at 30 plus 5 padding on each side give a height of 70.
			m_rect = new Rect(Screen.width / 2 - xAll / 2, Screen.height / 2 - yAll / 2, xAll, yAll);
		}

		/// <summary>
		/// 選択中の通し番号。最後の項目を越えた位置は最後の項目になる。
		/// </summary>
		protected int ItemCnt
		{
			get
			{
				// Example: 3 columns, 7 items, cursor at column 2 row 2 gives 8, which is clamped
				// to 6. With an empty list dwMax is -1, so no clamp is applied.
				int cnt = m_dwItemCntY * m_dwXNum + m_dwItemCntX;
				int dwMax = GetMaxCnt();
				if (dwMax >= 0 && cnt > dwMax)
				{
					cnt = dwMax;
				}
				return cnt;
			}
		}

		public Rect DispRect
		{
			get
			{
				return m_rect;
			}
			set
			{
				// Column width is derived again from the new rect: width 210 with 2 columns gives
				// (210-10)/2 = 100. Row height is unchanged.
				m_rect = value;
				// 列の幅を枠に合わせる
				xWidth = (m_rect.width - xPadding * 2) / m_dwXNum;
			}
		}

		public int IsActive
		{
			get
			{
				return m_dwActive;
			}
			set
			{
				m_dwActive = value;
			}
		}

		public Color SkinColor
		{
			get
			{
				return m_skinColor;
			}
		}

		public string SKey
		{
			get
			{
				return m_sKey;
			}
		}

		public float YHeight
		{
			get
			{
				return yHeight;
			}
		}

		public float YPadding
		{
			get
			{
				return yPadding;
			}
			set
			{
				yPadding = value;
			}
		}

		/// <summary>
		/// カーソル移動。決定されたらその項目の文字列、されなければ空文字。
		/// </summary>
		public virtual string Move()
		{
			// Only state 1 takes input.
			if (IsActive != 1)
			{
				return string.Empty;
			}
			MoveCursor();
			// On an empty list GetSelectedItem is null, so button 0 selects nothing.
			if (InputKey.IsButton0Down && GetSelectedItem() != null)
			{
				return GetSelectedItem().CommandStr;
			}
			return string.Empty;
		}

		/// <summary>
		/// カーソル移動。決定されたらその項目の状態、されなければ渡された状態を返す。
		/// </summary>
		public int Move(int eNormalState)
		{
			string s = Move();
			// Returns the chosen item's NormalState as an int, or the passed value when nothing
			// was chosen.
			if (!string.IsNullOrEmpty(s) && GetSelectedItem() != null)
			{
				return (int)GetSelectedItem().NormalState;
			}
			return eNormalState;
		}

		private void MoveCursor()
		{
			// An empty list leaves the cursor as it is.
			int dwMax = GetMaxCnt();
			if (dwMax < 0)
			{
				return;
			}
			// 範囲外に置かれたカーソルを戻す
			SetCnt(ItemCnt);
			// Index of the last row: max 6 with 3 columns gives row 2.
			int dwYMax = dwMax / m_dwXNum;
			if (InputKey.IsUpDown)
			{
				CommonFunctions.NumUp(ref m_dwItemCntY, -1, 0, dwYMax, true);
			}
			else if (InputKey.IsDownDown)
			{
				CommonFunctions.NumUp(ref m_dwItemCntY, 1, 0, dwYMax, true);
			}
			// 一列なら左右は使わない
			if (m_dwXNum > 1)
			{
				// On the last row the column limit is the last item's column: max 6 in 3 columns
				// gives 0; on other rows it is 2.
				int dwXMax = (m_dwItemCntY == dwYMax) ? dwMax % m_dwXNum : m_dwXNum - 1;
				if (InputKey.IsLeftDown)
				{
					CommonFunctions.NumUp(ref m_dwItemCntX, -1, 0, dwXMax, true);
				}
				else if (InputKey.IsRightDown)
				{
					CommonFunctions.NumUp(ref m_dwItemCntX, 1, 0, dwXMax, true);
				}
			}
			// 短い最後の行に入ったら最後の項目へ
			if (m_dwItemCntY * m_dwXNum + m_dwItemCntX > dwMax)
			{
				// Moving from column 2 row 1 down to row 2 gives 8 > 6, so x becomes 0, the last
				// item.
				m_dwItemCntX = dwMax % m_dwXNum;
			}
		}

		private void SetCnt(int cnt)
		{
			// Example: index 5 with 3 columns gives x 2, y 1.
			m_dwItemCntX = cnt % m_dwXNum;
			m_dwItemCntY = cnt / m_dwXNum;
		}

		public virtual void Draw()
		{
			Draw(true);
		}

		public virtual void Draw(bool isTmpDisp)
		{
			for (int i = 0; i < m_tCommandList.Count; i++)
			{
				// Items fill each row left to right, then go down.
				int x = i % m_dwXNum;
				int y = i / m_dwXNum;
				Rect r = new Rect(m_rect);
				r.height = yHeight;
				r.width = xWidth;
				r.y += yPadding + y * yHeight;
				r.x += xPadding + x * xWidth;
				Color c = Color.white;
				// Only the cursor row gets the arrow, and DrawArrow may recolour its label.
				if (i == ItemCnt)
				{
					DrawArrow(r, ref c);
				}
				NGUI2D.DrawUILabel(m_sKey + i, r, m_tCommandList[i].CommandStr, m_dwFontSize, c, UIWidget.Pivot.Center, isTmpDisp, m_dwPanelNum);
			}
			DrawSkin(isTmpDisp);
		}

		protected virtual void DrawArrow(Rect rect, ref Color color)
		{
			// 1は矢印が揺れて黄色、2は灰色で止まる、0は描かない
			if (IsActive != 0)
			{
				if (IsActive == 1)
					color = Color.yellow;
				else if (IsActive == 2)
					color = Color.gray;
				Rect arwRect = new Rect(rect);
				arwRect.width = 32;

				float cos = GameStartScript.GenericUpDownCnt / 5f;
				if (IsActive != 1)
				{
					cos = 0;
				}
				// The arrow sits 24 px left of the row, shifted further by the sway offset only in
				// state 1.
				arwRect.x -= 24 + cos;
				string sArrowKey = m_sKey + "_矢印_";
				NGUI2D.DrawUITexture(sArrowKey, arwRect, "矢印", true, true, 1.0f, 0, m_dwPanelNum);
				NGUI2D.SetObjColor(sArrowKey, (IsActive == 1) ? Color.white : Color.gray);
			}
		}

		protected void DrawSkin(bool isTmpDisp)
		{
			if (!string.IsNullOrEmpty(m_sSkin))
			{
				NGUI2D.DrawUITexture(m_sKey + "_skin", m_rect, m_sSkin, isTmpDisp, false, 0.75f, -5, m_dwPanelNum);
				NGUI2D.SetObjColor(m_sKey + "_skin", m_skinColor);
			}
			if (!string.IsNullOrEmpty(m_sSkin2))
			{
				NGUI2D.DrawUITexture(m_sKey + "_skin2", m_rect, m_sSkin2, isTmpDisp, false, 0.75f, -4, m_dwPanelNum);
			}
		}

		public CommandItem GetSelectedItem()
		{
			int cnt = ItemCnt;
			// Null for an empty list or an index out of range.
			if (cnt < 0 || cnt >= m_tCommandList.Count)
			{
				return null;
			}
			return m_tCommandList[cnt];
		}

		public int GetSelectedCnt()
		{
			return ItemCnt;
		}

		/// <summary>
		/// 最後の番号。空なら-1。
		/// </summary>
		public virtual int GetMaxCnt()
		{
			// CommandBoxGage overrides this to return its maximum value.
			return m_tCommandList.Count - 1;
		}

		public void SetSelectedCnt(int x, int y)
		{
			m_dwItemCntX = x;
			m_dwItemCntY = y;
			// x and y are normalised through the clamp: (2,5) with 3 columns and 7 items gives 6,
			// then (0,2).
			SetCnt(ItemCnt);
		}

		public void SetSelectedCntAsLast()
		{
			// An empty list leaves the cursor unchanged.
			if (GetMaxCnt() >= 0)
			{
				SetCnt(GetMaxCnt());
			}
		}

		public void SetSelectedCntAsTop()
		{
			SetCnt(0);
		}

		public void SetPanelNum(int dwPanelNum)
		{
			m_dwPanelNum = dwPanelNum;
		}

		public void SetKey(string sKey)
		{
			m_sKey = sKey;
		}

		public void SetFontSize(int dwFontSize)
		{
			m_dwFontSize = dwFontSize;
		}

		/// <summary>
		/// isReInitなら新しい文字の大きさで並べ直す
		/// </summary>
		public void SetFontSize(int dwFontSize, bool isReInit)
		{
			m_dwFontSize = dwFontSize;
			if (isReInit)
			{
				// Init rebuilds m_rect centred on screen, so a rect set through DispRect is lost.
				Init(m_tCommandList);
			}
		}

		public void SetYNum(int dwYNum)
		{
			// The rect is not resized here; the next Init computes the row count again.
			m_dwYNum = dwYNum;
		}

		public void SetSkin(string sSkin)
		{
			m_sSkin = sSkin;
		}

		public void SetSkinColor(Color c)
		{
			m_skinColor = c;
		}
	}
}
