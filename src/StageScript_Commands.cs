/*
 * Decides which commands the selected unit's menu may offer (talk, transport, combine and swap
 * partners, attack, heal). Also runs the per-frame Move and Draw steps for the field menu, turn
 * start and end, options and save/load, and draws the status panel beside a unit on the map. Most
 * checks read m_pSelectedPerson, so they expect a unit to be selected. Each Move step creates its
 * helper object on first call and steps it every frame; once the helper reports IsEnd, it is set
 * to null and m_eNormalState picks the next step. The matching Draw step draws only while that
 * helper exists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AssemblyCSharp;
using System.Linq;

/// ステージ共通スクリプト
public partial class StageScript : MonoBehaviour
{
	/// 話せる味方キャラがいるか
	private bool IsTalkPerson()
	{
		// Candidates are non-child units from GetAllPerson(1,1,false) that are either visible or
		// have IsMikata2 == 1, so hidden units of the other side are never offered as talk
		// partners.
		var listNPC = GetAllPerson(1,1,false).Where(p=>!p.PersonData.IsChild && (p.IsCanSee() || p.PersonData.IsMikata2 == 1)).ToList();
		// CanTalk yields -1 when the pair has no talk entry, so any other value for any candidate
		// enables the talk command.
		return listNPC.Any(p=>m_stageData.m_tTalkFlg.CanTalk(m_pSelectedPerson.ShortName,p.ShortName) != -1);
	} 

	/// 輸送隊を使うことが可能かどうか
	private bool IsYusouTai()
	{
		// Either skill name enables transport, whether the selected unit holds it or any unit
		// returned by GetAllMikataPerson(0,1,false,false) does.
		var vsYusouSkills = new List<string>{"スキマ倉庫","大ちゃんポケット"};
		return m_pSelectedPerson.HasSkill(vsYusouSkills,true) || GetAllMikataPerson(0,1,false,false).Any(p=>p.HasSkill(vsYusouSkills,true));
	}

	/// 味方の先陣キャラのうち、混乱していないものが横にいるか
	private bool IsMikataTonari(bool isIncludeNPC)
	{
		// Confused units are dropped, so a neighbour that cannot act does not count; NPCs are
		// considered only when isIncludeNPC is true.
		var list_mikata = GetAllMikataPerson(1,1,isIncludeNPC,false).Where(p=>!(p.PersonData.IsKonran)).ToList();
		return list_mikata.Count > 0;
	} 

	private bool IsTriple(bool isIncludeFixed)
	{
		// True when the selected unit carries exactly two partners; a unit with nonzero
		// GetFixedDouble counts only when isIncludeFixed is true.
		return m_pSelectedPerson.PersonData.DoublePeople.Count == 2 && (m_pSelectedPerson.PersonData.GetFixedDouble == 0 || isIncludeFixed);
	}
	private bool IsDouble(bool isIncludeFixed)
	{
		// Same rule as IsTriple but for one or more partners, so a triple also counts as a double.
		return m_pSelectedPerson.PersonData.DoublePeople.Count >=1 && (m_pSelectedPerson.PersonData.GetFixedDouble == 0 || isIncludeFixed);
	}

	/// <summary>
	/// 空のマスがあるか。
	/// 2人以上の合体キャラを下ろしたときに使う。
	/// </summary>
	/// <returns>The any place for orosu.</returns>
	private bool IsAnyPlaceForOrosu()
	{
		// Scans the 3x3 block around the unit, skips cells where IsFeasible is false, and keeps
		// only cells whose GetKyori distance from the unit's cell is 1.
		var listMas = new List<Mas>();
		for(int x=-1;x<=1;++x)
		{
			for(int y=-1;y<=1;++y)
			{
				Mas tMas = new Mas(x+m_pSelectedPerson.MasData.m_x,y+m_pSelectedPerson.MasData.m_y);
				if(!tMas.IsFeasible)
					continue;
				if(CommonFunctions.GetKyori(tMas,m_pSelectedPerson.MasData) != 1)
					continue;
				// The coordinate-only Mas is replaced by the map's own cell before the movement
				// checks read it.
				tMas = MapData.GetMasData(tMas);
				// A cell counts only if every member of the combined unit can enter it and finds
				// it empty, so a single blocked member rules the cell out.
				if(m_pSelectedPerson.PersonData.DoublePeopleList.All(p=>p.IsMovableMas(tMas,true) && p.IsMasNonePeople(tMas)))
					listMas.Add(tMas);
			}
		}
		return listMas.Count > 0;
	}


	/// 合体変更コマンドを表示するかどうか
	private bool IsDoubleChange()
	{
		// Partner swapping is never offered to a fixed combination or to a unit that is already a
		// triple.
		if(m_pSelectedPerson.PersonData.GetFixedDouble == 0 && !m_pSelectedPerson.PersonData.IsTriple)
		{
			// On stage 20 the same two tests run, but 紫 is excluded both as the selected unit and
			// as a candidate.
			if(GetStageData().m_dwStage == "20")
			{
				if(m_pSelectedPerson.ShortName == "紫")
					return false;
				if(IsDouble(false) && GetAllMikataPerson(1,1,false,false).Any(p=>!p.PersonData.IsTriple && !p.PersonData.IsChild && p.PersonData.DoublePeople.Count < 2 && p.PersonData.GetFixedDouble == 0 && p.ShortName != "紫"))
					return true;
				if(!IsDouble(true) && GetAllMikataPerson(1,1,false,false).Any(p=>!p.PersonData.IsTriple && !p.PersonData.IsChild && p.PersonData.DoublePeople.Count == 1 && p.PersonData.GetFixedDouble == 0 && p.ShortName != "紫"))
					return true;
				return false;
			}
			else
			{
				// First case: the selected unit has at least one free partner and some candidate
				// has fewer than two partners and no fixed combination. Second case: the selected
				// unit has no partner at all and some candidate has exactly one free partner.
				if(IsDouble(false) && GetAllMikataPerson(1,1,false,false).Any(p=>!p.PersonData.IsTriple && !p.PersonData.IsChild && p.PersonData.DoublePeople.Count < 2 && p.PersonData.GetFixedDouble == 0))
					return true;
				if(!IsDouble(true) && GetAllMikataPerson(1,1,false,false).Any(p=>!p.PersonData.IsTriple && !p.PersonData.IsChild && p.PersonData.DoublePeople.Count == 1 && p.PersonData.GetFixedDouble == 0))
					return true;
				return false;
			}
		}
		else
			return false;
	}

	/// 合体OKかどうか
	private bool IsDoubleOK()
	{
		// The selected unit must have no partner, even a fixed one. Some candidate must also be
		// single, not a child and not under IsJoutaiHenka_Strong. Stage 20 additionally bars 紫 on
		// either side.
		if(GetStageData().m_dwStage == "20")
			return m_pSelectedPerson.ShortName != "紫" && !IsDouble(true) && GetAllMikataPerson(1,1,false,false).Any(p=>p.PersonData.DoublePeople.Count == 0 && !p.PersonData.IsChild && p.ShortName != "紫" && !p.PersonData.IsJoutaiHenka_Strong());
		else
			return !IsDouble(true) && GetAllMikataPerson(1,1,false,false).Any(p=>p.PersonData.DoublePeople.Count == 0 && !p.PersonData.IsChild && !p.PersonData.IsJoutaiHenka_Strong());
	}

	/// 組み合わすと三合体できる名前の組み合わせかどうか
	private bool IsTripleName(List<string> peopleName)
	{
		// Each inner list is one set of three names that may combine; order does not matter
		// because matching uses Contains.
		var listTriple = new List<List<string>>
		{
			new List<string>{"ルナサ","メルラン","リリカ"},
			new List<string>{"サニー","ルナ","スター"},
			new List<string>{"紫","藍","橙"},
			new List<string>{"萃香","勇儀","華扇"},
			new List<string>{"文","椛","はたて"},
			new List<string>{"ルーミア","ミスティア","リグル"},
			new List<string>{"聖","一輪","村紗"},
			new List<string>{"ぬえ","一輪","村紗"},
			new List<string>{"にとり","椛","雛"},
			new List<string>{"天子","衣玖","萃香"},
			new List<string>{"レティ","リリーホワイト","静葉"},
			new List<string>{"レティ","リリーホワイト","穣子"},
			new List<string>{"レティ","リリーブラック","静葉"},
			new List<string>{"レティ","リリーブラック","穣子"},
		};
		// A match needs exactly three names that contain every member of one set. On stage 20 any
		// set holding 紫 fails, because All reaches n == "紫" and returns false.
		if(GetStageData().m_dwStage == "20")
			return peopleName.Count == 3 && listTriple.Any(list2=>list2.All(n=>n != "紫" && peopleName.Contains(n)));
		else
			return peopleName.Count == 3 && listTriple.Any(list2=>list2.All(n=>peopleName.Contains(n)));
	}

	private bool IsTripleOK()//味方の合体でないキャラと、三合体可能な組み合わせかどうか
	{
		// Entered when the selected unit is a free double and some candidate is single, or when
		// the selected unit is single and some candidate is a free double. In that case each
		// non-child candidate's GetNameList is merged with the selected unit's list and tested.
		if((IsDouble(false) && GetAllMikataPerson(1,1,false,false).Any(p=>p.PersonData.DoublePeople.Count == 0))
			|| (!IsDouble(true) && GetAllMikataPerson(1,1,false,false).Any(p=>p.PersonData.DoublePeople.Count == 1 && p.PersonData.GetFixedDouble == 0)))//組み合わせを作れる時は
		{
			var list_mikata = GetAllMikataPerson(1,1,false,false).Where(p=>!p.PersonData.IsChild).ToList();
			foreach(var p in list_mikata)
			{
				var list_name = new List<string>();
				list_name.AddRange(SelectedPerson.GetNameList());
				list_name.AddRange(p.GetNameList());
				if(IsTripleName(list_name))
					return true;
			}
		}
		else if(!IsDouble(true))
		{
			if(GetAllMikataPerson(1,1,false,false).Any(p=>p.PersonData.DoublePeople.Count == 1 && p.PersonData.GetFixedDouble == 0))
			{
				var list_name = new List<string>();
				var list_mikata = GetAllMikataPerson(1,1,false,false).Where(p=>p.PersonData.DoublePeople.Count == 1 && !p.PersonData.IsChild).ToList();
				foreach(var p in list_mikata)
				{
					list_name.Add(SelectedPerson.ShortName);
					list_name.Add(p.ShortName);
					list_name.Add(p.PersonData.DoublePeople[0]);
					if(IsTripleName(list_name))
						return true;
				}
			}
		}
		return false;
	}


	private bool IsAttackable()
	{
		// Only targets within MinAttackShatei..MaxAttackShatei for which
		// IsSenpukuCanSeeFromAttackChoice returns 1 enable the attack command.
		return GetAllTekiPerson(m_pSelectedPerson.MinAttackShatei,m_pSelectedPerson.MaxAttackShatei,true).Count(p=>p.IsSenpukuCanSeeFromAttackChoice() == 1) > 0;
	}

	private bool IsChiryouAble()
	{
		// Heal targets are live non-child units with IsMikata2 == 1 whose distance lies in the
		// inclusive range MinChiryouShatei..MaxChiryouShatei; for example, a range of 1..1 keeps
		// only units at distance 1.
		var vtMikata = GameStartScript.GD.AllPeopleLive(false).Where(
			p=>
			{
				int iKyori = CommonFunctions.GetKyori(p,m_pSelectedPerson);
				if(p.PersonData.IsMikata2 == 1 && !p.PersonData.IsChild && iKyori >= m_pSelectedPerson.MinChiryouShatei && iKyori <= m_pSelectedPerson.MaxChiryouShatei)
					return true;
				else 
					return false;
			}).ToList();

		// Healing is offered if any healing item held by the selected unit is usable on any of
		// those targets.
		return m_pSelectedPerson.PersonData.ItemChiryouList.Any(it=>vtMikata.Any(p=>!p.PersonData.IsChild && it.Usable(m_pSelectedPerson,p)));
	}
	private bool IsSkillUsable()
	{
		return false;
	}


	/// 自コマンドを動かす
	private void FieldCommandMove()
	{
		// The field menu is built once and reused; each call passes the current state to
		// CommandBox.Move, and its return value becomes the new state, so choosing an item
		// switches to that item's state.
		if(m_fieldCommand == null)
		{
			var itemList = new List<CommandItem>();
			
			CommandItem item0 = new CommandItem("勝利条件",E_NormalState.E_BUTAILIST);
			CommandItem item2 = new CommandItem("中断",E_NormalState.E_CHUUDAN);
			CommandItem item3 = new CommandItem("環境",E_NormalState.E_ENVIRONMENT);
			CommandItem item4 = null;
			// When IsTurnEndConfirm is above 0, ending the turn goes through the confirmation
			// state; otherwise it jumps straight to E_KONRAN_CPU, the state the confirmation also
			// leads to.
			if(Global.setting3.IsTurnEndConfirm > 0)
			{
				item4 = new CommandItem("ターン終了",E_NormalState.E_TURNENDCONFIRM);
			}
			else
			{
				item4 = new CommandItem("ターン終了",E_NormalState.E_KONRAN_CPU);
			}
			itemList.Add(item0);
			itemList.Add(item2);
			itemList.Add(item3);
			itemList.Add(item4);
			m_fieldCommand = new CommandBox(itemList,1);
		}
		m_eNormalState = (E_NormalState)m_fieldCommand.Move((int)m_eNormalState);
	}


	/// <summary>
	/// マップ上でキャラクタのステータスを表示する。
	/// </summary>
	/// <param name="p">表示する人物</param>
	public void DrawPersonStatusOnMap(PersonScript p)
	{
        // The panel is 220x90, placed 75 left of and 200 above the unit's screen point; if its top
        // would go above 0 it is pinned to y = 0. For example, pos (300,150) gives y = -50, so the
        // panel is drawn at (225,0).
        Vector2 pos = p.ScreenPoint;
        Rect drawnRect = new Rect(pos.x - 75, pos.y - 200, 220, 90);
        if (drawnRect.yMin < 0) { drawnRect = new Rect(pos.x - 75, 0, 220, 90); }
        DrawPersonStatusOnMap(p, drawnRect);
	}

	/// <summary>
	/// マップ上でキャラクタのステータスを表示する。
	/// </summary>
	/// <param name="p">表示する人物</param>
	/// <param name="rect">Rect.</param>
	public void DrawPersonStatusOnMap(PersonScript p,Rect rect)
	{
        // The prefix is empty here; the three-argument overload prefixes every widget name with
        // sKey.
        DrawPersonStatusOnMap(string.Empty, p, rect);
    }


	public void DrawPersonStatusOnMap(string sKey, PersonScript p,Rect rect)
	{
        // カーソルマスが、表示領域と被っていたら、上下に移動する
        Mas cursorMas = CursorScript.CursorMas;
        // If the cursor cell's screen point lies inside the panel, the panel moves down 100 when
        // its top is above 200 and up 100 otherwise, to shift it away from the cursor.
        if (cursorMas != null && rect.Contains(cursorMas.ScreenPoint))
        {
            if (rect.yMin < 200) { rect.y += 100; }
            else                 { rect.y -= 100; }
        }

        // Background and outline share the same rect, and the background is then tinted with the
        // unit's colour.
        NGUI2D.DrawUITexture(sKey + "pDispShort", rect, "Bright", true, false, 0.75f, -5);
        NGUI2D.DrawUITexture(sKey + "pDispShort2", rect, "Flat Outline", true, false, 0.75f, -4);
        NGUI2D.SetObjColor(sKey + "pDispShort", p.UnitColor);
        // The face fills an 85x85 area on the left; text starts 95 in, in rows 20 apart.
        Rect rectFace = new Rect(rect.x + 5, rect.y + 2.5f, 85, 85);
        p.DrawTatieImage(sKey + "status顔", rectFace, "顔", -3);

        Rect rectAlign = new Rect(rect.xMin + 95, rect.yMin + 5, 120, 20);

        string strShortName = p.PersonData.DispName;
        NGUI2D.DrawUILabel(sKey + "wakuName", rectAlign, strShortName, 18, Color.white, UIWidget.Pivot.Left);

        rectAlign.y += 20;
        // When IsGateKind is 0, LV and HP/MaxHP are drawn as separate labels stepped right by
        // fixed widths; other kinds show one 耐久 label followed by a single HP/MaxHP string.
        if (p.IsGateKind == 0)
        {
            rectAlign.width = 20;
            NGUI2D.DrawUILabel(sKey + "LV", rectAlign, "LV", 18, Color.yellow, UIWidget.Pivot.Left, true);
            rectAlign.x += 20;
            NGUI2D.DrawUILabel(sKey + "LVNUM", rectAlign, p.PersonData.Level.ToString(), 18, Color.white, UIWidget.Pivot.Left, true);

            rectAlign.x += 25;
            NGUI2D.DrawUILabel(sKey + "HP", rectAlign, "HP", 18, Color.yellow, UIWidget.Pivot.Left, true);
            rectAlign.x += 20;
            NGUI2D.DrawUILabel(sKey + "HPNUM", rectAlign, p.PersonData.HP.ToString(), 18, Color.white, UIWidget.Pivot.Left, true);

            rectAlign.x += 20;
            rectAlign.width = 10;
            NGUI2D.DrawUILabel(sKey + "/", rectAlign, "/", 18, Color.white, UIWidget.Pivot.Left, true);
            rectAlign.x += 10;
            rectAlign.width = 20;
            NGUI2D.DrawUILabel(sKey + "HPMAX", rectAlign, p.PersonData.MaxHP.ToString(), 18, Color.white, UIWidget.Pivot.Left, true);
        }
        else
        {
            rectAlign.width = 40;
            NGUI2D.DrawUILabel(sKey + "HP", rectAlign, "耐久", 18, Color.yellow, UIWidget.Pivot.Left, true);
            rectAlign.x += 40;
            string sHpText = p.PersonData.HP.ToString() + "/" + p.PersonData.MaxHP;
            // Width grows from 40 to 130 so the combined HP text has room.
            rectAlign.width += 90;
            NGUI2D.DrawUILabel(sKey + "HPMAX", rectAlign, sHpText, 18, Color.white, UIWidget.Pivot.Left);
        }

        // Third row: EXP appears only for IsMikata == 1, with the label left-pivoted and the value
        // right-pivoted inside the same 60-wide box.
        rectAlign.xMin = rect.xMin + 95; rectAlign.y += 20;
        rectAlign.width = 60;
        if (p.PersonData.IsMikata == 1)
        {
            NGUI2D.DrawUILabel(sKey + "EXP_MAP2", rectAlign, "EXP", 18, Color.yellow, UIWidget.Pivot.Left, true);
            NGUI2D.DrawUILabel(sKey + "EXP_MAP", rectAlign, p.PersonData.EXP.ToString(), 18, Color.white, UIWidget.Pivot.Right, true);
        }

        if (p.PersonData.IsJoutaiHenka)
        {
             // The status-effect text is placed right of the EXP box even when EXP was not drawn.
             rectAlign.x += rectAlign.width + 5;
             NGUI2D.DrawUILabel(sKey + "JoutaiDisp", rectAlign,p.PersonData.JoutaiHenkaString, 18, Color.green, UIWidget.Pivot.Center, 1f, true, 3, 2);
        }

        // The equipped item takes a fourth row only when something is equipped; the count is
        // right-aligned in a 115-wide box overlapping the 90-wide name box.
        if (p.PersonData.EquipItem != null)
        {
            rectAlign.xMin = rect.xMin + 95; rectAlign.y += 20;
            rectAlign.width = 90;
            NGUI2D.DrawUILabel(sKey + "EQUIP", rectAlign, p.PersonData.EquipItem.DispName, 18, Color.white, UIWidget.Pivot.Left);
            rectAlign.width = 115;
            NGUI2D.DrawUILabel(sKey + "EQUIPKAISUU", rectAlign, p.PersonData.EquipItem.KaisuuNumStr, 18, Color.white, UIWidget.Pivot.Right, true);
        }
	}

	/// 何もない時の処理
	private void NormalNormalDraw()
	{
		// The highlighted unit is the selected one if any; otherwise it is the hovered one, unless
		// that unit is an ally that has already acted.
		var lastLight = m_pLightPerson;//前回明るくしていた人物
        {//明るいマスを作る
			m_pLightPerson = null;
			if (m_pSelectedPerson==null) {//選択してない場合は
				if(m_pCursorPerson != null)
				{
					if(!(m_pCursorPerson.PersonData.IsActionEnd && m_pCursorPerson.PersonData.IsMikata == 1))
						m_pLightPerson = m_pCursorPerson;
				}
			} else {//選択している場合は
				m_pLightPerson = m_pSelectedPerson;
			}
		}
		// When the highlight changes, the old unit's light is stopped and all cell lights are
		// cleared before the new unit draws its range.
		if(lastLight != m_pLightPerson){//以前と明るくする人が違っていたなら
			if(lastLight != null)
				lastLight.StopDrawLight();
			DrawMassLight.ClearAllLights();
			if(lastLight != null)
				lastLight.SetDrawLightReset(false);
		}//ライトを消していた場合は更新させる。

        // The status panel prefers the hovered unit over the highlighted one.
        if(m_pCursorPerson != null)
        {
            DrawPersonStatusOnMap(m_pCursorPerson);
        }
        else if(m_pLightPerson != null)
        {
            DrawPersonStatusOnMap(m_pLightPerson);
        }

		if(m_pLightPerson != null)
        {
            // The range animation uses 0.15 while hovering and 0.3 once a unit is selected; a
            // coroutine is started on every call while a unit is highlighted.
            float fSpeed = 0.15f;
            if(m_pSelectedPerson != null)
				fSpeed = 0.3f;
			StartCoroutine(m_pLightPerson.DrawMovableMass(fSpeed));
		}
	}






	/// <summary>
	/// 混乱CPU
	/// </summary>
	private void KonranNormalDraw()
	{
		if(m_tKonranCpu != null)
			m_tKonranCpu.Draw();
	}
	/// <summary>
	/// 敵CPU
	/// </summary>
	private void NormalEnemyDraw()
	{
		if(m_tCpu != null)
			m_tCpu.Draw();
	}
	/// <summary>
	/// NPCのCPU
	/// </summary>
	private void NormalNPCDraw()
	{
		if(m_tNPC != null)
			m_tNPC.Draw();
	}
	/// <summary>
	/// ターン中フィールドでのコマンド
	/// </summary>
	private void FieldCommandDraw()
	{
		if(m_fieldCommand != null)
			m_fieldCommand.Draw();
	}
	/// <summary>
	/// 人物に対するコマンドの描画
	/// </summary>
	private void PersonCommandDraw()
	{
		if(m_personCommand != null)
			m_personCommand.Draw();
	}

	/// 待機する
	private void Taiki()
	{
		// After the unit waits, all selection and sub-menu state is cleared and lights and cursor
		// limits are reset, so the next frame starts in E_NORMAL with nothing selected.
		SelectedPerson.Taiki();
		m_eNormalState = E_NormalState.E_NORMAL;
		m_pSelectedPerson = null;
		m_personCommand = null;
		m_mochimonoSelected = null;
		m_mochimonoCommand = null;
		m_itemChangePeopleCommand = null;
		m_pDoubleSelectedPerson = null;
		CursorScript.ClearLimitedMas();
		DrawMassLight.ClearAllLights();
		
		NGUI2D.UpdateDrawOff();

		// autoturnend
		if(Global.setting3.IsAutoTurnEnd ==1)
		{
			// With auto turn end on, the turn ends once no ally can still act: each one has acted,
			// is confused, is a child or has IsKizetsu set.
			if(GameStartScript.GD.AllMikataPeople.All(p=>p.PersonData.IsActionEnd || p.PersonData.IsKonran || p.PersonData.IsChild || p.PersonData.IsKizetsu))
				m_eNormalState = E_NormalState.E_KONRAN_CPU;
		}

		m_vtSkillDisp.Clear();
	}

	/// ターン終了の最後の確認
	private void TurnEndConfirmMove()
	{
		// The confirmation appears only while some non-child ally has not acted; otherwise the
		// turn ends at once.
		if(GameStartScript.GD.AllMikataPeople.Any(p=>!(p.PersonData.IsActionEnd || p.PersonData.IsChild)))
		{
			//cpu行動にはなってない時に確認
			if(m_tTurnEndConfirm == null){
				m_tTurnEndConfirm = new Confirm("未行動のユニットがあります。\n終了してよろしいですか？");
			}
			m_tTurnEndConfirm.Move();
			if(m_tTurnEndConfirm.IsEnd){
				// IsNo == 1 returns to normal play and any other answer ends the turn; the dialog
				// is then dropped so the next request builds a fresh one.
				if(m_tTurnEndConfirm.IsNo == 1){
					m_eNormalState = E_NormalState.E_NORMAL;
				}else{
					m_eNormalState = E_NormalState.E_KONRAN_CPU;
				}
				m_tTurnEndConfirm = null;
			}
		}else{
			m_eNormalState = E_NormalState.E_KONRAN_CPU;
		}
	}

	/// ターン終了煽りの移動
	private void TurnEndMove()
	{
		if(m_tTurnEnd == null)
		{
			m_tTurnEnd = new TurnEnd(m_stageData.m_isPlayerTurn);
		}
		m_tTurnEnd.Move();
		if(m_tTurnEnd.IsEnd)
		{
			NGUI2D.UpdateDrawOff();
			// GetNextTurn decides which side moves next; the turn counter increases only when
			// control returns to the player (value 1).
			m_stageData.m_isPlayerTurn = m_tTurnEnd.GetNextTurn();
			if(m_stageData.m_isPlayerTurn == 1)
			{
				m_stageData.m_dwTurnNum++;
			}
			m_tTurnEnd = null;
			m_eNormalState = E_NormalState.E_TURNSTART;
		}
	}

	/// 戦況確認の移動
	private void ButaiListMove()
	{
		// Created once and stepped every frame; nothing in this method changes m_eNormalState.
		if(m_tButaiList == null){
			m_tButaiList = new ButaiList();
		}
		m_tButaiList.Move();
	}

	/// ターンスタートの移動
	private void TurnStartMove()
	{
		if(m_tTurnStart == null){
			m_tTurnStart = new TurnStart();
		}
		m_tTurnStart.Move();
		if(m_tTurnStart.IsEnd)
		{
			m_tTurnStart = null;
			m_eNormalState = E_NormalState.E_NORMAL;
		}
	}

	/// オプションの移動
	private void EnvironmentMove()
	{
		if(m_tOption == null){
			m_tOption = new Option();
		}
		m_tOption.Move();
	}

	/// ロードの移動
	private void SaveLoadMove(bool isChuudan)
	{
		if(m_tSaveLoad == null){
			// On end or cancel, a confirmed interruption with G_dwDebug == 0 resets the whole game
			// and returns before the helper is cleared; any other ending clears it and goes back
			// to E_NORMAL.
			m_tSaveLoad = new SaveLoad(true,isChuudan,false);
		}
		m_tSaveLoad.Move();
		if(m_tSaveLoad.IsEnd || m_tSaveLoad.IsCancel)
		{
			if(isChuudan && m_tSaveLoad.IsChuudanYes == true && Global.G_dwDebug == 0)
			{
				GameStartScript.StaticGameScript.ResetGame();
				return;
			}
			else
			{
				m_eNormalState = E_NormalState.E_NORMAL;
				m_tSaveLoad = null;
				NGUI2D.UpdateDrawOff();
			}
		}
	}

	/// ターン終了確認の描画
	private void TurnEndConfirmDraw()
	{
		if(m_tTurnEndConfirm != null)
			m_tTurnEndConfirm.Draw();
	}
	/// ターン終了煽り
	private void TurnEndDraw()
	{
		if(m_tTurnEnd != null)
			m_tTurnEnd.Draw();
	}
	/// オプション
	private void EnvironmentDraw()
	{
		if(m_tOption != null)
			m_tOption.Draw();
	}
	/// ロードセーブ
	private void SaveLoadDraw(bool isSave)
	{
		if(m_tSaveLoad != null)
			m_tSaveLoad.Draw();
	}

	public bool IsCanSee(PersonScript p)
	{
		// On a search map, visibility comes from the opposing side's searched cells: units with
		// IsMikata2 == 1 are checked against the enemy set and all others against the ally set.
		if(IsSakutekiMap)
		{
			if(p.PersonData.IsMikata2 == 1)
				return m_tekiSakutekiMasLit.Contains(p.MasData);
			else 
			   return m_mikataSakutekiMasLit.Contains(p.MasData);
		}
		else
		{
			// Outside search maps, IsSenpukuCanSee is called with 0 for allies and 1 for others,
			// and only a result of 1 counts as visible.
			return p.IsSenpukuCanSee(p.PersonData.IsMikata2 == 1 ? 0 : 1) == 1;
		}
	}
	
	public bool IsCanSeeForPlayer(Mas masData)
	{
		// Outside search maps every cell counts as visible to the player.
		if(IsSakutekiMap)
			return m_mikataSakutekiMasLit.Contains(masData);
		return true;
	}
}
