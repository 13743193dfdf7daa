/*
 * Shows units as a scrolling grid of face icons and names for the preparation screen, tinted to
 * show sortie state and which units can pair with the chosen one. Move follows the cursor and
 * keeps a detail box for the unit under it, rebuilt only when the name there changes.
 * Draw(PersonScript) records the chosen unit, draws the grid, then refreshes its list of
 * compatible partners. Each label is a unit name and is used to look that unit up. ItemPerson
 * holds a unit together with an item.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp {
	public class UnitCommandBox : CommandBoxScrollBase {
		protected UIWidget.Pivot m_pivot = UIWidget.Pivot.Center;
		private PersonScript m_pSelectedPerson;
		private ItemCommandBox m_tCommandPersonItem = null;
		private string sExName;
		// 相性の良い相手のリスト
		private List<string> m_doubleOkList = new List<string>();

		public UnitCommandBox(string sKey, List<CommandItem> vtItem, int xNum)
			: base(sKey, vtItem, xNum) {
		}

		public UnitCommandBox(List<CommandItem> vtItem, int xNum)
			: base(vtItem, xNum) {
		}

		protected override void Init(List<CommandItem> vtList) {
			m_tCommandList = vtList;
			// Rows round up: 13 names in 4 columns give 4 rows.
			m_dwYNum = (int)System.Math.Ceiling((double)m_tCommandList.Count / (double)m_dwXNum);
			// Rows are 20 px taller than the base height to fit the face icons; this adds 20 on
			// each Init call.
			yHeight += 20f;
			// The height fits at most MaxHeightLine rows plus padding. The width is the screen
			// width minus 100, centered and raised 41.5 px.
			float actH = yHeight * ((m_dwYNum > MaxHeightLine) ? MaxHeightLine : m_dwYNum) + yPadding * 2;
			float actW = Screen.width - 100;
			xWidth = (actW - xPadding * 2) / m_dwXNum;
			m_rect = new Rect(Screen.width / 2 - actW / 2, Screen.height / 2 - actH / 2 - 41.5f, actW, actH);
		}

		// 移動
		public override string Move() {
			base.Move();
			string s = string.Empty;
			if (GetSelectedItem() != null) {
				s = GetSelectedItem().CommandStr;
				// カーソルの位置が前回と違う
				if (sExName != s || m_tCommandPersonItem == null) {
					PersonScript p = GameStartScript.GD.GetPersonData(s);
					if (p != null) {
						m_tCommandPersonItem = new ItemCommandBox(p, "normal_junbi_person");
						m_tCommandPersonItem.IsActive = 0;
						m_tCommandPersonItem.DispRect = new Rect(Screen.width / 2 - 150, m_rect.yMax, 300, 200);
					}
				}
				sExName = s;
			}
			// Returns the name under the cursor, or an empty string when nothing is selected.
			return s;
		}

		public void ResetPersonItem() {
			// Forces the detail box to be rebuilt on the next Move.
			m_tCommandPersonItem = null;
		}

		public void DrawPersonItem() {
			if (m_tCommandPersonItem != null) {
				m_tCommandPersonItem.Draw();
			}
		}

		public void Draw(PersonScript pSelected) {
			DrawPersonItem();
			string exSelectedName = (m_pSelectedPerson == null) ? string.Empty : m_pSelectedPerson.ShortName;
			m_pSelectedPerson = pSelected;
			Draw(true);
			// Compatible names are recomputed only when the chosen unit changes. The grid is
			// already drawn, so the new list shows from the next call.
			if (m_pSelectedPerson != null && exSelectedName != m_pSelectedPerson.ShortName) {
				m_doubleOkList = DoubleFixedList.GetDoubleList(m_pSelectedPerson.ShortName, m_tCommandList.Select(p => p.CommandStr).ToList());
			} else if (m_pSelectedPerson == null && m_doubleOkList != null && m_doubleOkList.Count > 0) {
				m_doubleOkList.Clear();
			}
		}

		public override void Draw(bool isTmpDisp) {
			int cnt = 0;
			for (int i = m_dwStartLine * m_dwXNum; i < m_tCommandList.Count && i < GamenMaxLine * m_dwXNum; i++) {
				int x = cnt % m_dwXNum;
				int y = (int)(cnt / m_dwXNum);
				Rect r = new Rect(m_rect);
				r.height = yHeight;
				r.width = xWidth;
				r.y += yPadding + y * yHeight + yAmari;
				r.x += xPadding + x * xWidth;
				if (m_rect.yMin <= r.yMin && m_rect.yMax >= r.yMax) {
					Color c = Color.white;
					PersonScript p = GameStartScript.GD.GetPersonData(m_tCommandList[i].CommandStr);
					List<GameObject> tatieObjList;
					// Paired units get 20 px faces: the unit's own at top-left, the first partner
					// offset right and down, and a third member at bottom-left. A single unit gets
					// one 40 px face.
					if (p.PersonData.DoublePeople.Count > 0) {
						// 2重重書きで立ち絵が中途半端になるのはこれで対応出来るのかなぁ
						tatieObjList = p.DrawTatieImage(m_sKey + "unit_choice_" + p.ShortName, new Rect(r.x, r.y - 5, 20, 20), "顔", 2, false, false, -1f, m_dwPanelNum, true);
						PersonScript p1 = GameStartScript.GD.GetPersonData(p.PersonData.DoublePeople[0]);
						tatieObjList.AddRange(p1.DrawTatieImage(m_sKey + "unit_choice_" + p1.ShortName, new Rect(r.x + 20, r.y + 20 - 5, 20, 20), "顔", 2, false, false, -1f, m_dwPanelNum, true));
						// 三位一体
						if (p.PersonData.DoublePeople.Count > 1) {
							PersonScript p2 = GameStartScript.GD.GetPersonData(p.PersonData.DoublePeople[1]);
							tatieObjList.AddRange(p2.DrawTatieImage(m_sKey + "unit_choice_" + p2.ShortName, new Rect(r.x, r.y + 20 - 5, 20, 20), "顔", 2, false, false, -1f, m_dwPanelNum, true));
						}
					} else {
						tatieObjList = p.DrawTatieImage(m_sKey + "unit_choice_" + p.ShortName, new Rect(r.x, r.y - 5, 40, 40), "顔", 2, false, false, -1f, m_dwPanelNum, true);
					}
					// Name colour: the cursor item takes the arrow's colour, and undeployed units
					// are grey.
					if (i == ItemCnt) {
						DrawArrow(r, ref c);
					} else if (!p.PersonData.StageSelectedAll) {
						c = Color.gray;
					}
					bool isUnitTripleOk = false;
					// Checks whether this unit and the chosen one could form a triple when one is
					// single and the other has exactly one partner.
					if (p.PersonData.DoublePeople.Count == 1 && m_pSelectedPerson != null && m_pSelectedPerson.PersonData.DoublePeople.Count == 0) {
						isUnitTripleOk = DoubleFixedList.IsTripleOK(p.ShortName, p.PersonData.DoublePeople[0], m_pSelectedPerson.ShortName);
					} else if (p.PersonData.DoublePeople.Count == 0 && m_pSelectedPerson != null && m_pSelectedPerson.PersonData.DoublePeople.Count == 1) {
						isUnitTripleOk = DoubleFixedList.IsTripleOK(p.ShortName, m_pSelectedPerson.PersonData.DoublePeople[0], m_pSelectedPerson.ShortName);
					}

					// Face tint priority: red for the chosen unit, cyan for a possible triple,
					// yellow for a compatible partner, grey if undeployed, else white.
					foreach (var tatieObj in tatieObjList) {
						UISprite us = tatieObj.GetComponent<UISprite>();
						if (p == m_pSelectedPerson) {
							us.color = Color.red;
						} else if (isUnitTripleOk) {
							us.color = Color.cyan;
						} else if (m_doubleOkList != null && m_doubleOkList.Contains(p.ShortName) && !isUnitTripleOk)
						{
							us.color = Color.yellow;
						} else if (!p.PersonData.StageSelectedAll) {
							us.color = Color.gray;
						} else {
							us.color = Color.white;
						}
					}
					// The name is placed after the 40 px icon and drawn with this box's pivot and
					// panel.
					r.x += 40;
					r.width -= 40;
					NGUI2D.DrawUILabel(m_sKey + cnt, r, m_tCommandList[i].CommandStr, m_dwFontSize, c, m_pivot, isTmpDisp, m_dwPanelNum);
				}
				cnt++;
			}
			DrawSkin(isTmpDisp);
		}
	}

	/// <summary>
	/// Holds a unit together with an item.
	/// </summary>
	public class ItemPerson {
		public Item m_item; // 顔
		public PersonScript m_pPerson;
		public ItemPerson(PersonScript p, Item item) {
			m_pPerson = p;
			m_item = item;
		}
	}
}
