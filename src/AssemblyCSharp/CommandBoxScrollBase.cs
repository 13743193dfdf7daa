/*
 * Scrolls a grid command box vertically so only a window of rows is visible, and slides the rows
 * smoothly when the cursor leaves that window. Move lets the base class move the cursor first,
 * then shifts the first visible row and adds a pixel offset that later calls ease back to zero.
 * Draw uses the same start row and offset to lay out only the visible rows.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp {
	public class CommandBoxScrollBase: CommandBox {
		/// <summary>
		/// Index of the top visible row; an item's index is row * m_dwXNum + column.
		/// </summary>
		protected int m_dwStartLine = 0;
		/// <summary>
		/// Pixel offset added to every drawn row. Each scroll changes it by one row height, and
		/// Move then steps it back toward zero.
		/// </summary>
		protected float yAmari = 0f;

		public CommandBoxScrollBase(string sKey, List<CommandItem> vtItem, int xNum)
			: base(vtItem, xNum) {
			SetKey(sKey);
		}

		protected CommandBoxScrollBase(List<CommandItem> vtItem, int xNum)
			: base(vtItem, xNum) {
		}
	
		// 高さ最大ライン+部分画面の高さ
		protected int GamenMaxLine {
			get {
				// One past the last row in the drawn range, and the threshold Move scrolls at;
				// while the offset is positive the range gets one extra row.
				return m_dwStartLine + MaxHeightLine + ((yAmari > 0f) ? 1 : 0);
			}
		}

		// 表示最大高さライン
		protected virtual int MaxHeightLine {
			get {
				return 6;
			}
		}

		// 基本の動くスピード
		protected virtual float DefaultSpeed {
			get {
				return 5f;
			}
		}

		// 移動
		public override string Move() {
			// 前回位置
			int exY = m_dwItemCntY;
			string s = base.Move();

			// Cursor went below the window: one more row is shown, and rows are offset by a row
			// height so they ease into place.
			if (m_dwItemCntY >= GamenMaxLine) {
				m_dwStartLine++;
				yAmari += yHeight;
				// A jump of more than one row puts the cursor on the last row; if its index then
				// runs past the list, the column is set to Count % m_dwXNum.
				if (m_dwItemCntY - exY > 1 && m_dwItemCntY < m_dwYNum) {
					m_dwItemCntY = m_dwYNum - 1;
					if (ItemCnt >= m_tCommandList.Count) {
						m_dwItemCntX = m_tCommandList.Count % m_dwXNum;
					}
				}
			} else if (m_dwItemCntY < m_dwStartLine) {
				m_dwStartLine--;
				yAmari -= yHeight;
			}
			if (yAmari != 0) {
				// Step is the larger of DefaultSpeed and |yAmari| / DefaultSpeed. With 5, an
				// offset of 40 moves 8 per call and an offset of 20 moves 5.
				float speed = (Mathf.Abs(yAmari) / DefaultSpeed < DefaultSpeed) ? DefaultSpeed : Mathf.Abs(yAmari) / DefaultSpeed;
				if (yAmari > 0) {
					CommonFunctions.NumUpF(ref yAmari, -speed, 0f, yAmari);
				} else {
					CommonFunctions.NumUpF(ref yAmari, speed, yAmari, 0f);
				}
			}
			return s;
		}
		
		public override void Draw(bool isTmpDisp) {
			int cnt = 0;
			// Only items in the visible rows are visited; cnt is the slot inside the window, so x
			// and y count from the top visible row.
			for (int i = m_dwStartLine * m_dwXNum; i < m_tCommandList.Count && i < GamenMaxLine * m_dwXNum; i++) {
				int x = cnt % m_dwXNum;
				int y = (int)(cnt / m_dwXNum);
				Rect r = new Rect(m_rect);
				r.height = yHeight;
				r.width = xWidth;
				r.y += yPadding + y * yHeight + yAmari;
				r.x += xPadding + x * xWidth;
				// Rows not wholly inside the box, such as those pushed past an edge by the offset,
				// are skipped.
				if (m_rect.yMin <= r.yMin && m_rect.yMax >= r.yMax) {
					Color c = Color.white;
					if (i == ItemCnt) {
						DrawArrow(r, ref c);
					}
					// Text starts 40 px right to leave room for the arrow.
					r.x += 40;
					r.width -= 40;
					DrawItem(m_sKey, cnt, r, m_tCommandList[i], c, isTmpDisp);
				}
				cnt++;
			}
			DrawSkin(isTmpDisp);
		}

		protected virtual void DrawItem(string sKey, int cnt, Rect rect, CommandItem itemCom, Color color, bool isTmpDisp) {
			// The label key is the box key plus the visible slot, so keys are reused as the list
			// scrolls.
			NGUI2D.DrawUILabel(sKey + cnt, rect, itemCom.CommandStr, m_dwFontSize, color, UIWidget.Pivot.Center, isTmpDisp);
		}
	}
}
