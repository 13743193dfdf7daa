/*
 * Base of the CPU unit thinking: derived classes implement Think, and the helpers here build
 * candidate lists by simulating every reachable standing square, visible target and usable item,
 * then pick an action by one attack or move policy. SetAttackData, SetChiryouData and
 * SetAttackedData turn Attack simulations into AttackRate entries; the ThinkForAttack_ policies
 * choose from m_vtAttackDataList, and the move policies pick a destination by straight distance or
 * by a computed route, depending on the stage. Each chosen action is written into the shared
 * fields m_eCpuAction, m_targetMas, m_pTargetPerson and m_useBuki. ThinkForEscape reads
 * m_vtAttackedDataList, so SetAttackedData must run first for threatened squares to be avoided.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public abstract class BaseCpuType
	{
		/// <summary>
		/// Candidate attacks filled by SetAttackData: one entry per target, standing square and
		/// weapon. The ThinkForAttack_ policies choose from it, and SetLimitedActionsOrDone may
		/// replace it with a narrowed list.
		/// </summary>
		protected List<AttackRate> m_vtAttackDataList = new List<AttackRate>();

		/// <summary>
		/// Filled by SetAttackedData: for each square the CPU can move to that some enemy can
		/// reach, the single strongest incoming attack, keyed by TargetMas.
		/// </summary>
		protected List<AttackRate> m_vtAttackedDataList = new List<AttackRate>();

		/// <summary>
		/// Healing candidates built by SetChiryouData, one entry per ally, standing square and
		/// healing item.
		/// </summary>
		protected List<AttackRate> m_VtChiryouDataList = new List<AttackRate>();

		protected List<CPUAction> m_vtCpuActions;

		/// <summary>
		/// The unit this AI decides for; every simulation and move check is made from its data.
		/// </summary>
		protected PersonScript m_pCpu;

		/// <summary>
		/// IsThinkEnd reports true as soon as this is non-null.
		/// </summary>
		protected CPUAction m_tCpuAction;
		//思考関連変数 (start)
		protected E_CPUACTION m_eCpuAction;

		/// <summary>
		/// Destination square of the decided action; the constructor starts it at the unit's
		/// current square, so an untouched value means staying put.
		/// </summary>
		protected Mas m_targetMas;

		protected PersonScript m_pTargetPerson;

		protected Item m_useBuki;

		//思考関連変数 (end)

		//abstract Method
		public abstract void Think();

		/// <summary>
		/// Sets the initial destination to the unit's current square, so the unit does not move
		/// until a policy changes it.
		/// </summary>
		public BaseCpuType(PersonScript pCpu)
		{
			this.m_pCpu = pCpu;
			this.m_targetMas = this.m_pCpu.MasData;
		}

		public bool IsSameCpu(PersonScript p)
		{
			return this.m_pCpu == p;
		}

		public bool IsThinkEnd
		{
			get
			{
				return this.m_tCpuAction != null;
			}
		}

		public List<AttackRate> AttackDataList
		{
			get
			{
				return this.m_vtAttackDataList;
			}
		}

		public CPUAction CpuAction
		{
			get
			{
				return this.m_tCpuAction;
			}
		}

		/// <summary>
		/// Live people whose IsMikata value equals the CPU's, the CPU itself included;
		/// SetChiryouData removes it separately.
		/// </summary>
		protected virtual List<PersonScript> GetMikataUnitList()
		{
			return Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(GameStartScript.GD.AllPeopleLive(true), (PersonScript p) => this.m_pCpu.PersonData.IsMikata == p.PersonData.IsMikata));
		}

		/// <summary>
		/// People the CPU may attack, keeping only those that are not in stealth and for whom
		/// IsSenpukuCanSee(0) returns 1.
		/// </summary>
		public virtual List<PersonScript> GetTargetUnitList()
		{
			// For IsMikata 0 or 3 any live person with a different IsMikata value counts as a
			// target; every other side uses the AllTekiPeople list instead.
			if (this.m_pCpu.PersonData.IsMikata == 0 || this.m_pCpu.PersonData.IsMikata == 3)
			{
				return Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(GameStartScript.GD.AllPeopleLive(true), (PersonScript p) => this.m_pCpu.PersonData.IsMikata != p.PersonData.IsMikata && !p.Stealth && p.IsSenpukuCanSee(0) == 1));
			}
			return Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(GameStartScript.GD.AllTekiPeople(true), (PersonScript p) => !p.Stealth && p.IsSenpukuCanSee(0) == 1));
		}

		/// <summary>
		/// For each ally standing in the CPU's ChiryouMas, it tries each free square within the
		/// healing range of that ally and each equipable healing item that reaches that distance
		/// and is needed on that ally. Each combination is simulated as an Attack in the
		/// healing-thinking state.
		/// </summary>
		protected virtual void SetChiryouData()
		{
			List<PersonScript> list = Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(this.GetMikataUnitList(), (PersonScript p) => !p.PersonData.IsChild && p != this.m_pCpu && this.m_pCpu.ChiryouMas.Contains(p.MasData)));
			list.ForEach(delegate(PersonScript pTarget)
			{
				List<Mas> list2 = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(this.m_pCpu.MovableMas, (Mas m) => CommonFunctions.GetKyori(m, pTarget.MasData) >= this.m_pCpu.MinChiryouShatei && CommonFunctions.GetKyori(m, pTarget.MasData) <= this.m_pCpu.MaxChiryouShatei && pTarget.IsMovableMas(m, true) && this.m_pCpu.IsMasNonePeople(m)));
				list2.ForEach(delegate(Mas mas)
				{
					int dwKyori = CommonFunctions.GetKyori(mas, pTarget.MasData);
					// Example: with MinChiryouShatei 1 and MaxChiryouShatei 2, a square two tiles
					// from the ally passes the square filter, and only items whose IsShatei
					// accepts 2 survive here.
					List<Item> list3 = Enumerable.ToList<Item>(Enumerable.Where<Item>(this.m_pCpu.PersonData.ItemChiryouList, (Item it) => this.m_pCpu.IsEquipable(it) && it.IsShatei(dwKyori, this.m_pCpu) && it.IsNeededUseForTarget(this.m_pCpu, pTarget)));
					list3.ForEach(delegate(Item itm)
					{
						// Equipping before building the Attack lets the simulation use this item's
						// stats; the CPU keeps whatever item was tried last.
						this.m_pCpu.Equip(itm);
						Attack atk = new Attack(this.m_pCpu, pTarget, E_NormalState.E_CPU_THINKING_CHIRYOU, CommonFunctions.GetKyori(pTarget.MasData, mas), 0);
						AttackRate item = new AttackRate(atk, pTarget, mas, itm);
						this.m_VtChiryouDataList.Add(item);
					});
				});
			});
		}

		/// <summary>
		/// Same nesting as SetChiryouData but for enemies: each visible target in AttackableMas,
		/// each free square the CPU can stand on within MinShatei..MaxShatei of it, then each
		/// equipable non-healing weapon whose IsShatei accepts that exact distance.
		/// </summary>
		protected virtual void SetAttackData()
		{
			List<PersonScript> list = Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(this.GetTargetUnitList(), (PersonScript p) => !p.PersonData.IsChild && this.m_pCpu.AttackableMas.Contains(p.MasData)));
			list.ForEach(delegate(PersonScript pTarget)
			{
				List<Mas> list2 = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(this.m_pCpu.MovableMas, (Mas m) => CommonFunctions.GetKyori(m, pTarget.MasData) >= this.m_pCpu.MinShatei && CommonFunctions.GetKyori(m, pTarget.MasData) <= this.m_pCpu.MaxShatei && this.m_pCpu.IsMovableMas(m, true) && this.m_pCpu.IsMasNonePeople(m)));
				list2.ForEach(delegate(Mas mas)
				{
					int dwKyori = CommonFunctions.GetKyori(mas, pTarget.MasData);
					List<Item> list3 = Enumerable.ToList<Item>(Enumerable.Where<Item>(this.m_pCpu.PersonData.ItemBukiList, (Item it) => this.m_pCpu.IsEquipable(it) && !it.IsChiryou && it.IsShatei(dwKyori, this.m_pCpu)));
					list3.ForEach(delegate(Item itm)
					{
						this.m_pCpu.Equip(itm);
						// The distance passed in is measured from the standing square, not from
						// the CPU's current square, so the simulation reflects attacking after the
						// move.
						Attack atk = new Attack(this.m_pCpu, pTarget, E_NormalState.E_CPU_THINKING, CommonFunctions.GetKyori(pTarget.MasData, mas), 0);
						AttackRate item = new AttackRate(atk, pTarget, mas, itm);
						this.m_vtAttackDataList.Add(item);
					});
				});
			});
		}

		/// <summary>
		/// Builds a threat map: for each square the CPU could move to, it checks every non-gate
		/// target whose AttackableMas covers it, every square that target can move to within its
		/// own range, and every weapon it could use there. Only the attack with the highest
		/// SenkouAttackTotalNum is kept for each square.
		/// </summary>
		protected virtual void SetAttackedData()
		{
			List<PersonScript> targetPeopleList = this.GetTargetUnitList();
			this.m_pCpu.MovableMas.ForEach(delegate(Mas mvMas)
			{
				Attack max = null;
				AttackRate atkRate = null;
				// AttackableMas is null-checked because some targets may have no attack area
				// computed.
				List<PersonScript> list = Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(targetPeopleList, (PersonScript p) => p.IsGateKind == 0 && p.AttackableMas != null && p.AttackableMas.Contains(mvMas)));
				list.ForEach(delegate(PersonScript atkP)
				{
					List<Mas> list2 = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(atkP.MovableMas, (Mas mas) => CommonFunctions.GetKyori(mas, mvMas) <= atkP.MaxShatei && CommonFunctions.GetKyori(mas, mvMas) >= atkP.MinShatei));
					list2.ForEach(delegate(Mas mas)
					{
						int dwKyori = CommonFunctions.GetKyori(mas, mvMas);
						// Candidate weapons come from the attacker's own ItemBukiList and equip
						// rules; the attacker is then equipped with each of them to build the
						// Attack.
						List<Item> list3 = Enumerable.ToList<Item>(Enumerable.Where<Item>(atkP.PersonData.ItemBukiList, (Item it) => atkP.IsEquipable(it) && it.IsShatei(dwKyori, atkP)));
						// The attacker's current item is saved here and restored after the loop,
						// so trying weapons does not change what it has equipped.
						Item equipItem = atkP.PersonData.EquipItem;
						list3.ForEach(delegate(Item item)
						{
							atkP.Equip(item);
							Attack attack = new Attack(atkP, this.m_pCpu, E_NormalState.E_CPU_THINKING, CommonFunctions.GetKyori(mvMas, mas), 0);
							// Strict comparison keeps the first attack found on ties; e.g. totals
							// 8, 12, 12 leave the first 12.
							if (max == null || max.SenkouAttackTotalNum < attack.SenkouAttackTotalNum)
							{
								max = attack;
								atkRate = new AttackRate(max, atkP, mvMas, item);
							}
						});
						atkP.Equip(equipItem);
					});
				});
				// Squares that no enemy can hit add no entry, so only threatened squares appear in
				// the list.
				if (atkRate != null)
				{
					this.m_vtAttackedDataList.Add(atkRate);
				}
			});
		}

		/// <summary>
		/// Dispatches to one attack policy; a true result means an attack was recorded in the
		/// action fields. 高AI and 静止攻撃 return false without choosing.
		/// </summary>
		public virtual bool ThinkForAttack(E_CPU_AI_ATTACK eCpuAiAttack)
		{
			switch (eCpuAiAttack)
			{
			case E_CPU_AI_ATTACK.E_AI_ATTACK_突撃:
				return this.ThinkForAttack_突撃();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_ランダム:
				return this.ThinkForAttack_ランダム();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_ダメージ:
				return this.ThinkForAttack_ダメージ();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_トドメ:
				return this.ThinkForAttack_トドメ();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_粘着:
				return this.ThinkForAttack_粘着();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_必殺:
				return this.ThinkForAttack_必殺();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_特効:
				return this.ThinkForAttack_特効();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_状態変化:
				return this.ThinkForAttack_状態変化();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_無害:
				return this.ThinkForAttack_無害();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_命中:
				return this.ThinkForAttack_命中();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_無抵抗:
				return this.ThinkForAttack_無抵抗();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_ダメージ差:
				return this.ThinkForAttack_ダメージ差();
			case E_CPU_AI_ATTACK.E_AI_ATTACK_高AI:
			case E_CPU_AI_ATTACK.E_AI_ATTACK_静止攻撃:
				break;
			default:
				// An unknown value logs and pauses the editor; if it is 0 and matched no case
				// above, the damage policy is used as a fallback.
				Debug.Log("no cpu type:" + eCpuAiAttack);
				Debug.Break();
				if (eCpuAiAttack == 0)
				{
					return this.ThinkForAttack_ダメージ();
				}
				break;
			}
			return false;
		}

		/// <summary>
		/// Copies the chosen entry into the shared action fields that describe the decided attack.
		/// </summary>
		protected void SetAttackActionData(AttackRate attackRate)
		{
			this.m_eCpuAction = E_CPUACTION.E_CPU_ATTACK;
			this.m_targetMas = attackRate.TargetMas;
			this.m_pTargetPerson = attackRate.TargetPerson;
			this.m_useBuki = attackRate.UseItem;
		}

		/// <summary>
		/// Same as SetAttackActionData but marks the action as healing.
		/// </summary>
		protected void SetChiryouActionData(AttackRate attackRate)
		{
			this.m_eCpuAction = E_CPUACTION.E_CPU_CHIRYOU;
			this.m_targetMas = attackRate.TargetMas;
			this.m_pTargetPerson = attackRate.TargetPerson;
			this.m_useBuki = attackRate.UseItem;
		}

		/// <summary>
		/// Picks the first entry whose target is nearest to the CPU's current square, not to the
		/// standing square; returns false when there are no candidates.
		/// </summary>
		protected virtual bool ThinkForAttack_突撃()
		{
			if (this.m_vtAttackDataList.Count <= 0)
			{
				return false;
			}
			// Minimum over targets of the distance from the CPU; e.g. targets at 4, 2, 2 give 2,
			// and First then takes the earliest entry with 2.
			int dwMaxDamageDiff = Enumerable.Min<AttackRate>(this.m_vtAttackDataList, (AttackRate a) => CommonFunctions.GetKyori(this.m_pCpu.MasData, a.TargetPerson.MasData));
			AttackRate attackRate = Enumerable.First<AttackRate>(this.m_vtAttackDataList, (AttackRate a) => CommonFunctions.GetKyori(this.m_pCpu.MasData, a.TargetPerson.MasData) == dwMaxDamageDiff);
			this.SetAttackActionData(attackRate);
			return true;
		}

		protected virtual bool ThinkForAttack_ランダム()
		{
			// Integer Random.Range excludes the upper bound, so the index runs from 0 to Count-1;
			// the list must hold at least one entry.
			int num = UnityEngine.Random.Range(0, this.m_vtAttackDataList.Count);
			AttackRate attackRate = this.m_vtAttackDataList[num];
			this.SetAttackActionData(attackRate);
			return true;
		}

		protected virtual bool ThinkForAttack_ダメージ()
		{
			// Highest total damage of the CPU's attack; OrderByDescending is stable, so ties keep
			// list order. First needs a non-empty list.
			AttackRate attackData = Enumerable.First<AttackRate>(Enumerable.OrderByDescending<AttackRate, int>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.SenkouAttackTotalNum));
			this.SetAttackActionData(attackData);
			return true;
		}

		protected virtual bool ThinkForAttack_必殺()
		{
			// Chooses the entry with the highest critical rate from the sampled turn.
			AttackRate attackData = Enumerable.First<AttackRate>(Enumerable.OrderByDescending<AttackRate, float>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.SenkouAttackTurnSample.HissatsuRate));
			this.SetAttackActionData(attackData);
			return true;
		}

		protected virtual bool ThinkForAttack_命中()
		{
			// Chooses the entry with the highest displayed hit rate.
			AttackRate attackData = Enumerable.First<AttackRate>(Enumerable.OrderByDescending<AttackRate, float>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.SenkouAttackTurnSample.DispMeichuuRate));
			this.SetAttackActionData(attackData);
			return true;
		}

		protected virtual bool ThinkForAttack_ダメージ差()
		{
			// Chooses the entry with the largest TotalDiff value.
			AttackRate attackData = Enumerable.First<AttackRate>(Enumerable.OrderByDescending<AttackRate, int>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.TotalDiff));
			this.SetAttackActionData(attackData);
			return true;
		}

		/// <summary>
		/// Narrows the choice to atkList: one entry is taken directly; several replace
		/// m_vtAttackDataList and, unless HasKanarazuAttackAi is true, the largest TotalDiff is
		/// taken. With that AI the narrowed list is left for a later policy and false is returned.
		/// </summary>
		protected bool SetLimitedActionsOrDone(List<AttackRate> atkList, bool isOnly)
		{
			if (atkList.Count == 1)
			{
				AttackRate attackData = atkList[0];
				this.SetAttackActionData(attackData);
				return true;
			}
			if (atkList.Count > 0)
			{
				this.m_vtAttackDataList = atkList;
				if (!this.m_pCpu.HasKanarazuAttackAi())
				{
					AttackRate attackData2 = Enumerable.First<AttackRate>(Enumerable.OrderByDescending<AttackRate, int>(this.m_vtAttackDataList, (AttackRate ar) => ar.AttackData.TotalDiff));
					this.SetAttackActionData(attackData2);
					return true;
				}
			}
			else if (isOnly)
			{
				// With isOnly and no matches the candidate list is emptied, so later policies find
				// nothing to attack.
				this.m_vtAttackDataList = atkList;
			}
			return false;
		}

		/// <summary>
		/// Attacks only the person named by TargetPersonString; when no attack on them is chosen,
		/// it records their square as the move target and tries to move there, still returning
		/// false.
		/// </summary>
		protected virtual bool ThinkForAttack_粘着()
		{
			PersonScript personData = GameStartScript.GD.GetPersonData(this.m_pCpu.PersonData.TargetPersonString);
			if (personData != null)
			{
				List<AttackRate> atkList = Enumerable.ToList<AttackRate>(Enumerable.Where<AttackRate>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.KoukouPerson == personData));
				bool flag = this.SetLimitedActionsOrDone(atkList, true);
				if (flag)
				{
					return true;
				}
				this.m_pCpu.PersonData.m_cpuMasTarget = personData.MasData;
				this.ThinkForMove(E_CPU_AI_MOVE.E_AI_MOVE_指定地点移動);
			}
			return false;
		}

		protected virtual bool ThinkForAttack_トドメ()
		{
			// Entries whose damage total reaches the target's TargetHP; e.g. TargetHP 7 with a
			// total of 7 passes.
			List<AttackRate> list = Enumerable.ToList<AttackRate>(Enumerable.Where<AttackRate>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.KoukouPerson.PersonData.TargetHP <= a.AttackData.SenkouAttackTotalNum));
			return list.Count > 0 && this.SetLimitedActionsOrDone(list, false);
		}

		protected virtual bool ThinkForAttack_状態変化()
		{
			// Entries whose weapon name CommonFunctions.IsJoutaiHenkaBuki accepts.
			List<AttackRate> list = Enumerable.ToList<AttackRate>(Enumerable.Where<AttackRate>(this.m_vtAttackDataList, (AttackRate a) => CommonFunctions.IsJoutaiHenkaBuki(a.AttackData.SenkouPersonBukiName)));
			return list.Count > 0 && this.SetLimitedActionsOrDone(list, false);
		}

		protected virtual bool ThinkForAttack_特効()
		{
			List<AttackRate> list = Enumerable.ToList<AttackRate>(Enumerable.Where<AttackRate>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.SenkouAttackTurnSample.IsTokkou()));
			return list.Count > 0 && this.SetLimitedActionsOrDone(list, false);
		}

		protected virtual bool ThinkForAttack_無抵抗()
		{
			// Entries where the target's counter-attack total is 0, so the CPU takes no return
			// damage.
			List<AttackRate> list = Enumerable.ToList<AttackRate>(Enumerable.Where<AttackRate>(this.m_vtAttackDataList, (AttackRate a) => a.AttackData.KoukouAttackTotalNum == 0));
			return list.Count > 0 && this.SetLimitedActionsOrDone(list, false);
		}

		/// <summary>
		/// Returns false without choosing, so no attack is made under this policy.
		/// </summary>
		protected virtual bool ThinkForAttack_無害()
		{
			return false;
		}

		/// <summary>
		/// Dispatches to one move policy; 静止 returns true without changing the action fields, so
		/// the unit keeps its current square.
		/// </summary>
		protected virtual bool ThinkForMove(E_CPU_AI_MOVE eCpuAiMove)
		{
			switch (eCpuAiMove)
			{
			case E_CPU_AI_MOVE.E_AI_MOVE_突撃:
				return this.ThinkMoveToNearestTarget();
			case E_CPU_AI_MOVE.E_AI_MOVE_指定地点移動:
			{
				// Without a named person the stored square m_cpuMasTarget is used; otherwise the
				// named person must exist and be alive.
				if (string.IsNullOrEmpty(this.m_pCpu.PersonData.TargetPersonString))
				{
					return this.ThinkMoveToTheTarget(this.m_pCpu.PersonData.m_cpuMasTarget);
				}
				PersonScript personData = GameStartScript.GD.GetPersonData(this.m_pCpu.PersonData.TargetPersonString);
				return personData != null && !personData.IsDead && this.ThinkMoveToTheTargetPerson(this.m_pCpu.PersonData.TargetPersonString);
			}
			case E_CPU_AI_MOVE.E_AI_MOVE_静止:
				return true;
			case E_CPU_AI_MOVE.E_AI_MOVE_回避:
				return this.ThinkForEscape();
			case E_CPU_AI_MOVE.E_AI_MOVE_集団:
			case E_CPU_AI_MOVE.E_AI_MOVE_集団2:
			case E_CPU_AI_MOVE.E_AI_MOVE_護衛:
			{
				PersonScript personData2 = GameStartScript.GD.GetPersonData(this.m_pCpu.PersonData.TargetPersonString);
				return personData2 != null && !personData2.IsDead && this.ThinkMoveToTheTargetPerson(this.m_pCpu.PersonData.TargetPersonString);
			}
			default:
				return false;
			}
		}

		/// <summary>
		/// Moves toward the named person's TargetMasData, but only if the person is found and
		/// IsCanSee is true.
		/// </summary>
		protected virtual bool ThinkMoveToTheTargetPerson(string sName)
		{
			PersonScript personData = GameStartScript.GD.GetPersonData(sName, true);
			return personData != null && personData.IsCanSee() && this.ThinkMoveToTheTarget(personData.TargetMasData);
		}

		/// <summary>
		/// On the simple route it picks at random among the free movable squares at the least
		/// straight distance to targetMas. Otherwise it asks for a route, reverses it and takes the
		/// first reachable square from GetTargetMasFromVtRoot. Returns false for a null target or
		/// when no square is found.
		/// </summary>
		protected virtual bool ThinkMoveToTheTarget(Mas targetMas)
		{
			if (targetMas != null)
			{
				if (this.IsSimpleRoot())
				{
					List<Mas> list = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(this.m_pCpu.MovableMas, (Mas m) => this.m_pCpu.IsMovableMas(m, true) && this.m_pCpu.IsMasNonePeople(m)));
					if (list.Count > 0)
					{
						int minKyori = Enumerable.Min<Mas>(list, (Mas m) => CommonFunctions.GetKyori(m, targetMas));
						List<Mas> list2 = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(list, (Mas m) => CommonFunctions.GetKyori(m, targetMas) == minKyori));
						if (list2.Count > 0)
						{
							// Example: free squares at distances 3, 2, 2, 5 keep the two at 2, and
							// one of them is chosen at random.
							this.m_targetMas = list2[UnityEngine.Random.Range(0, list2.Count)];
							this.m_eCpuAction = E_CPUACTION.E_CPU_MOVE;
							return true;
						}
					}
				}
				else
				{
					List<Mas> rootToTargetForCpu = this.m_pCpu.GetRootToTargetForCpu(targetMas);
					if (rootToTargetForCpu != null && rootToTargetForCpu.Count > 0)
					{
						rootToTargetForCpu.Reverse();
						this.m_targetMas = this.GetTargetMasFromVtRoot(rootToTargetForCpu);
						this.m_eCpuAction = E_CPUACTION.E_CPU_MOVE;
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Picks the square farthest from the nearest target among squares that are empty or hold
		/// the CPU and carry no entry in m_vtAttackedDataList. If none qualify, the farthest free
		/// square is used, and failing that the current square. Always returns true and clears the
		/// target person and weapon.
		/// </summary>
		protected virtual bool ThinkForEscape()
		{
			List<PersonScript> targetUnitList = this.GetTargetUnitList();
			List<Mas> list = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(this.m_pCpu.MovableMas, (Mas mas) => (GameStartScript.GD.GetParentPersonData(mas, false, false, true) == null || GameStartScript.GD.GetParentPersonData(mas, false, false, true) == this.m_pCpu) && !Enumerable.Any<AttackRate>(this.m_vtAttackedDataList, (AttackRate atk) => atk.TargetMas == mas)));
			if (list.Count > 0)
			{
				// Ordering by the minimum distance to any target puts first the square whose
				// closest enemy is farthest away.
				Mas targetMas = Enumerable.First<Mas>(Enumerable.OrderByDescending<Mas, int>(list, (Mas mas) => CommonFunctions.GetMinKyoriFromPeople(mas, targetUnitList)));
				this.m_targetMas = targetMas;
			}
			else
			{
				List<Mas> list2 = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(this.m_pCpu.MovableMas, (Mas mas) => this.m_pCpu.IsMovableMas(mas, true) && this.m_pCpu.IsMasNonePeople(mas)));
				if (list2.Count > 0)
				{
					Mas targetMas2 = Enumerable.First<Mas>(Enumerable.OrderByDescending<Mas, int>(list2, (Mas mas) => CommonFunctions.GetMinKyoriFromPeople(mas, targetUnitList)));
					this.m_targetMas = targetMas2;
				}
				else
				{
					this.m_targetMas = this.m_pCpu.MasData;
				}
			}
			this.m_eCpuAction = E_CPUACTION.E_CPU_MOVE;
			this.m_pTargetPerson = null;
			this.m_useBuki = null;
			return true;
		}

		/// <summary>
		/// Stages "5", "9", "13", "15" and "17" always use route search; other stages use it only
		/// if the CPU has the 高AI移動 move AI.
		/// </summary>
		private bool IsSimpleRoot()
		{
			string dwStageNum = GameStartScript.GStageScript.DwStageNum;
			switch (dwStageNum)
			{
			case "5":
			case "9":
			case "13":
			case "15":
			case "17":
				return false;
			default:
				if (this.m_pCpu.HasAttackAI(E_CPU_AI_MOVE.E_AI_MOVE_高AI移動))
				{
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Chooses a target to approach and sets a move toward it; with the simple route it uses
		/// straight distance, otherwise route lengths.
		/// </summary>
		protected virtual bool ThinkMoveToNearestTarget()
		{
			if (this.IsSimpleRoot())
			{
				List<PersonScript> vtPeople = this.GetTargetUnitList();
				if (vtPeople.Count > 0)
				{
					vtPeople = Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(vtPeople, (PersonScript p) => CommonFunctions.GetKyori(p, this.m_pCpu) == Enumerable.Min<PersonScript>(vtPeople, (PersonScript p2) => CommonFunctions.GetKyori(p2, this.m_pCpu))));
					if (vtPeople.Count > 0)
					{
						// Among equally near targets, the first with the lowest AttackNum(1) is
						// chosen.
						this.m_pTargetPerson = Enumerable.First<PersonScript>(vtPeople, (PersonScript p2) => p2.AttackNum(1) == Enumerable.Min<PersonScript>(vtPeople, (PersonScript p) => p.AttackNum(1)));
						List<Mas> list = Enumerable.ToList<Mas>(Enumerable.Where<Mas>(this.m_pCpu.MovableMas, (Mas m) => this.m_pCpu.IsMovableMas(m, true) && this.m_pCpu.IsMasNonePeople(m)));
						if (list.Count > 0)
						{
							int minKyori = Enumerable.Min<Mas>(list, (Mas m) => CommonFunctions.GetKyori(m, this.m_pTargetPerson.MasData));
							// First free square at the least straight distance to the chosen
							// target; unlike ThinkMoveToTheTarget, no random choice among ties.
							this.m_targetMas = Enumerable.First<Mas>(list, (Mas mm) => CommonFunctions.GetKyori(mm, this.m_pTargetPerson.MasData) == minKyori);
							this.m_eCpuAction = E_CPUACTION.E_CPU_MOVE;
							return true;
						}
					}
				}
			}
			else
			{
				List<PersonScript> list2 = Enumerable.ToList<PersonScript>(Enumerable.OrderBy<PersonScript, int>(this.GetTargetUnitList(), (PersonScript p) => CommonFunctions.GetKyori(p, this.m_pCpu)));
				// Only the three nearest targets are routed; e.g. distances 2, 3, 3, 6, 8 keep the
				// first three.
				if (list2.Count > 3)
				{
					list2 = Enumerable.ToList<PersonScript>(list2.GetRange(0, 3));
				}
				// Targets with no route (null) are dropped before comparing route lengths.
				List<List<Mas>> list3 = Enumerable.ToList<List<Mas>>(Enumerable.Where<List<Mas>>(Enumerable.ToList<List<Mas>>(Enumerable.Select<PersonScript, List<Mas>>(list2, (PersonScript p) => this.m_pCpu.GetRootToTargetForCpu(p.MasData))), (List<Mas> root) => root != null));
				if (list3.Count > 0)
				{
					int dwKyoriMin = Enumerable.Min<List<Mas>>(list3, (List<Mas> vt) => vt.Count);
					List<List<Mas>> vvTargetList = Enumerable.ToList<List<Mas>>(Enumerable.Where<List<Mas>>(list3, (List<Mas> vt) => vt.Count == dwKyoriMin));
					// A target qualifies when a shortest route ends on its square, which shows
					// each route runs from the CPU side to the target.
					List<PersonScript> vtTargetPeople = Enumerable.ToList<PersonScript>(Enumerable.Where<PersonScript>(list2, (PersonScript teki) => Enumerable.Any<List<Mas>>(vvTargetList, (List<Mas> vt) => Enumerable.Last<Mas>(vt) == teki.MasData)));
					if (vtTargetPeople.Count > 0)
					{
						this.m_pTargetPerson = Enumerable.First<PersonScript>(vtTargetPeople, (PersonScript p2) => p2.AttackNum(1) == Enumerable.Min<PersonScript>(vtTargetPeople, (PersonScript p) => p.AttackNum(1)));
						// ToList copies the route, so the Reverse below does not change the list
						// held in vvTargetList.
						List<Mas> list4 = Enumerable.ToList<Mas>(Enumerable.First<List<Mas>>(vvTargetList, (List<Mas> vt) => Enumerable.Last<Mas>(vt) == this.m_pTargetPerson.MasData));
						if (list4 != null && list4.Count > 0)
						{
							// After reversing, the route starts at the target, so
							// GetTargetMasFromVtRoot returns the reachable square closest to the
							// target along it.
							list4.Reverse();
							this.m_targetMas = this.GetTargetMasFromVtRoot(list4);
							this.m_eCpuAction = E_CPUACTION.E_CPU_MOVE;
							return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Walks the route in the given order and returns the first square the CPU can move to; if
		/// someone stands there, an empty square next to it is tried instead. Returns TargetMasData
		/// when no square on the route works.
		/// </summary>
		protected virtual Mas GetTargetMasFromVtRoot(List<Mas> vtRoot)
		{
			foreach (Mas current in vtRoot)
			{
				if (this.m_pCpu.MovableMas.Contains(current))
				{
					Mas result;
					if (!GameStartScript.GD.GetParentPersonData(current, false, false, true))
					{
						result = current;
					}
					else
					{
						result = CommonFunctions.GetArroundEmptyMas(current, this.m_pCpu, true, true);
					}
					if (result != null)
					{
						return result;
					}
				}
			}
			// Falls back to the CPU's TargetMasData when no square on the route is reachable or
			// free.
			return this.m_pCpu.TargetMasData;
		}
	}
}
