/*
 * Handles the per-frame steps of a stage's unit actions, all driven by the normal-state value.
 * These steps cover committing a target choice, the item menus, pairing and unpairing units,
 * animating HP changes and starting attacks. Each Move or Doing method is polled repeatedly and
 * moves the state on once its step is finished. Command boxes, confirm dialogs and exchanges are
 * created lazily on the first call and set back to null when done, so the next visit builds them
 * again. MochimonoUseMove is static and works through the static state members and a message
 * supplied by the caller. SetAttack passes the attack to the player flow, the confused-CPU
 * controller, the CPU or the NPC, depending on whose turn it is.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using AssemblyCSharp;

public partial class StageScript : MonoBehaviour
{
	/// <summary>
	/// Polled while a target is being picked. Pressing button 0 commits the choice that matches the
	/// current state. Without a press, during an attack or heal choice, it keeps the m_tAttack
	/// preview in line with the cursor target and the selected person's equipped weapon.
	/// </summary>
	void ChoiceMove()
	{
		if (AssemblyCSharp.InputKey.IsButton0Down)
		{
			switch (m_eNormalState)
			{
			case E_NormalState.E_TALKCHOICE:
				m_eNormalState = E_NormalState.E_NORMAL;
				m_eStageState = E_StageState.E_EVENTSCRIPT;
				// CanTalk is given the selected person first and returns the event number for the
				// pair, or a negative value when they cannot talk.
				int isTalk = m_stageData.m_tTalkFlg.CanTalk(m_pSelectedPerson.ShortName, m_pCursorPerson.ShortName);
				if (isTalk >= 0)
				{
					m_tMessage = new AssemblyCSharp.MessageDisp(this.GetEventPath(isTalk), true);
				}
				else
				{
					Debug.LogError(isTalk);
					Cancel();
				}
				m_stageData.m_tTalkFlg.SetFlgOn(isTalk);
				// The stage state was switched to the event script above so the loaded message
				// plays; this line replaces the E_NORMAL set at the start of the case with
				// E_TAIKI.
				m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
				break;
			case E_NormalState.E_ITEMCHANGEPERONCHOICE:
				// Goes straight to item exchange when another person is chosen, or when
				// GetPeopleData for the selected person's square returns one entry. Picking
				// oneself on a shared square needs a second choice.
				if (m_pSelectedPerson != m_pCursorPerson || GameStartScript.GD.GetPeopleData(m_pSelectedPerson.MasData, false).Count == 1)
				{
					m_eNormalState = AssemblyCSharp.E_NormalState.E_ITEMCHANGE;
				}
				else
				{
					m_eNormalState = AssemblyCSharp.E_NormalState.E_ITEMCHANGEPERONCHOICE2;
				}
				break;
			case AssemblyCSharp.E_NormalState.E_SAIDOUCOICE:
				// For move, attack and heal, the 2D UI and the square highlights are cleared
				// before switching to the executing state.
				AssemblyCSharp.NGUI2D.UpdateDrawOff();
				AssemblyCSharp.DrawMassLight.ClearAllLights();
				m_eNormalState = AssemblyCSharp.E_NormalState.E_SAIDOU;
				break;
			case AssemblyCSharp.E_NormalState.E_ATTACKCHOICE:
				AssemblyCSharp.NGUI2D.UpdateDrawOff();
				AssemblyCSharp.DrawMassLight.ClearAllLights();
				m_eNormalState = AssemblyCSharp.E_NormalState.E_ATTACK;
				break;
			case AssemblyCSharp.E_NormalState.E_CHIRYOUCHOICE:
				AssemblyCSharp.NGUI2D.UpdateDrawOff();
				AssemblyCSharp.DrawMassLight.ClearAllLights();
				m_eNormalState = AssemblyCSharp.E_NormalState.E_CHIRYOU;
				break;
			case AssemblyCSharp.E_NormalState.E_DOUBLECHOICE:
				// The selected person walks toward the cursor person's square; DoubleDoing or
				// TripleDoing completes the pairing on arrival through m_pDoubleSelectedPerson.
				m_pSelectedPerson.SetMoveTargetForDouble(m_pCursorPerson.MasData);
				m_pDoubleSelectedPerson = m_pCursorPerson;
				m_eNormalState = AssemblyCSharp.E_NormalState.E_DOUBLEDONE;
				break;
			case AssemblyCSharp.E_NormalState.E_TRIPLECHOICE:
				m_pSelectedPerson.SetMoveTargetForDouble(m_pCursorPerson.MasData);
				m_pDoubleSelectedPerson = m_pCursorPerson;
				m_eNormalState = AssemblyCSharp.E_NormalState.E_TRIPLEDONE;
				break;
			case AssemblyCSharp.E_NormalState.E_OROSUCHOICE:
				// Needs a non-empty DoublePeopleList. The first partner is the one dropped off. If
				// a third member exists, it is paired again with that partner, and the partner
				// then walks to the cursor square while OrosuDoing waits for it to arrive.
				m_pDoubleSelectedPerson = m_pSelectedPerson.PersonData.DoublePeopleList[0];
				PersonScript sansei = null;
				if (m_pSelectedPerson.PersonData.DoublePeopleList.Count > 1)
				{
					sansei = m_pSelectedPerson.PersonData.DoublePeopleList[1];
				}
				m_pSelectedPerson.SetDoubleOff();
				m_pDoubleSelectedPerson.SetDoubleOff();
				if (sansei != null)
				{
					sansei.SetDoubleOff();
					m_pDoubleSelectedPerson.SetDoubleOn(sansei, false);
				}
				m_pDoubleSelectedPerson.SetMoveTargetForDouble(CursorScript.CursorMas);
				m_eNormalState = AssemblyCSharp.E_NormalState.E_OROSU;
				break;
			case AssemblyCSharp.E_NormalState.E_PERSONEXCHANGECHOICE:
				m_eNormalState = AssemblyCSharp.E_NormalState.E_PERSONEXCHANGE;
				break;
			}
		}
		else if (m_eNormalState == AssemblyCSharp.E_NormalState.E_ATTACKCHOICE || m_eNormalState == AssemblyCSharp.E_NormalState.E_CHIRYOUCHOICE)
		{
			PersonScript cursorPerson = m_pCursorPerson;
			string buki = m_pSelectedPerson.PersonData.EquipItemName;
			if (cursorPerson != null)
			{
				// A new Attack is built only when the target or the weapon name changes, so the
				// preview survives while the cursor stays on the same person.
				if (m_tAttack == null || m_tAttack.KoukouPerson != cursorPerson || m_tAttack.SenkouPersonBukiName != buki)
				{
					AssemblyCSharp.NGUI2D.UpdateDrawOff();
					m_tAttack = new Attack(m_pSelectedPerson, cursorPerson, m_eNormalState);
				}
				m_tAttack.MovePredicate(m_eNormalState);
			}
			else
			{
				// With no person under the cursor, the last previewed target turns back to SHOUMEN
				// and the preview is discarded.
				if (m_tAttack != null && m_tAttack.KoukouPerson != null)
				{
					m_tAttack.KoukouPerson.SetMuki(E_Muki.SHOUMEN, false);
					m_tAttack = null;
				}
				AssemblyCSharp.NGUI2D.UpdateDrawOff();
			}
		}
	}

	/// <summary>
	/// With G_dwGameTitle 0 the path comes from the scene name; for example, scene "S1" with event
	/// 3 gives "data_stages/S1/S1_Event3". Any other title builds the path from m_dwStage instead.
	/// </summary>
	string GetEventPath(int eventNum)
	{
		if (AssemblyCSharp.Global.G_dwGameTitle == 0)
		{
			return "data_stages/" + m_stageData.m_sSceneName + "/" + m_stageData.m_sSceneName + "_Event" + eventNum;
		}
		return "チルノdata_stages/chirno_stage" + m_stageData.m_dwStage + "/stage" + m_stageData.m_dwStage + "_Event" + eventNum;
	}

	void MochimonoMove()
	{
		// The list box is built once from ItemList in list order, and every entry leads to
		// E_MOCHIMONO_SELECTED. Move returns the next state as an int.
		if (m_mochimonoCommand == null)
		{
			List<AssemblyCSharp.CommandItem> vtListCommand = new List<AssemblyCSharp.CommandItem>();
			m_pSelectedPerson.PersonData.ItemList.ForEach(delegate(AssemblyCSharp.Item it)
			{
				vtListCommand.Add(new AssemblyCSharp.ItemCommandItem(it, E_NormalState.E_MOCHIMONO_SELECTED));
			});
			m_mochimonoCommand = new AssemblyCSharp.ItemCommandBox(m_pSelectedPerson, vtListCommand);
		}
		m_eNormalState = (AssemblyCSharp.E_NormalState)m_mochimonoCommand.Move((int)m_eNormalState);
	}

	void MochimonoSelectedMove()
	{
		if (m_mochimonoSelected == null)
		{
			List<AssemblyCSharp.CommandItem> vtListCommand = new List<AssemblyCSharp.CommandItem>();
			// GetSelectedCnt indexes ItemList directly, which relies on the list box having been
			// built from ItemList in the same order.
			AssemblyCSharp.Item equipItem = m_pSelectedPerson.PersonData.ItemList[m_mochimonoCommand.GetSelectedCnt()];
			// At most one of unequip, equip or use is offered, tested in that order; the discard
			// entry is always added last.
			if (equipItem == m_pSelectedPerson.PersonData.EquipItem)
			{
				vtListCommand.Add(new AssemblyCSharp.CommandItem("外す", E_NormalState.E_MOCHIMONO_HAZUSU));
			}
			else if (m_pSelectedPerson.IsEquipable(m_pSelectedPerson.PersonData.ItemList[m_mochimonoCommand.GetSelectedCnt()]))
			{
				vtListCommand.Add(new AssemblyCSharp.CommandItem("装備", E_NormalState.E_MOCHIMONO_EQUIP));
			}
			else if (m_pSelectedPerson.IsUsable(m_pSelectedPerson.PersonData.ItemList[m_mochimonoCommand.GetSelectedCnt()]))
			{
				vtListCommand.Add(new AssemblyCSharp.CommandItem("使う", E_NormalState.E_MOCHIMONO_USE));
			}
			// Discarding goes through MochimonoSuteruConfirmMove first instead of straight to
			// E_MOCHIMONO_SUTERU.
			vtListCommand.Add(new AssemblyCSharp.CommandItem("捨てる", E_NormalState.E_MOCHIMONO_SUTERU_CONFIRM));
			m_mochimonoSelected = new AssemblyCSharp.CommandBox(vtListCommand);
		}
		m_eNormalState = (AssemblyCSharp.E_NormalState)m_mochimonoSelected.Move((int)m_eNormalState);
	}

	/// <summary>
	/// Applies the chosen sub-command, then clears both boxes and returns to E_MOCHIMONO, so the
	/// item list is rebuilt from the current items.
	/// </summary>
	void MochimonoSousaMove()
	{
		AssemblyCSharp.Item item = m_pSelectedPerson.PersonData.ItemList[m_mochimonoCommand.GetSelectedCnt()];
		switch (m_eNormalState)
		{
		case E_NormalState.E_MOCHIMONO_HAZUSU:
			m_pSelectedPerson.PersonData.EquipItem = null;
			break;
		case E_NormalState.E_MOCHIMONO_EQUIP:
			m_pSelectedPerson.PersonData.EquipItem = item;
			break;
		case AssemblyCSharp.E_NormalState.E_MOCHIMONO_SUTERU:
			m_pSelectedPerson.PersonData.ItemList.Remove(item);
			m_pSelectedPerson.EquipDefault();
			// Clearing m_personCommand makes the person's command menu rebuild after the item is
			// removed.
			m_personCommand = null;
			break;
		}
		m_mochimonoSelected = null;
		m_mochimonoCommand = null;
		m_eNormalState = E_NormalState.E_MOCHIMONO;
	}

	void MochimonoSuteruConfirmMove()
	{
		AssemblyCSharp.Item item = m_pSelectedPerson.PersonData.ItemList[m_mochimonoCommand.GetSelectedCnt()];
		// The confirm dialog is created once with the item's display name and polled each frame.
		// Yes leads to E_MOCHIMONO_SUTERU, which MochimonoSousaMove carries out; No calls Cancel.
		if (m_tSuteruConfirm == null)
		{
			m_tSuteruConfirm = new Confirm(item.DispName + "を捨ててもよろしいですか？");
		}
		m_tSuteruConfirm.Move();
		if (m_tSuteruConfirm.IsEnd)
		{
			if (m_tSuteruConfirm.IsNo == E_YESNO.E_YES)
			{
				m_eNormalState = E_NormalState.E_MOCHIMONO_SUTERU;
			}
			else
			{
				Cancel();
			}
			AssemblyCSharp.NGUI2D.UpdateDrawOff();
			m_tSuteruConfirm = null;
		}
	}

	/// <summary>
	/// Sets up the attack camera from the first attack found, in this order: the player's
	/// m_tAttack, then the NPC's, then the CPU's. It does nothing if none exists.
	/// </summary>
	public void ResetAttackCamera()
	{
		if (m_tAttack != null)
		{
			AttackAnimeCamera.InitSet(this.m_tAttack);
		}
		else if (this.m_tNPC != null && this.m_tNPC.AttackObject != null)
		{
			AttackAnimeCamera.InitSet(this.m_tNPC.AttackObject);
		}
		else if (this.m_tCpu != null && this.m_tCpu.AttackObject != null)
		{
			AttackAnimeCamera.InitSet(this.m_tCpu.AttackObject);
		}
	}

	void DrawAttackChoice()
	{
		if (m_pCursorPerson != null && m_tAttack != null)
		{
			// False selects the attack preview; DrawChiryouChoice passes true for healing.
			m_tAttack.DrawPredicateAttack(false);
		}
	}

	void DrawChiryouChoice()
	{
		if (m_pCursorPerson != null && m_tAttack != null)
		{
			m_tAttack.DrawPredicateAttack(true);
		}
	}

	void DrawButaiList()
	{
		if (this.m_tButaiList != null)
		{
			this.m_tButaiList.Draw();
		}
	}

	/// <summary>
	/// Applies the effect picked by BaseName and lowers Kaisuu by one for every listed name; an
	/// unlisted name changes nothing. The message starts empty and is set to null if nothing was
	/// added. When junbi is true, the state is restored to its value on entry, so only the effect
	/// remains.
	/// </summary>
	public static void MochimonoUseMove(ref MessageDisp m_tMessage, AssemblyCSharp.Item pItem, PersonScript m_pSelectedPerson, bool IsTeki, bool junbi)
	{
		AssemblyCSharp.E_NormalState eNormalStateOld = StageScript.ENormalState;
		m_tMessage = new AssemblyCSharp.MessageDisp(string.Empty, false);
		int disp = 0;
		switch (pItem.BaseName)
		{
		case "治療薬":
			// The HP items raise the target HP through UpTargetHP. Only when IsTeki is false does
			// the state move to E_HPMOVE, where HPMove animates the change.
			m_pSelectedPerson.UpTargetHP(30);
			pItem.Kaisuu--;
			if (!IsTeki)
			{
				m_eNormalState = E_NormalState.E_HPMOVE;
			}
			break;
		case "傷薬":
			m_pSelectedPerson.UpTargetHP(10);
			pItem.Kaisuu--;
			if (!IsTeki)
			{
				m_eNormalState = E_NormalState.E_HPMOVE;
			}
			break;
		case "特効薬":
			m_pSelectedPerson.UpTargetHP(m_pSelectedPerson.PersonData.MaxHP);
			pItem.Kaisuu--;
			if (!IsTeki)
			{
				m_eNormalState = E_NormalState.E_HPMOVE;
			}
			break;
		case "毒消し":
			m_pSelectedPerson.PersonData.PoisonTurn = 0;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の毒が消えた");
			pItem.Kaisuu--;
			if (!IsTeki)
			{
				m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			}
			break;
		case "たいまつ":
			// These three items set their bonus to a fixed value instead of adding to it, so using
			// one twice leaves the same bonus. The state becomes E_TAIKI whatever IsTeki is.
			m_pSelectedPerson.PersonData.SakutekiRangeBonus = 5;
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "御神酒":
			m_pSelectedPerson.PersonData.MabouBonus = 7;
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "金剛酒":
			m_pSelectedPerson.PersonData.ShubiBonus = 7;
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "天女の羽衣":
			// disp is both the amount applied and the number shown; for example, MaxHP 20 becomes
			// 27 and the message shows 7.
			disp = 7;
			m_pSelectedPerson.PersonData.MaxHP += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の最大HPが" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "太陽の雫":
			disp = 2;
			m_pSelectedPerson.PersonData.ChikaraOriginal += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の力が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "月光の粉":
			disp = 2;
			m_pSelectedPerson.PersonData.MaryokuOriginal += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の魔力が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "阿礼の書":
			disp = 2;
			m_pSelectedPerson.PersonData.WazaOriginal += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の技が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "大天狗の羽":
			disp = 2;
			m_pSelectedPerson.PersonData.HayasaOriginal += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の速さが" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "龍神の像":
			disp = 2;
			m_pSelectedPerson.PersonData.KouunOriginal += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の幸運が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "仙界の桃":
		case "天界の桃":
			disp = 2;
			m_pSelectedPerson.PersonData.ShubiOriginal += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の守備が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "対魔術印":
			disp = 2;
			m_pSelectedPerson.PersonData.MabouOriginal += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の魔防が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "星の帽章":
			disp = 2;
			m_pSelectedPerson.PersonData.Taikaku += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の体格が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "懐中時計":
			disp = 2;
			m_pSelectedPerson.PersonData.OriginalIdou += disp;
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の移動が" + disp + "上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "グリモア":
			// Grimoaup does the increase; disp only feeds the message text.
			disp = 1;
			m_pSelectedPerson.PersonData.Grimoaup();
			m_tMessage.AppendScript(m_pSelectedPerson.ShortName + "の武器レベルが" + disp + "ずつ上がった");
			pItem.Kaisuu--;
			m_eNormalState = AssemblyCSharp.E_NormalState.E_TAIKI;
			break;
		case "進化の宝玉":
			// Class-change items only switch the state; the change itself happens in the state
			// they lead to.
			m_eNormalState = AssemblyCSharp.E_NormalState.E_CLASSCHANGE;
			pItem.Kaisuu--;
			break;
		case "転生の宝玉":
			m_eNormalState = AssemblyCSharp.E_NormalState.E_CLASSCHANGE2;
			pItem.Kaisuu--;
			break;
		case "ほこほこ焼き芋":
			m_pSelectedPerson.UpTargetHP(30);
			m_eNormalState = AssemblyCSharp.E_NormalState.E_LEVELUP_ITEM;
			pItem.Kaisuu--;
			break;
		}
		// The item leaves ItemList only when Kaisuu reaches exactly 0. The used-up message appears
		// only when MaxKaisuu is above 1, for example on the last use of a three-use item.
		if (pItem.Kaisuu == 0)
		{
			if (pItem.MaxKaisuu > 1)
			{
				m_tMessage.AppendScript(pItem.DispName + "は使い切りました");
			}
			m_pSelectedPerson.PersonData.ItemList.Remove(pItem);
		}
		if (m_tMessage.IsEmpty())
		{
			m_tMessage = null;
		}
		if (junbi)
		{
			StageScript.ENormalState = eNormalStateOld;
		}
	}

	void PersonExchange()
	{
		// One DoubleExchange is created per exchange and stepped each frame. When it ends, the
		// person is marked done and control returns to a rebuilt command menu.
		if (m_tDoubleExchange == null)
		{
			m_tDoubleExchange = new DoubleExchange(m_pSelectedPerson, m_pCursorPerson);
		}
		m_tDoubleExchange.Move();
		if (m_tDoubleExchange.IsEnd())
		{
			m_tDoubleExchange = null;
			m_pSelectedPerson.DoneHitoKoukan();
			m_eNormalState = E_NormalState.E_PERSONCOMMAND;
			m_personCommand = null;
		}
	}

	void OrosuDoing()
	{
		// Each call moves the dropped partner toward its target square; on arrival it waits and
		// the state becomes E_TAIKI.
		if (m_pDoubleSelectedPerson.IsMoveToTarget)
		{
			m_pDoubleSelectedPerson.Taiki();
			m_eNormalState = E_NormalState.E_TAIKI;
		}
		else
		{
			m_pDoubleSelectedPerson.MoveToTargetMas();
		}
	}

	void DoubleDoing()
	{
		if (m_pSelectedPerson.IsMoveToTarget)
		{
			// The move flag is cleared before the cursor person takes the selected person as its
			// partner.
			m_pSelectedPerson.m_isMoveForDouble = false;
			m_pDoubleSelectedPerson.SetDoubleOn(m_pSelectedPerson, false);
			m_eNormalState = E_NormalState.E_TAIKI;
		}
		else
		{
			m_pSelectedPerson.MoveToTargetMas();
		}
	}

	void TripleDoing()
	{
		if (m_pSelectedPerson.IsMoveToTarget)
		{
			// If the mover already has a partner, that partner is first moved across as the target
			// person's double, and the mover is then attached as the third member.
			if (m_pSelectedPerson.PersonData.DoublePeople.Count > 0)
			{
				PersonScript nisei = m_pSelectedPerson.PersonData.DoublePeopleList[0];
				m_pSelectedPerson.SetDoubleOff();
				m_pDoubleSelectedPerson.SetDoubleOn(nisei, false);
			}
			m_pDoubleSelectedPerson.SetTripleOn(m_pSelectedPerson, false, false, m_pSelectedPerson.PersonData.GetFixedDouble);
			m_eNormalState = E_NormalState.E_TAIKI;
		}
		else
		{
			m_pSelectedPerson.MoveToTargetMas();
		}
	}

	/// <summary>
	/// Returns true only when the camera has stopped and every living person's HP matches its
	/// target. It handles one person at a time, the first in AllPeopleLive order, and moves the
	/// camera only when that person changes.
	/// </summary>
	bool HPMove()
	{
		if (GameStartScript.GCameraScript.IsMoveEnd())
		{
			if (GameStartScript.GD.AllPeopleLive(false).Any((PersonScript p) => !p.IsTargetHPSame))
			{
				PersonScript kaihukuTarget = GameStartScript.GD.AllPeopleLive(false).First((PersonScript p) => !p.IsTargetHPSame);
				if (kaihukuTarget != this.m_pKaihukuTarget)
				{
					this.m_pKaihukuTarget = kaihukuTarget;
					GameStartScript.GCameraScript.SetCameraTarget(this.m_pKaihukuTarget.MasData);
				}
				kaihukuTarget.HPMove();
				return false;
			}
			this.m_pKaihukuTarget = null;
			return true;
		}
		return false;
	}

	/// <summary>
	/// pSenkou attacks first if its weapon IsShatei(1); otherwise pKoukou does, with dwSouguu
	/// multiplied by 10 (2 becomes 20). If neither can, pKoukou waits and the state returns to
	/// E_NORMAL.
	/// </summary>
	public void SetAttack(PersonScript pKoukou, PersonScript pSenkou, int dwSouguu)
	{
		Attack attack;
		if (pSenkou.PersonData.EquipItem != null && pSenkou.PersonData.EquipItem.IsShatei(1, pSenkou))
		{
			attack = new AssemblyCSharp.Attack(pSenkou, pKoukou, E_NormalState.E_ATTACKCHOICE, 1, dwSouguu);
		}
		else if (pKoukou.PersonData.EquipItem != null && pKoukou.PersonData.EquipItem.IsShatei(1, pKoukou))
		{
			attack = new AssemblyCSharp.Attack(pKoukou, pSenkou, E_NormalState.E_ATTACKCHOICE, 1, dwSouguu * 10);
		}
		else
		{
			pKoukou.Taiki();
			m_eNormalState = E_NormalState.E_NORMAL;
			return;
		}
		attack.MovePredicate(ENormalState);
		// m_isPlayerTurn 1 hands the attack to the player flow. Otherwise the confused-CPU
		// controller takes it whenever it exists; if not, the CPU takes it on turn 0 and the NPC
		// on turn 2.
		if (this.GetStageData().m_isPlayerTurn == 1)
		{
			m_tAttack = attack;
			ENormalState = AssemblyCSharp.E_NormalState.E_ATTACK;
			return;
		}
		if (m_tKonranCpu != null)
		{
			// For computer-controlled attacks, the camera moves to pKoukou and SetMasDirectly
			// places it on its current square before the handoff.
			GameStartScript.GCameraScript.SetCameraTarget(pKoukou.MasData);
			pKoukou.SetMasDirectly(pKoukou.MasData, true, false);
			m_tKonranCpu.SetAttack(attack, pKoukou, pSenkou, pKoukou.MasData, pKoukou.PersonData.EquipItem);
			return;
		}
		if (m_tCpu != null && this.GetStageData().m_isPlayerTurn == 0)
		{
			GameStartScript.GCameraScript.SetCameraTarget(pKoukou.MasData);
			pKoukou.SetMasDirectly(pKoukou.MasData, true, false);
			m_tCpu.SetAttack(attack, pKoukou, pSenkou, pKoukou.MasData, pKoukou.PersonData.EquipItem);
			return;
		}
		if (m_tNPC != null && this.GetStageData().m_isPlayerTurn == 2)
		{
			GameStartScript.GCameraScript.SetCameraTarget(pKoukou.MasData);
			pKoukou.SetMasDirectly(pKoukou.MasData, true, false);
			m_tNPC.SetAttack(attack, pKoukou, pSenkou, pKoukou.MasData, pKoukou.PersonData.EquipItem);
		}
	}

	public List<SkillDisp> SkillDispList
	{
		get
		{
			return m_vtSkillDisp;
		}
	}

	AssemblyCSharp.MessageDisp GetStage16Clear()
	{
		// With fewer than five allies, the script depends on the ally with the checked ShortName:
		// Event22 if that ally is dead, Event21 if alive, Event20 if absent. Five or more allies
		// play the Clear script.
		if (GameStartScript.GD.AllMikataPeople.Count < 5)
		{
			if (GameStartScript.GD.AllMikataPeople.Any((PersonScript p) => p.ShortName == "パルスィ" && p.IsDead))
			{
				return new AssemblyCSharp.MessageDisp("data_stages/" + m_stageData.m_sSceneName + "/" + m_stageData.m_sSceneName + "_Event22", true);
			}
			if (GameStartScript.GD.AllMikataPeople.Any((PersonScript p) => p.ShortName == "パルスィ" && !p.IsDead))
			{
				return new AssemblyCSharp.MessageDisp("data_stages/" + m_stageData.m_sSceneName + "/" + m_stageData.m_sSceneName + "_Event21", true);
			}
			return new AssemblyCSharp.MessageDisp("data_stages/" + m_stageData.m_sSceneName + "/" + m_stageData.m_sSceneName + "_Event20", true);
		}
		else
		{
			return new AssemblyCSharp.MessageDisp("data_stages/" + m_stageData.m_sSceneName + "/" + m_stageData.m_sSceneName + "_Clear", true);
		}
	}
}
