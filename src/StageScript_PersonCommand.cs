/*
 * Builds the command menu for the selected unit, highlights target squares for the chosen command,
 * and runs the status screen. PersonCommandMove caches its CommandBox in m_personCommand and only
 * recomputes red-lit squares when the menu selection changes. PersonStatusCheck pushes the current
 * state onto ExNormalState before entering the status state, and PersonStatusMove pops it on exit,
 * so the two must stay paired. The status screen is driven by m_dwStatusCursor (0, 1, 2 or 3),
 * m_rectStatusCursor and m_dwStatusCursorRectList, which DrawPersonStatusLeft fills through
 * AddRect and reads back to choose between the stat view and the item view.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using AssemblyCSharp;

public partial class StageScript : MonoBehaviour 
{
	private void PersonCommandMove()
	{
		// The menu is built only while m_personCommand is null; on later calls the cached box is
		// reused, so its entries reflect conditions at the moment it was first built.
		if( this.m_personCommand == null )
		{
			List<CommandItem> list = new List<CommandItem>();
			// When IsKemonoReAction is true none of these entries are added, and the menu holds
			// only 待机 (wait).
			if( !m_pSelectedPerson.IsKemonoReAction )
			{
				if( IsTalkPerson() )
				{
					list.Add( new CommandItem("話す",E_NormalState.E_TALKCHOICE) );
				}
				if( IsSaidou() )
				{
					list.Add( new CommandItem("再動",E_NormalState.E_SAIDOUCOICE) );
				}
				if( IsChiryouAble() )
				{
					list.Add( new CommandItem("札",E_NormalState.E_CHIRYOUCHOICE) );
				}
				// Names in FuuinList block the matching commands: "攻撃" blocks attack, "持ち物" blocks
				// both the 輸送隊 entry and the item entry, "共鳴" blocks both pairing entries, "交代"
				// blocks swap and drop.
				if( IsAttackable() && !m_pSelectedPerson.PersonData.FuuinList.Contains("攻撃"))
				{
					list.Add( new CommandItem("攻撃",E_NormalState.E_ATTACKCHOICE) );
				}
				if( IsYusouTai() && !m_pSelectedPerson.IsDoneYusoutai && !m_pSelectedPerson.PersonData.FuuinList.Contains("持ち物"))
				{
					list.Add( new CommandItem(Global.YusoutaiName,E_NormalState.E_YUSOUTAI) );
				}

				if( m_pSelectedPerson.PersonData.ItemList.Count > 0  && !m_pSelectedPerson.PersonData.FuuinList.Contains("持ち物"))
				{
					list.Add( new CommandItem("持ち物",E_NormalState.E_MOCHIMONO) );
				}
				// Item exchange is offered when the unit is paired or an ally is adjacent, but not
				// after IsDoneItemKoukan is set.
				if (IsDouble(true) || IsMikataTonari(false))
                {
                    if (!m_pSelectedPerson.IsDoneItemKoukan)
                    {
                        list.Add(new CommandItem("物交換", E_NormalState.E_ITEMCHANGEPERONCHOICE));
                    }
				}
				if( IsDoubleOK() && !m_pSelectedPerson.PersonData.FuuinList.Contains("共鳴"))
				{
					list.Add( new CommandItem("共鳴",E_NormalState.E_DOUBLECHOICE) );
				}
				if( IsTripleOK() && !m_pSelectedPerson.PersonData.FuuinList.Contains("共鳴"))
				{
					list.Add( new CommandItem("三位一体",E_NormalState.E_TRIPLECHOICE) );
				}
				if( IsDoubleChange() && !m_pSelectedPerson.IsDoneHitoKoukan)
				{
					list.Add( new CommandItem("人交換",E_NormalState.E_PERSONEXCHANGECHOICE) );
				}
				if( IsDouble(true) || IsTriple(true))
				{
					if( !m_pSelectedPerson.PersonData.FuuinList.Contains("交代") && !m_pSelectedPerson.PersonData.IsShippuReAction )
					{
                        // && binds tighter than ||, so the second partner is tested only when
                        // DoublePeople.Count is exactly 2; swap is offered if either partner can
                        // stand on the current square.
                        if (m_pSelectedPerson.PersonData.DoublePeopleList[0].IsMovableMas(MapData.GetMasData(m_pSelectedPerson.MasData), true) ||
                            m_pSelectedPerson.PersonData.DoublePeople.Count == 2 && m_pSelectedPerson.PersonData.DoublePeopleList[1].IsMovableMas(MapData.GetMasData(m_pSelectedPerson.MasData), true))
                        {
                            list.Add( new CommandItem("交代",E_NormalState.E_KOUTAI) );
                        }
						if( IsDouble(false) || IsTriple(false))
						{
							if(IsAnyPlaceForOrosu())
							{
								list.Add( new CommandItem("降ろす",E_NormalState.E_OROSUCHOICE) );
							}
						}
					}
				}
				if( IsSkillUsable() )
				{
					list.Add( new CommandItem("スキル",E_NormalState.E_SKILLCHOICE) );
				}
			}
			// Wait is added unconditionally and last, so the menu is never empty.
			list.Add(new CommandItem("待機",E_NormalState.E_TAIKI));
			this.m_personCommand = new CommandBox(list);
		}
        // The previous state is kept so the lights and cursor limits below are rebuilt only when
        // Move changes the selection, not on every frame.
        E_NormalState eNormalState = m_eNormalState;
		m_eNormalState = (E_NormalState)this.m_personCommand.Move((int)m_eNormalState);
        if (eNormalState != m_eNormalState)
        {
            switch (m_eNormalState)
            {
                case E_NormalState.E_ATTACKCHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        // Targets are enemies within MinShatei..MaxShatei, excluding the selected
                        // unit and anyone whose IsSenpukuCanSeeFromAttackChoice is not 1.
                        List<Mas> list2 = GetAllTekiPerson(this.m_pSelectedPerson.MinShatei, this.m_pSelectedPerson.MaxShatei, true).Where((PersonScript p) => p != this.m_pSelectedPerson && p.IsSenpukuCanSeeFromAttackChoice() == 1).Select((PersonScript p) => p.MasData).ToList<Mas>();
                        this.SetLightAndLimitedMas(list2);
                        // With nothing equipped, EquipDefault is called as soon as attack is
                        // highlighted.
                        if (this.m_pSelectedPerson.PersonData.EquipItem == null)
                        {
                            this.m_pSelectedPerson.EquipDefault();
                        }
                        break;
                    }
                case E_NormalState.E_CHIRYOUCHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        // Candidates are living non-child persons with IsMikata2 == 1 whose
                        // distance lies inside MinChiryouShatei..MaxChiryouShatei, both ends
                        // inclusive.
                        List<PersonScript> first = (from p in GameStartScript.GD.AllPeopleLive(false)
                                                    where !p.PersonData.IsChild && p.PersonData.IsMikata2 == 1
                                                    let kyori = CommonFunctions.GetKyori(p, this.m_pSelectedPerson)
                                                    where kyori >= this.m_pSelectedPerson.MinChiryouShatei && kyori <= this.m_pSelectedPerson.MaxChiryouShatei
                                                    select p).ToList<PersonScript>();
                        // A candidate is lit only if at least one item in ItemChiryouList reports
                        // Usable for it.
                        List<Mas> list3 = (from p in first
                                           where this.m_pSelectedPerson.PersonData.ItemChiryouList.Any((Item it) => it.Usable(this.m_pSelectedPerson, p))
                                           select p).Select((PersonScript p) => p.MasData).ToList<Mas>();
                        this.SetLightAndLimitedMas(list3);
                        break;
                    }
                case E_NormalState.E_DOUBLECHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        List<PersonScript> first2 = this.GetAllMikataPerson(1, 1, false, false).ToList<PersonScript>();
                        List<Mas> list4;
                        // On stage "20" the unit with ShortName "紫" is excluded as a pairing
                        // target; otherwise the filters are the same: no existing partner, not a
                        // child, and IsJoutaiHenka_Strong false.
                        if (m_stageData.m_dwStage == "20")
                        {
                            list4 = (from p in first2
                                     where p.PersonData.DoublePeople.Count == 0 && !p.PersonData.IsChild && p.ShortName != "紫"
                                     && !p.PersonData.IsJoutaiHenka_Strong()
                                     select p).Select((PersonScript p) => p.MasData).ToList<Mas>();
                        }
                        else
                        {
                            list4 = (from p in first2
                                     where p.PersonData.DoublePeople.Count == 0 && !p.PersonData.IsChild && !p.PersonData.IsJoutaiHenka_Strong()
                                     select p).Select((PersonScript p) => p.MasData).ToList<Mas>();
                        }
                        this.SetLightAndLimitedMas(list4);
                        break;
                    }
                case E_NormalState.E_TALKCHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        // A talk target must be visible or an ally, and the stage talk table must
                        // return something other than -1 for the pair of short names.
                        List<PersonScript> first3 = (from p in this.GetAllPerson(1, 1, false)
                                                     where p.IsCanSee() || p.PersonData.IsMikata2 == 1
                                                     select p).ToList<PersonScript>();
                        first3 = (from p in first3
                                  where m_stageData.m_tTalkFlg.CanTalk(this.m_pSelectedPerson.ShortName, p.ShortName) != -1
                                  select p).ToList<PersonScript>();
                        List<Mas> list5 = first3.Select((PersonScript p) => p.MasData).ToList<Mas>();
                        this.SetLightAndLimitedMas(list5);
                        break;
                    }
                case E_NormalState.E_SAIDOUCOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        // Only allies whose action has already ended can be re-activated, so the
                        // rest are filtered out.
                        List<PersonScript> first4 = (from p in this.GetAllMikataPerson(1, 1, false, false)
                                                     where p.PersonData.IsActionEnd
                                                     select p).ToList<PersonScript>();
                        List<Mas> list6 = first4.Select((PersonScript p) => p.MasData).ToList<Mas>();
                        this.SetLightAndLimitedMas(list6);
                        break;
                    }
                case E_NormalState.E_ITEMCHANGEPERONCHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        // The range starts at 0 rather than 1, which is why the selected unit is
                        // removed explicitly.
                        List<Mas> list7 = (from p in this.GetAllMikataPerson(0, 1, false, false)
                                           where p != this.m_pSelectedPerson
                                           select p).Select((PersonScript p) => p.MasData).ToList<Mas>();
                        this.SetLightAndLimitedMas(list7);
                        break;
                    }
                case E_NormalState.E_PERSONEXCHANGECHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        // Exchange targets must not be a triple, not a child, have fewer than two
                        // partners, and have GetFixedDouble == 0.
                        List<Mas> list8 = (from p in this.GetAllMikataPerson(1, 1, false, false)
                                           where p.PersonData.IsTriple == false && p.PersonData.IsChild == false && p.PersonData.DoublePeople.Count < 2 && p.PersonData.GetFixedDouble == 0
                                           select p).Select((PersonScript p) => p.MasData).ToList<Mas>();
                        this.SetLightAndLimitedMas(list8);
                        break;
                    }
                case E_NormalState.E_OROSUCHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        List<Mas> list9 = new List<Mas>();
                        // The 3x3 block around the unit is scanned; the GetKyori == 1 test drops
                        // the centre square and any square not at distance 1.
                        for (int i = -1; i <= 1; i++)
                        {
                            for (int j = -1; j <= 1; j++)
                            {
                                Mas mas = new Mas(this.m_pSelectedPerson.MasData.m_x + i, this.m_pSelectedPerson.MasData.m_y + j);
                                // A square qualifies only when every partner can stand on it and
                                // GetParentPersonData finds nobody there.
                                if (CommonFunctions.GetKyori(this.m_pSelectedPerson.MasData, mas) == 1 && this.m_pSelectedPerson.PersonData.DoublePeopleList.All((PersonScript p) => p.IsMovableMas(mas, true)) && GameStartScript.GD.GetParentPersonData(mas, false, false, true) == null)
                                {
                                    list9.Add(mas);
                                }
                            }
                        }
                        this.SetLightAndLimitedMas(list9);
                        break;
                    }
                case E_NormalState.E_TRIPLECHOICE:
                    {
                        DrawMassLight.ClearAllLights();
                        // The selected group's names are combined with each candidate's names, and
                        // IsTripleName decides whether that combination may form a triple.
                        List<string> sNameList = new List<string>();
                        sNameList.AddRange(this.m_pSelectedPerson.GetNameList());
                        List<PersonScript> first5 = this.GetAllMikataPerson(1, 1, false, false).ToList<PersonScript>();
                        if (m_stageData.m_dwStage == "20")
                        {
                            first5 = (from p in first5
                                      where p.ShortName != "紫"
                                      select p).ToList<PersonScript>();
                        }
                        List<Mas> list10 = (from p in first5
                                            let tempNameList = sNameList.Concat(p.GetNameList()).ToList<string>()
                                            where IsTripleName(tempNameList)
                                            select p.MasData).ToList<Mas>();
                        this.SetLightAndLimitedMas(list10);
                        break;
                    }
                default:
                    break;
                }
        }
	}

    /// <summary>
    /// Each square gets a red light at 0.45, and the same list becomes the only squares the cursor
    /// may move to.
    /// </summary>
    private void SetLightAndLimitedMas(List<Mas> masList)
    {
        masList.ForEach(delegate (Mas m)
        {
            DrawMassLight.DrawRedLightProjector(m.m_x, m.m_y, false, 0.45f);
        });
        CursorScript.SetLimitedMasList(masList, true);
    }

	private void PersonStatusCheck()
	{
		// Button 3 over a non-gate person saves the current state on ExNormalState before
		// switching, so PersonStatusMove can restore it.
		if( this.m_pCursorPerson != null && InputKey.IsButton3Down && !(this.m_pCursorPerson is GatePersonScript))
		{
			ExNormalState.Add(m_eNormalState);
			m_eNormalState = E_NormalState.E_PERSONSTATUS;
		}
	}

	public void PersonStatusMove( PersonScript pPerson, bool isCancel = false )
	{
		// m_dwStatusCursorRectList is cleared on exit and refilled while drawing, so a remembered
		// rect that is no longer present is reset to the first entry.
		if( !m_dwStatusCursorRectList.ContainsKey(m_rectStatusCursor) && m_dwStatusCursorRectList.Count > 0)
		{
			m_rectStatusCursor = m_dwStatusCursorRectList.First().Key;
		}
		// Cancel from modes 2 or 3 only falls back to mode 1; from mode 0 or 1 it pops
		// ExNormalState, hides the UI, resets the cursor rect to the "名前" entry, and clears the
		// list, so that entry must exist at this point.
		if( InputKey.IsButton1Down || isCancel )
		{
			if( m_dwStatusCursor == 2 || m_dwStatusCursor == 3 )
			{
				m_dwStatusCursor = 1;
			}
			else
			{
				m_eNormalState = ExNormalState[ExNormalState.Count-1];
				ExNormalState.RemoveAt(ExNormalState.Count-1);
				NGUI2D.UpdateDrawOff();
				m_rectStatusCursor = m_dwStatusCursorRectList.First((KeyValuePair<Rect, string> s) => s.Value == "名前").Key;
				m_dwStatusCursorRectList.Clear();
			}
		}
		else if( InputKey.IsButton0Down )
		{
			// Confirm steps 0 to 1, then 1 to 3 when the cursor is on "名前" or 1 to 2 on any other
			// entry, and 2 back to 1.
			if( m_dwStatusCursor == 0 )
			{
				m_dwStatusCursor = 1;
			}
			else if( m_dwStatusCursor == 1 )
			{
				if( m_dwStatusCursorRectList[m_rectStatusCursor] == "名前" )
				{
					NGUI2D.UpdateDrawOff();
					m_dwStatusCursor = 3;
				}
				else
				{
					m_dwStatusCursor = 2;
				}
			}
			else if( m_dwStatusCursor == 2 )
			{
				m_dwStatusCursor = 1;
			}
		}
		else if( InputKey.IsButton2Down )
		{
			// Buttons 2 and 3 call SabunMove with -1 and +1 only in mode 3 and do nothing in the
			// other modes.
			if( m_dwStatusCursor == 3)
			{
				pPerson.SabunMove(-1);
			}
		}
		else if( InputKey.IsButton3Down )
		{
			if( m_dwStatusCursor == 3 )
			{
				pPerson.SabunMove(1);
			}
		}
		else if( InputKey.IsButtonSpaceDown )
		{
			// Space toggles between mode 3 and mode 1; from modes 0 or 2 it also jumps straight to
			// 3.
			if(m_dwStatusCursor == 3)
			{
				m_dwStatusCursor = 1;
			}
			else
			{
				NGUI2D.UpdateDrawOff();
				m_dwStatusCursor = 3;
			}
		}
		// The cursor rect moves only in mode 1, so modes 2 and 3 keep the highlighted entry fixed.
		if( m_dwStatusCursor == 1 )
		{
			StatusCursorMove();
		}
	}

	public static void StatusCursorMove()
	{
		// An all-zero rect serves as "unset" and is replaced by the first registered rect once one
		// exists.
		if(m_rectStatusCursor == Rect.MinMaxRect(0f,0f,0f,0f))
		{
			if(m_dwStatusCursorRectList.Count > 0)
			{
				m_rectStatusCursor = m_dwStatusCursorRectList.First().Key;
			}
		}
		else if(InputKey.IsDownDown || InputKey.IsUpDown)
		{
			// The keys are listed in dictionary enumeration order, and NumUp moves the index by +1
			// for down or -1 for up within 0..Count-1.
			List<Rect> list = m_dwStatusCursorRectList.Select((KeyValuePair<Rect, string> r) => r.Key).ToList<Rect>();
			int index = list.IndexOf(m_rectStatusCursor);
			CommonFunctions.NumUp(ref index, InputKey.IsDownDown ? 1 : -1, 0, list.Count - 1, true);
			m_rectStatusCursor = list[index];
		}
	}

	public static void DrawDoubleHosei(Rect rect4, int dwHosei)
	{
		// A bonus is drawn only when it is positive and the cursor mode is 0 or 1. Using
		// rect4.yMin in the label id gives each stat row its own label.
		if(dwHosei > 0 && m_dwStatusCursor <= 1)
		{
			GameObject gameObject = NGUI2D.DrawUILabel("doublehosei" + rect4.yMin, rect4, "+" + dwHosei, true);
			NGUI2D.SetObjColor("doublehosei" + rect4.yMin, Color.yellow);
		}
	}

	public void DrawPersonStatusLeft( ref Rect rect3, PersonScript p, bool isCenter, bool isDoubleDisp )
	{
		bool flag = false;
		// flag selects item view: in mode 2, it is true when the part of the selected entry before
		// ':' has a non-empty "表示名" in the item data.
		if(m_dwStatusCursor == 2)
		{
			string name = m_dwStatusCursorRectList[m_rectStatusCursor].Split(':')[0];
			if(!string.IsNullOrEmpty(GameStartScript.GD.ItemData.GetData(name, "表示名")))
			{
				flag = true;
			}
		}
		GameObject gameObject = NGUI2D.DrawUITexture("statusLeftInyou", new Rect(rect3.xMin, rect3.yMax - 73f, 73f , 73f), "ステータス陰陽玉", false, false, 0.5f, -5);
		gameObject.transform.Rotate(Vector3.forward / 4f);
		// Layout example: for rect3 at x=100 and width=300, the label column becomes x=112.5 and
		// width=250, with rows 31.5 high. rect4 is then a 25-wide column at x=362.5 that holds the
		// bonus.
		rect3.x += 12.5f;
		rect3.width -= 50f;
		rect3.y += 12.5f;
		rect3.height = 31.5f;
		Rect rect4 = new Rect(rect3);
		rect4.x += rect3.width;
		rect4.width = 25f;
		if(!flag)
		{
			// AddRect registers each row as a status-cursor target. rect3 and rect4 both advance
			// 31.5 after every stat, so the bonuses stay aligned with their rows.
			AddRect(rect3, " 力");
			DrawKoumoku(rect3, " 力", p.PersonData.Chikara3.ToString(), isCenter);
			if(isDoubleDisp)
			{
				StageScript.DrawDoubleHosei(rect4, p.PersonData.DoubleChikara);
			}
			rect4.y += 31.5f;
			rect3.y += 31.5f;
			AddRect(rect3, "魔力");
			DrawKoumoku(rect3, "魔力", p.PersonData.Maryoku3.ToString(), isCenter);
			if(isDoubleDisp)
			{
				StageScript.DrawDoubleHosei(rect4, p.PersonData.DoubleMaryoku);
			}
			rect4.y += 31.5f;
			rect3.y += 31.5f;
			AddRect(rect3, " 技");
			DrawKoumoku(rect3, " 技", p.PersonData.Waza3.ToString(), isCenter);
			if(isDoubleDisp)
			{
				StageScript.DrawDoubleHosei(rect4, p.PersonData.DoubleWaza);
			}
			rect4.y += 31.5f;
			rect3.y += 31.5f;
			AddRect(rect3, "速さ");
			DrawKoumoku(rect3, "速さ", p.PersonData.Hayasa3.ToString(), isCenter);
			if(isDoubleDisp)
			{
				StageScript.DrawDoubleHosei(rect4, p.PersonData.DoubleHayasa);
			}
			rect4.y += 31.5f;
			rect3.y += 31.5f;
			AddRect(rect3, "幸運");
			DrawKoumoku(rect3, "幸運", p.PersonData.Kouun3.ToString(), isCenter);
			if(isDoubleDisp)
			{
				StageScript.DrawDoubleHosei(rect4, p.PersonData.DoubleKouun);
			}
			rect4.y += 31.5f;
			rect3.y += 31.5f;
			AddRect(rect3, "守備");
			DrawKoumoku(rect3, "守備", p.PersonData.Shubi3.ToString(), isCenter);
			if(isDoubleDisp)
			{
				StageScript.DrawDoubleHosei(rect4, p.PersonData.DoubleShubi);
			}
			rect4.y += 31.5f;
			rect3.y += 31.5f;
			AddRect(rect3, "魔防");
			DrawKoumoku(rect3, "魔防", p.PersonData.Mabou3.ToString(), isCenter);
			if(isDoubleDisp)
			{
				StageScript.DrawDoubleHosei(rect4, p.PersonData.DoubleMabou);
			}
			rect3.y += 12.5f;
			Rect lineRect7 = CommonFunctions.GetLineRect(rect3);
			lineRect7.xMin -= 7f;
			lineRect7.xMax += 35f;
			lineRect7.yMin -= 6f;
			lineRect7.yMax += 2f;
			NGUI2D.DrawUITexture("statusleft_yoko", lineRect7, "横線", false, 0.8f);
			rect3.y += 31.5f;
			Dictionary<string, string> usableBukiLevel = p.GetUsableBukiLevel();
			foreach(string current in usableBukiLevel.Keys)
			{
				string key = current;
				// One-character weapon keys get a leading space so they line up with two-character
				// labels.
				if(key.Length == 1)
				{
					key = " " + key;
				}
				AddRect(rect3, current);
				DrawKoumoku(rect3, key, usableBukiLevel[current], string.Empty, false, false);
				Rect rect5 = new Rect(rect3);
				rect5.y += rect3.height - 10;
				rect5.height = 15;
				NGUI2D.DrawUITexture("bukibarbase" + current, rect5, "bukigage", true);
				// The bar is scaled by experience over the amount needed to level; for example 30
				// of 100 draws the value bar at 0.3 of the base width.
				rect5.width *= (float)p.PersonData.GetBukiEx(current) / (float)p.PersonData.NeededBukiLevelUpByKey(current);
				NGUI2D.DrawUITexture("bukibarvalue" + current, rect5, "bukigagevalue", true);
				// With more than two weapon types the rows are packed 25 apart instead of 37.5 so
				// they fit.
				if(usableBukiLevel.Count > 2)
				{
					rect3.y += 25;
				}
				else
				{
					rect3.y += 37.5f;
				}
			}
			// Returning here skips the item view, so rect3 is advanced only by the stat and weapon
			// rows.
			return;
		}
		// The item rows are drawn 20 wider, and the width is restored before the separator so the
		// line matches the stat view.
		rect3.width += 20;
		// Here the item is matched against the whole selected entry string, whereas the flag check
		// above used only the part before ':'.
		Item item = p.PersonData.ItemList.First((Item it) => it.ID_Name == m_dwStatusCursorRectList[m_rectStatusCursor]);
		DrawKoumoku(rect3, " " + item.ItemKindStr, item.BukiLevel, isCenter);
		rect3.y += 31.5f;
		DrawKoumoku(rect3, "撃破数", item.GekihaNum.ToString(), isCenter);
		rect3.y += 31.5f;
		DrawKoumoku(rect3, "威力", item.m_dwIryokuStr, isCenter);
		rect3.y += 31.5f;
		DrawKoumoku(rect3, "命中 ", item.MeichuuStr, isCenter);
		rect3.y += 31.5f;
		DrawKoumoku(rect3, "射程 ", item.KyoriStr(p), isCenter);
		rect3.y += 31.5f;
		DrawKoumoku(rect3, "重さ", item.OmosaStr.ToString(), isCenter);
		rect3.y += 12.5f;
		rect3.width -= 20;
		Rect lineRect8 = CommonFunctions.GetLineRect(rect3);
		lineRect8.xMin -= 7f;
		lineRect8.xMax += 35f;
		lineRect8.yMin -= 6f;
		lineRect8.yMax += 2f;
		NGUI2D.DrawUITexture("statusleft_yoko", lineRect8, "横線", false, 0.8f);
		// The two final advances move the caller's ref rect past the item block.
		rect3.y += 31.5f;
		rect3.y += 31.5f;
	}
}
