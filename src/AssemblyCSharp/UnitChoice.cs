/*
 * Runs the sortie preparation screen, where the player marks which units deploy and joins units
 * into fixed doubles or triples. A two-item kind box picks the mode. Move sends input to it while
 * it is active, and otherwise to NormalMove or DoubleMove according to its chosen item; button 1
 * in either mode gives focus back. Sortie state is each unit's PersonData.StageSelectedAll flag,
 * and SetShutsugetMaxOver keeps the count under the cap after changes that could exceed it. Units
 * in the fixed name list start deployed and cannot be removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp {
	public class UnitChoice : UnitJunbiBase {
		protected string m_sStageNum;
		// 出撃選択数
		protected int m_dwMaxSelectedPersonNum;
		// 固定マス以外の固定系名前リスト
		private List<string> m_koteiCharaList;
		// マス文字列のリスト
		private List<Mas> m_placeList;
		// コマンドボックス
		private CommandBox m_tKindbox;
		// 固定共鳴三位一体可能リスト
		private List<string> m_vtTargetPeopleForDouble;
		// 選択された親キャラ
		private PersonScript m_pSelectedParentPerson;
		// 選択された相方キャラ
		private PersonScript m_pSelectedChildPerson;

		public UnitChoice(int maxPersonNum, List<string> koteiCharaList) {
			m_koteiCharaList = koteiCharaList;
			m_sStageNum = GameStartScript.GStageScript.DwStageNum;
			m_placeList = DefaultHaichi.GetDefaultMasList(m_sStageNum);
			m_dwMaxSelectedPersonNum = maxPersonNum;
			// Living units in the fixed list are forced to deploy before the cap is applied, so
			// trimming falls on other units.
			GameStartScript.GD.MasterAllMikataPeople.Where(p => m_koteiCharaList.Contains(p.ShortName) && !p.IsDead).ToList().ForEach(p => {
				// 固定系は出撃にしておく
				p.PersonData.StageSelectedAll = true;
			});
			// 出撃最大数の修正
			SetShutsugetMaxOver();
			m_tKindbox = new CommandBox(new List<CommandItem> {
				new CommandItem("出撃選択"),
				new CommandItem("共鳴/三位一体"),
			}, 2, "共鳴選択");
			m_tKindbox.DispRect = new Rect(Screen.width / 2 - 330, Screen.height / 2 - 238, 450, 50);
			// The kind box starts with focus; the people box takes no input until a mode is
			// chosen.
			m_tKindbox.IsActive = 1;
			m_peopleBox.IsActive = 0;
		}

		/*
		 * 出撃最大数の修正
		 */
		protected void SetShutsugetMaxOver() {
			// Clears the flag from the last deployed non-fixed units until the count fits.
			// Example: cap 8 with 10 deployed, 3 of them fixed, so the last 2 of the other 7 are
			// dropped. This needs at least as many deployed non-fixed units as the excess.
			if (m_vtPeople.Count(p => p.PersonData.StageSelectedAll) > m_dwMaxSelectedPersonNum) {
				int cntOver = m_vtPeople.Count(p => p.PersonData.StageSelectedAll) - m_dwMaxSelectedPersonNum;
				List<PersonScript> list = m_vtPeople.Where(p => p.PersonData.StageSelectedAll && !m_koteiCharaList.Contains(p.ShortName)).ToList();
				// 後ろからフラグの解除
				list.GetRange(list.Count - cntOver, cntOver).ForEach(p => {
					p.PersonData.StageSelectedAll = false;
				});
			}
		}

		/*
		 * 出撃選択画面
		 */
		protected void NormalMove() {
			// While the status view is open, button 1 closes it only when the status cursor is 1;
			// other input goes to the status screen.
			if (m_isPersonStatus) {
				if (InputKey.IsButton1Down && StageScript.StatusCursor == 1) {
					// はみ出て開いたカーソルを戻す
					StageScript.ClearRectList();
					m_isPersonStatus = false;
					NGUI2D.UpdateDrawOff();
				} else {
					GameStartScript.GStageScript.PersonStatusMove(m_pCursorPerson, false);
				}
			} else {
				m_peopleBox.Move();
				// The cursor unit is looked up by the label text, which is its name.
				m_pCursorPerson = GameStartScript.GD.GetPersonData(m_peopleBox.GetSelectedItem().CommandStr);
				if (InputKey.IsButton0Down) {
					// Toggling is allowed only for a unit that is not fixed and has no fixed
					// partner, and, if it has a fixed double with partners, only when not all of
					// them are fixed.
					if (!m_koteiCharaList.Contains(m_pCursorPerson.ShortName)
						// 固定共鳴パートナーではないか
						 && m_pCursorPerson.PersonData.DoublePeople.All(p => !m_koteiCharaList.Contains(p))
					&& (m_pCursorPerson.PersonData.GetFixedDouble == 0 || m_pCursorPerson.PersonData.DoublePeople.Count == 0 || !m_pCursorPerson.PersonData.DoublePeople.All(p => m_koteiCharaList.Contains(p)))) {
						// Turning on needs room under the cap; turning off is always allowed
						// because an already deployed unit passes this check.
						if (SelectedCount < m_dwMaxSelectedPersonNum || m_pCursorPerson.PersonData.StageSelectedAll) {
							m_pCursorPerson.PersonData.StageSelectedAll = !m_pCursorPerson.PersonData.StageSelectedAll;
							if (m_pCursorPerson.PersonData.StageSelectedAll) {
								// A newly deployed unit is moved to the first free starting
								// square.
								SetEmptyMas(m_pCursorPerson);
							}
						} else {
							CommonFunctions.SetHintMessage("出撃人数は" + m_dwMaxSelectedPersonNum + "人までです");
						}
					} else {
						CommonFunctions.SetHintMessage(m_peopleBox.GetSelectedItem().CommandStr + "は外せません");
					}
				} else if (InputKey.IsButton1Down) {
					// Button 1 hands focus back to the kind box.
					m_tKindbox.IsActive = 1;
					m_peopleBox.IsActive = 0;
				} else if (InputKey.IsButton3Down) {
					// Button 3 opens the status view for the cursor unit.
					m_isPersonStatus = true;
					NGUI2D.UpdateDrawOff();
				}
			}
		}

		// デフォルト配置されていない場所へ
		protected void SetEmptyMas(PersonScript p2) {
			// Takes the first square in the stage's default list that no other deployed unit
			// holds; units with IsChild set don't count as holders. If every square is taken, the
			// unit stays put and the list is logged.
			bool isOk = false;
			foreach (Mas mas in m_placeList) {
				if (m_vtPeople.Any(p => p2 != p && p.MasData == mas
					&& p.PersonData.StageSelectedAll && !p.PersonData.IsChild)) {
					continue;
				} else {
					isOk = true;
					// 空いている場所に移動
					p2.SetMasDirectly(mas, true, false);
					break;
				}
			}
			if (!isOk) {
				m_placeList.ForEach(m => Debug.Log(m));
			}
		}

		protected void DoubleMove() {
			m_peopleBox.Move();
			// The first press picks the parent and its candidate partners. The second press picks
			// the partner, and the action then depends on how many partners each side already has.
			if (m_pSelectedParentPerson == null) {
				if (InputKey.IsButton0Down) {
					m_pSelectedParentPerson = GameStartScript.GD.GetPersonData(m_peopleBox.GetSelectedItem().CommandStr);
					// On stage "20" one named unit is refused on either side, and that selection
					// is dropped.
					if (m_sStageNum == "20" && m_pSelectedParentPerson.ShortName == "紫") {
						// 20章だけ例外（こいつだけ、双方が固定共鳴可能 障害1の縛るが•••）
						GameStartScript.SetHintMessage("この章では紫は固定共鳴/三位一体は出来ません");
						m_pSelectedParentPerson = null;
						return;
					}
					// Candidates are computed once per parent from the names of every unit on this
					// screen.
					m_vtTargetPeopleForDouble = DoubleFixedList.GetDoubleList(m_pSelectedParentPerson.ShortName, m_vtPeople.Select(p => p.ShortName).ToList());
				}
			} else {
				if (InputKey.IsButton0Down) {
					m_pSelectedChildPerson = GameStartScript.GD.GetPersonData(m_peopleBox.GetSelectedItem().CommandStr);
					if (m_sStageNum == "20" && m_pSelectedChildPerson.ShortName == "紫") {
						// 20章だけ例外（こいつだけ、双方が固定共鳴可能 障害1の縛るが•••）
						GameStartScript.SetHintMessage("この章では紫は固定共鳴/三位一体は出来ません");
						m_pSelectedChildPerson = null;
						return;
					}
					// Picking the parent again dissolves its pairing; if it has none, only the
					// selections are cleared.
					if (m_pSelectedParentPerson == m_pSelectedChildPerson) {
						// 共鳴外す処理
						if (m_pSelectedParentPerson.PersonData.DoublePeople.Count > 0) {
							// Former partners are read before the pairing is removed.
							List<PersonScript> list = m_pSelectedChildPerson.PersonData.DoublePeopleList;
							// 親の固定共鳴・三位一体を外して
							m_pSelectedParentPerson.SetDoubleOff();
							// If the first former partner still has partners of its own, that
							// pairing is dissolved too.
							if (list[0].PersonData.DoublePeople.Count > 0) {
								// 片方が三位一体ならそっちを解除
								list[0].SetDoubleOff();
							}
							// Non-fixed former partners stop deploying. Fixed ones stay and take
							// the square of the last deployed non-fixed unit, which is dropped, or
							// a free square if there is none.
							list.ForEach(p => {
								if (!m_koteiCharaList.Contains(p.ShortName)) {
									p.PersonData.StageSelectedAll = false;
								} else {
									// 入れ替える出撃者を探す
									PersonScript p1 = m_vtPeople.Where(p2 => !m_koteiCharaList.Contains(p2.ShortName) && p2.PersonData.StageSelectedAll == true).LastOrDefault();
									if (p1 != null) {
										p1.PersonData.StageSelectedAll = false;
										p.SetMasDirectly(p1.MasData);
									} else {
										SetEmptyMas(p);
									}
								}
							});
							// The list is refreshed before the cap is reapplied, since dissolving
							// can leave too many deployed.
							SetPeopleListForDouble();
							SetShutsugetMaxOver();
						}
						m_pSelectedParentPerson = null;
						m_pSelectedChildPerson = null;
					} else if (m_pSelectedParentPerson.PersonData.DoublePeople.Count == 0 && m_pSelectedChildPerson.PersonData.DoublePeople.Count == 0) {
						// 資格的に共鳴可能か
						if (m_vtTargetPeopleForDouble.Contains(m_pSelectedChildPerson.ShortName)) {
							// A fixed unit can join only a deploying parent; the partner's sortie
							// flag then copies the parent's.
							if (m_pSelectedParentPerson.PersonData.StageSelectedAll || !m_koteiCharaList.Contains(m_pSelectedChildPerson.ShortName)) {
								//設定先が非出撃で固定共鳴があったら設定出来ない
								m_pSelectedChildPerson.PersonData.StageSelectedAll = m_pSelectedParentPerson.PersonData.StageSelectedAll;
								m_pSelectedParentPerson.SetDoubleOn(m_pSelectedChildPerson);
								m_pSelectedChildPerson = null;
								m_pSelectedParentPerson = null;
								SetPeopleListForDouble();
							} else {
								GameStartScript.SetHintMessage(m_pSelectedChildPerson.ShortName + "は出撃しない者との固定共鳴は出来ません");
							}
						} else {
							GameStartScript.SetHintMessage(m_pSelectedChildPerson.ShortName + "は" + m_pSelectedParentPerson.ShortName + "と固定共鳴出来ません");
							// A rejected partner is cleared, but the parent stays chosen for
							// another try.
							m_pSelectedChildPerson = null;
						}
					} else if ((m_pSelectedParentPerson.PersonData.DoublePeople.Count == 1 && m_pSelectedChildPerson.PersonData.DoublePeople.Count == 0)
						|| (m_pSelectedChildPerson.PersonData.DoublePeople.Count == 1 && m_pSelectedParentPerson.PersonData.DoublePeople.Count == 0)) {
						// 資格的に三位一体可能か
						bool isTripleOk = false;
						// Triple: exactly one side already has one partner, and the check passes
						// that double's two names first, then the single unit.
						if (m_pSelectedParentPerson.PersonData.DoublePeople.Count == 1) {
							isTripleOk = DoubleFixedList.IsTripleOK(m_pSelectedParentPerson.ShortName,
							m_pSelectedParentPerson.PersonData.DoublePeople[0], m_pSelectedChildPerson.ShortName);
						} else {
							isTripleOk = DoubleFixedList.IsTripleOK(m_pSelectedChildPerson.ShortName,
							m_pSelectedChildPerson.PersonData.DoublePeople[0], m_pSelectedParentPerson.ShortName);
						}
						// Whichever side already holds the double calls SetTripleOn, and the other
						// unit's sortie flag is set from the parent's.
						if (isTripleOk) {
							//  固定系なら一つの方が出撃でないと三位一体は出来ない
							if (m_pSelectedParentPerson.PersonData.DoublePeople.Count == 1) {
								// Parent owns the double: the joining unit must not be fixed.
								if (!m_koteiCharaList.Contains(m_pSelectedChildPerson.ShortName)) {
									//設定先の共鳴が固定共鳴ではなかったら
									m_pSelectedChildPerson.PersonData.StageSelectedAll = m_pSelectedParentPerson.PersonData.StageSelectedAll;
									m_pSelectedParentPerson.SetTripleOn(m_pSelectedChildPerson);
								} else {
									GameStartScript.SetHintMessage(m_pSelectedParentPerson.ShortName + "を出撃状態にしてから固定三位一体を設定して下さい。");
									m_pSelectedChildPerson = null;
									return;
								}
							} else {
								// 設定者が出撃でないと設定出来ない
								if (m_pSelectedParentPerson.PersonData.StageSelectedAll ||
									!(m_koteiCharaList.Contains(m_pSelectedChildPerson.PersonData.DoublePeople[0])
									  || m_koteiCharaList.Contains(m_pSelectedChildPerson.PersonData.ShortName))) {
									// Partner owns the double: allowed if the parent deploys or
									// neither member of the double is fixed.
									m_pSelectedChildPerson.PersonData.StageSelectedAll = m_pSelectedParentPerson.PersonData.StageSelectedAll;
									m_pSelectedChildPerson.SetTripleOn(m_pSelectedParentPerson);
								} else {
									GameStartScript.SetHintMessage(m_pSelectedParentPerson.ShortName + "を出撃状態にしてから固定三位一体を設定して下さい。");
									m_pSelectedChildPerson = null;
									return;
								}
							}
							// On success both selections are cleared and the list is refreshed.
							m_pSelectedChildPerson = null;
							m_pSelectedParentPerson = null;
							SetPeopleListForDouble();
						} else {
							GameStartScript.SetHintMessage(m_pSelectedChildPerson.ShortName + "は" + m_pSelectedParentPerson.ShortName + "と固定三位一体出来ません");
							m_pSelectedChildPerson = null;
						}
					} else if (m_pSelectedParentPerson.PersonData.DoublePeople.Count == 2) {
						// Both selections are kept here, and when both sides already have exactly
						// one partner no branch runs, so the partner stays selected.
						GameStartScript.SetHintMessage(m_pSelectedParentPerson.ShortName + "は既に三位一体状態か共鳴同士を三位一体にしようとしています");
					}
				}
			}
			// This runs after the press handling in the same call: button 1 first drops a chosen
			// parent, and a second press returns to the kind box.
			if (InputKey.IsButton1Down) {
				if (m_pSelectedParentPerson != null) {
					m_pSelectedParentPerson = null;
				} else {
					m_tKindbox.IsActive = 1;
					m_peopleBox.IsActive = 0;
				}
			}
		}

		public override void Move() {
			// 種類選択
			if (m_tKindbox.IsActive == 1) {
				m_tKindbox.Move();
				if (InputKey.IsButton0Down) {
					// IsActive 2 keeps the kind box's choice while the people box takes input.
					m_tKindbox.IsActive = 2;
					m_peopleBox.IsActive = 1;
				} else if (InputKey.IsButton1Down) {
					// Leaving needs at least one deployed unit; it then marks the end and starts a
					// fade out.
					if (SelectedCount == 0) {
						CommonFunctions.SetHintMessage("誰も選択されてません");
					} else {
						m_isEnd = true;
						GameStartScript.FadeInOutState = FadeInOut.E_FADE_OUT;
					}
				}
			} else if (m_tKindbox.GetSelectedItem().CommandStr == "出撃選択") {
				// The mode is chosen by matching the selected item against the first item's text.
				NormalMove();
			} else {
				DoubleMove();
			}
		}

		protected int SelectedCount {
			get {
				// Counted over m_vtPeople, the same set that SetShutsugetMaxOver trims.
				return m_vtPeople.Count(p => p.PersonData.StageSelectedAll == true);
			}
		}
		public override void Draw() {
			if (m_isPersonStatus) {
				GameStartScript.GStageScript.PersonStatusDraw(m_pCursorPerson);
			} else {
				m_tKindbox.Draw(true);
				NGUI2D.DrawUILabel("junbi_title", new Rect(Screen.width / 2 - 150, 15, 200, 50), "出撃準備", 30, Color.yellow);
				// Passing the chosen parent lets the list mark it and the units that can pair with
				// it.
				m_peopleBox.Draw(m_pSelectedParentPerson);
				Rect r = new Rect(50, 15, 150, 30);
				NGUI2D.DrawBrightFlatOutline("junbi_selectedNum", r, new Color(0.30f, 0.30f, 0.75f), true);
				// Counter shows deployed units over the cap.
				NGUI2D.DrawUILabel("junbi_selectedNum2", r, "選択:" + SelectedCount + "/" + m_dwMaxSelectedPersonNum);
				if (m_pCursorPerson != null) {
					GameStartScript.GStageScript.DrawPersonStatusOnMap(m_pCursorPerson, new Rect(Screen.width - 270, 15, 220, 90));
				}
			}
		}
	}
}
