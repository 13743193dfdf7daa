/*
 * Runs the enemy side's turn one frame at a time. While no action is selected, Move takes the
 * first eligible unit from GetPeopleList. It waits for that unit's move calculation, then asks
 * Think, which keeps a per-unit BaseCpuType across frames until it finishes thinking. Once an
 * action exists, RunAction walks the unit to its target Mas and hands it to one handler per action
 * kind. Each handler ends in CpuTaikiMove, which clears the selection, or, for the "獣" skill,
 * replaces it with a follow-up move. The static attacking flag is shared by every instance and is
 * cleared by ResetForReset.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace AssemblyCSharp
{
	public class CPU
	{
		/// <summary>
		/// Eligible units from the last GetPeopleList call; refreshed by Move while idle and filled
		/// lazily by IsEnd.
		/// </summary>
		private List<PersonScript> m_tPeople;
		private CPUAction m_pSelectedAction;
		/// <summary>
		/// Whether the selected unit was the attacker of Attack.LeftTurn in its last attack; passed
		/// on to the "獣" SkillDisp.
		/// </summary>
		private bool isLastLeft = false;
		private Attack m_tAttack;
		private StageScript m_tStageScript;
		/// <summary>
		/// Tracks whether the "CpuThinking" object is shown, so SetActiveObject runs only when that
		/// changes.
		/// </summary>
		private bool isthinking;
		/// <summary>
		/// Set when item use starts, so MochimonoUseMove is not started again while its message is
		/// still running.
		/// </summary>
		private bool m_isHPMove;
		/// <summary>
		/// True while the HP bar animates; Draw keeps drawing the HP move during this time.
		/// </summary>
		private bool m_isHPMove2;
		private MessageDisp m_tMessage;
		/// <summary>
		/// Remaining move cost of the chosen target Mas, saved when a "獣" attacker decides.
		/// CpuTaikiMove uses it as the second move.
		/// </summary>
		private int m_tmpRest;
		
		/// <summary>
		/// Thinkers still in progress, so Think can resume them on later frames.
		/// </summary>
		protected List<BaseCpuType> m_vtCpuActionList = new List<BaseCpuType> ();
		

		public CPU (StageScript tStageScript)
		{
			this.m_tStageScript = tStageScript;
		}
		
		private static bool m_isAttacking = false;
		public static bool IsAttacking {
			get {
				return m_isAttacking;
			}
		}
		public static void ResetForReset ()
		{
			CPU.m_isAttacking = false;
		}
		public bool IsAttackingState ()
		{
			return this.m_tAttack != null;
		}
		
		public CPUAction SelectedAction {
			get {
				return m_pSelectedAction;
			}
		}
		
		public Attack AttackObject {
			get {
				return m_tAttack;
			}
		}
		
		/// <summary>
		/// Reads through m_pSelectedAction, so it throws a NullReferenceException when no action is
		/// selected.
		/// </summary>
		public PersonScript SelectedPerson {
			get {
				return this.m_pSelectedAction.SelectedPerson;
			}
		}

		
		public void Draw ()
		{
			if (this.m_tAttack != null) {
				m_tAttack.Draw ();
			}
			if (this.m_tMessage != null) {
				this.m_tMessage.Draw ();
			}
			// && binds tighter than ||, so this draws while m_isHPMove2 is set or whenever the
			// selected action is a self item.
			if (this.m_isHPMove2 || this.m_pSelectedAction != null && this.m_pSelectedAction.ECpuAciton == E_CPUACTION.E_CPU_SELFITEM) {
				this.m_pSelectedAction.SelectedPerson.DrawHPMove ();
			}
		}

		protected bool IsCameraMoveEnd ()
		{
			// An inactive camera counts as having finished moving.
			if (GameStartScript.GCameraScript.gameObject.activeInHierarchy) {
				return GameStartScript.GCameraScript.IsMoveEnd ();
			}
			return true;
		}

		/// <summary>
		/// Keeps enemy units (IsMikata 0) that have not acted, are not Kizetsu or Konran and have
		/// no parent. Only the group of the first listed unit is returned, so groups act in turn.
		/// Example: A(g1), B(g2), C(g1) gives [A, C].
		/// </summary>
		protected virtual List<PersonScript> GetPeopleList ()
		{
			List<PersonScript> IDlist = GameStartScript.GD.AllTekiPeople (false).Where (p => p.PersonData.IsMikata == 0 && !p.PersonData.IsActionEnd && !p.PersonData.IsKizetsu && !p.PersonData.IsKonran && p.PersonData.ParentPerson == null).ToList ();
			List<string> GroupIDList = IDlist.Select (p => p.PersonData.TekiGroupID).Distinct ().ToList ();
			if (GroupIDList.Count > 0) {
				List<PersonScript> Grlist = IDlist.Where (p => p.PersonData.TekiGroupID == GroupIDList [0]).ToList ();
				return Grlist;
			}
			return IDlist;
		}

		/// <summary>
		/// Installs a ready Attack. Since m_tAttack is then non-null, CpuAttackMove steps this
		/// attack instead of building one.
		/// </summary>
		public void SetAttack (Attack attack, PersonScript pPerson, PersonScript targetPerson, Mas targetMas, Item buki)
		{
			this.m_pSelectedAction = new CPUAction (E_CPUACTION.E_CPU_ATTACK, pPerson, targetMas, targetPerson, buki);
			this.m_tAttack = attack;
			m_isAttacking = true;
		}

		
		public virtual void Move ()
		{
			if (this.m_pSelectedAction == null) {
				this.m_tPeople = GetPeopleList ();
				if (this.m_tPeople.Count > 0) {
					PersonScript pCpu = this.m_tPeople.First ();
					// Thinking starts only after the unit's move calculation ends; until then the
					// thinking indicator is shown.
					if (pCpu.IsMoveCalcEnd) {
						if (this.isthinking) {
							this.isthinking = false;
							GameStartScript.SetActiveObject (GameStartScript.GetGameObject ("CpuThinking").transform, false);
						}
						this.m_pSelectedAction = Think (pCpu);
						if (this.m_pSelectedAction != null) {
							// First requires the target Mas to be in MovableMas. The saved rest
							// cost later becomes the unit's second move.
							if (this.m_pSelectedAction.ECpuAciton == E_CPUACTION.E_CPU_ATTACK && !this.SelectedPerson.IsDead && !this.SelectedPerson.PersonData.IsKonran && !this.SelectedPerson.PersonData.IsKizetsu && this.m_pSelectedAction.SelectedPerson.HasSkill ("獣")) {
								this.m_tmpRest = this.m_pSelectedAction.SelectedPerson.MovableMas.First(m=>m == m_pSelectedAction.TargetMas).m_dwMoveRestCost;
							}
						}
						if (this.m_pSelectedAction != null) {
							if (m_pSelectedAction.SelectedPerson.IsCanSee ()) {
								if(GameStartScript.GCameraScript.CameraMasTarget != null){
									// The camera follows only a visible unit standing 4 or more
									// Mas (by GetKyori) from the current camera target.
									if(CommonFunctions.GetKyori (GameStartScript.GCameraScript.CameraMasTarget, m_pSelectedAction.SelectedPerson.MasData) >= 4){
										CursorScript.SetTargetCursorMas (m_pSelectedAction.SelectedPerson.MasData);
										GameStartScript.GCameraScript.SetCameraTarget (m_pSelectedAction.SelectedPerson.MasData);
									}
								}
							}
						}
					} else {
						if (!this.isthinking) {
							this.isthinking = true;
							GameStartScript.SetActiveObject (GameStartScript.GetGameObject ("CpuThinking").transform, true);
						}
					}
				}
			} else {
				RunAction(this.m_pSelectedAction);
			}
		}

		/// <summary>
		/// Works in three stages across frames: set the move target, call MoveToTargetMas each
		/// frame until IsMoveToTarget, then dispatch on the action kind.
		/// </summary>
		protected virtual void RunAction (CPUAction cpuAction)
		{
			if (cpuAction.SelectedPerson.TargetMasData != cpuAction.TargetMas) {
				cpuAction.SelectedPerson.SetMoveTarget (cpuAction.TargetMas);;
				if(GameStartScript.GStageScript.IsCanSeeForPlayer(cpuAction.TargetMas)){
					CursorScript.SetTargetCursorMas (cpuAction.TargetMas);
					GameStartScript.GCameraScript.SetCameraTarget (cpuAction.TargetMas);
				}
			}else if (cpuAction.SelectedPerson.IsMoveToTarget) {
				switch (cpuAction.ECpuAciton) {
				case E_CPUACTION.E_CPU_TAIKI:
					CpuTaikiMove (cpuAction);
					break;
				case E_CPUACTION.E_CPU_MOVE:
					CpuTaikiMove (cpuAction);
					break;
				case E_CPUACTION.E_CPU_ATTACK:
					CpuAttackMove (cpuAction);
					break;
				case E_CPUACTION.E_CPU_CHIRYOU:
					CpuChiryouMove (cpuAction);
					break;
				case E_CPUACTION.E_CPU_SELFITEM:
					// Self item use waits for the camera to stop first.
					if (GameStartScript.GCameraScript.IsMoveEnd ()) {
						CpuSelfChiryouMove (cpuAction);
					}
					break;
				}
			} else {
				cpuAction.SelectedPerson.MoveToTargetMas ();
			}
		}
		
		/// <summary>
		/// Ends the unit's action. A child also ends its parent. A "獣" attacker with rest left gets
		/// a second move: OriginalIdou is saved in TmpIdou and replaced by the rest, and the
		/// selection becomes E_CPU_MOVE. That move later comes back here with IsKemonoReAction set
		/// and falls to Taiki.
		/// </summary>
		protected void CpuTaikiMove (CPUAction cpuAction)
		{
			if (this.m_pSelectedAction.SelectedPerson.PersonData.IsChild) {
				this.m_tStageScript.SkillDispList.Clear ();
				cpuAction.SelectedPerson.Taiki ();
				cpuAction.SelectedPerson.PersonData.ParentPerson.Taiki ();
			} else if (!this.m_pSelectedAction.SelectedPerson.IsKemonoReAction && this.m_pSelectedAction.ECpuAciton == E_CPUACTION.E_CPU_ATTACK && !this.SelectedPerson.IsDead && this.m_pSelectedAction.SelectedPerson.HasSkill ("獣") && !this.m_pSelectedAction.SelectedPerson.PersonData.IsKizetsu && !this.m_pSelectedAction.SelectedPerson.PersonData.IsFuuin && m_pSelectedAction.SelectedPerson.PersonData.ActionEndTurnNum == 0) {
				this.m_pSelectedAction.SelectedPerson.RestIdou = this.m_tmpRest;
				if (this.m_pSelectedAction.SelectedPerson.RestIdou > 0) {
					this.m_tStageScript.SkillDispList.Add (new SkillDisp ("スキル獣", this.m_pSelectedAction.SelectedPerson, "獣", this.isLastLeft, this.m_tStageScript.SkillDispList.Count));
					this.m_pSelectedAction.SelectedPerson.PersonData.TmpIdou = this.m_pSelectedAction.SelectedPerson.PersonData.OriginalIdou;
					this.m_pSelectedAction.SelectedPerson.PersonData.OriginalIdou = this.m_pSelectedAction.SelectedPerson.RestIdou;
					this.m_pSelectedAction.SelectedPerson.IsKemonoReAction = true;
					this.m_pSelectedAction.SelectedPerson.SetMoveCalc2 ();
			
					PersonScript pCpu = m_pSelectedAction.SelectedPerson;
					BaseCpuType cpu = new CpuType_A(pCpu);
					List<PersonScript> targetList = cpu.GetTargetUnitList();

					List<Mas> jiyuImas = pCpu.MovableMas.Where(m=>pCpu.IsMovableMas(m, true) && pCpu.IsMasNonePeople(m)).ToList();
					Mas tmpMas = pCpu.MasData;
					if (jiyuImas.Count > 0 && targetList.Count > 0) {
						// Chooses the free Mas whose nearest target is farthest. Example: nearest
						// targets 2 and 5 away pick the second. With no free Mas or no targets,
						// the unit stays put.
						tmpMas = jiyuImas.OrderByDescending (m => targetList.Min(p=>CommonFunctions.GetKyori(p.MasData , m))).First ();
					}
					this.m_pSelectedAction = new CPUAction (E_CPUACTION.E_CPU_MOVE, pCpu, tmpMas, null, null);
					// Returns without clearing, so the next frames carry out the follow-up move.
					return;
				}
				// Rest was 0, so the unit simply waits.
				this.m_tStageScript.SkillDispList.Clear ();
				cpuAction.SelectedPerson.Taiki ();
			} else {
				this.m_tStageScript.SkillDispList.Clear ();
				cpuAction.SelectedPerson.Taiki ();

			}
			// Clearing the selection lets the next Move pick another unit.
			this.m_pSelectedAction = null;
		}

		/// <summary>
		/// On the first frame it equips the chosen weapon if needed and builds the Attack. The
		/// distance is measured from TargetMas to the target's TargetMasData. The attack is stepped
		/// each frame until IsEnd.
		/// </summary>
		protected void CpuAttackMove (CPUAction cpuAction)
		{
			if (this.m_tAttack == null) {
				if (SelectedPerson.PersonData.EquipItem != cpuAction.TargetBuki) {
					SelectedPerson.Equip (cpuAction.TargetBuki);
				}
				int dwKyori = CommonFunctions.GetKyori (cpuAction.TargetMas, cpuAction.TargetPerson.TargetMasData);
				this.m_tAttack = new Attack (cpuAction.SelectedPerson, cpuAction.TargetPerson, E_NormalState.E_ATTACKCHOICE, dwKyori, 0);
				m_isAttacking = true;
			}
			this.m_tAttack.Move ();
			if (m_tAttack.IsEnd) {
				// Read before FinalizeAttack and before m_tAttack is cleared.
				isLastLeft = Attack.LeftTurn != null && Attack.LeftTurn.AttackPerson == SelectedPerson;
				m_tAttack.FinalizeAttack ();
				if (m_tAttack.IsCpuKoutai() && !m_tAttack.IsChiryou && m_tAttack.KoutaiPerson != null) {
					CommonFunctions.SetDoubleOrTripleKoutai2 (this.m_tAttack.KoutaiPerson);
				}
				this.m_tAttack = null;
				NGUI2D.UpdateDrawOff ();
				CpuTaikiMove (cpuAction);
				m_isAttacking = false;
			}
		}

		protected void CpuChiryouMove (CPUAction cpuAction)
		{
			// Also rebuilds when the existing attack is not a healing one.
			if (m_tAttack == null || m_tAttack.IsChiryou == false) {
				if (SelectedPerson.PersonData.EquipItem != cpuAction.TargetBuki) {
					SelectedPerson.Equip (cpuAction.TargetBuki);
				}
				int dwKyori = CommonFunctions.GetKyori (cpuAction.TargetMas, cpuAction.TargetPerson.TargetMasData);
				m_tAttack = new Attack (cpuAction.SelectedPerson, cpuAction.TargetPerson, E_NormalState.E_CHIRYOUCHOICE, dwKyori, 0);
				m_isAttacking = true;
			}
			m_tAttack.Move ();
			if (m_tAttack.IsEnd) {
				m_tAttack.FinalizeAttack ();
				m_tAttack = null;
				NGUI2D.UpdateDrawOff ();
				CpuTaikiMove (cpuAction);
				m_isAttacking = false;
			}
		}

		/// <summary>
		/// Starts item use, which fills m_tMessage by ref. It then animates HP once the camera
		/// stops, until IsTargetHPSame. Next it steps the message until IsEnd, and finally resets
		/// and ends the action.
		/// </summary>
		protected void CpuSelfChiryouMove (CPUAction cpuAction)
		{
			if (this.m_tMessage == null && !this.m_isHPMove) {
				StageScript.MochimonoUseMove (ref this.m_tMessage, cpuAction.TargetBuki, cpuAction.SelectedPerson, true, false);
				m_isHPMove = true;
				m_isHPMove2 = true;
			}
			if (m_isHPMove2 && GameStartScript.GCameraScript.IsMoveEnd ()) {
				cpuAction.SelectedPerson.HPMove ();
				if (cpuAction.SelectedPerson.IsTargetHPSame) {
					m_isHPMove2 = false;
					NGUI2D.UpdateDrawOff ();
				}
			} else if (this.m_tMessage != null && !this.m_tMessage.IsEnd) {
				this.m_tMessage.Move ();
			} else {
				this.m_tMessage = null;
				this.m_isHPMove = false;
				NGUI2D.UpdateDrawOff ();
				this.CpuTaikiMove (cpuAction);
			}
		}

		public bool IsEnd {
			get {
				if (this.m_tPeople == null) {
					this.m_tPeople = GetPeopleList ();
				}
				// Reflects the cached list, which Move refreshes only while no action is selected.
				return this.m_tPeople.Count == 0;
			}
		}

		private BaseCpuType GetCpuType(PersonScript p){
			if (this.m_vtCpuActionList.Any (c => c.IsSameCpu (p))) {
				return this.m_vtCpuActionList.First (c => c.IsSameCpu (p));
			}
			return null;
		}
		
		/// <summary>
		/// Creates a thinker for the unit if none is stored: CpuType_Z for E_TYPE_Z, otherwise
		/// CpuType_A. Calls Think once per call until IsThinkEnd, then drops it and returns its
		/// action. Null makes Move try again next frame.
		/// </summary>
		protected virtual CPUAction Think (PersonScript p)
		{
			BaseCpuType cpu = GetCpuType (p);
			if (cpu == null) {
				switch (p.PersonData.CpuType) {
				case E_CPUTYPE.E_TYPE_Z:
					cpu = new CpuType_Z (p);
					break;
				default:
					cpu = new CpuType_A (p);
					break;
				}
				this.m_vtCpuActionList.Add (cpu);
			}

			if (cpu != null) {
				if (!cpu.IsThinkEnd) {
					cpu.Think ();
				}
				if (cpu.IsThinkEnd) {
					this.m_vtCpuActionList.Remove (cpu);
					return cpu.CpuAction;
				}
			}
			return null;
		}

	}
}
