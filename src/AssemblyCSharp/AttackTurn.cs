/*
 * Resolves one attack from an attacking PersonScript on a defending one, as an entry in a shared
 * list of BaseTurn objects. CheckOtherHosei rolls the per-attack modifiers into fields and records
 * triggered skill names, or blocked ones as MikirareSkill entries, in the attacker and defender
 * lists. GetDamageNum, DispMeichuuRate, ActualMechuuRate and HissatsuRate combine those fields
 * with both persons' stats. ActionDone then applies HP changes, status effects, counter
 * cancellation and effects. ResetForTotsugeki restores the rolled fields so the same object can be
 * resolved again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
	public class AttackTurn : BaseTurn
	{
		/// <summary>
		/// Multiplier passed to AttackNum by AtpAttackNum: 1 normally, 3 when SetTokkou succeeds.
		/// </summary>
		protected int m_dwTokkou = 1;

		/// <summary>
		/// Damage multiplier of 1 or 3; any value above 1 makes IsHissatsu true and shows
		/// "Critical!" in ActionDone.
		/// </summary>
		public int m_dwHissatsu = 1;

		/// <summary>
		/// Fraction of dealt damage the attacker regains: 0, 0.5 from the 吸奪 skill, or 1 from the
		/// listed items.
		/// </summary>
		private float m_isKyuudatsuRate;

		/// <summary>
		/// When true on a hit, ActionDone removes later turns taken by the opposing side.
		/// </summary>
		private bool m_isHangekiMukou;

		/// <summary>
		/// When true on a hit, ActionDone applies the damage to the attacker instead of the
		/// defender.
		/// </summary>
		private bool m_isHansha;

		/// <summary>
		/// When true, the attacker also loses a quarter of the damage dealt, by integer division
		/// (13 gives 3).
		/// </summary>
		private bool m_isUrami;

		/// <summary>
		/// Attack bonus from Set3Sukumi: -1, 0 or +1, added before the damage floor at 0.
		/// </summary>
		private int m_dw3SukumiAttackNum;

		/// <summary>
		/// Hit-rate bonus from Set3Sukumi: -10, 0 or +10, added in DispMeichuuRate.
		/// </summary>
		private int m_dw3SukumiMeichuuNum;

		/// <summary>
		/// Fixed at construction from the attacker's IsChild; its only effect is adding the "便乗"
		/// name.
		/// </summary>
		private bool m_isBinjou;

		public AttackTurn(PersonScript pAttack, PersonScript pDefence, List<BaseTurn> vtBaseTurn, int dwKyori, E_NormalState eState)
			: base(pAttack, pDefence, vtBaseTurn, dwKyori, eState)
		{
			m_isBinjou = pAttack.PersonData.IsChild;
		}

		public override bool IsHissatsu()
		{
			return m_dwHissatsu > 1;
		}

		/// <summary>
		/// False when nothing is equipped; chooses between the magic and physical defence values in
		/// DispShubiNum.
		/// </summary>
		private bool m_isMahouAttack
		{
			get
			{
				if (m_pAttack.PersonData.EquipItem != null)
				{
					return m_pAttack.PersonData.EquipItem.IsMahouDamage();
				}
				return false;
			}
		}

		/// <summary>
		/// Positive when the attacker's item wins the three-way match-up, negative when it loses.
		/// </summary>
		public override int Is3SukumiYuuri
		{
			get
			{
				return m_dw3SukumiAttackNum;
			}
		}

		/// <summary>
		/// m_isBinjou is left alone because it comes from the attacker, not from a roll.
		/// </summary>
		public override void ResetForTotsugeki()
		{
			base.ResetForTotsugeki();
			m_dw3SukumiAttackNum = 0;
			m_dw3SukumiMeichuuNum = 0;
			m_dwTokkou = 1;
			m_dwHissatsu = 1;
			m_isKyuudatsuRate = 0f;
			m_isHangekiMukou = false;
			m_isHansha = false;
			m_isUrami = false;
		}

		public override void Init()
		{
			base.Init();
			// The animation object is allocated only once, so repeated Init calls reuse it.
			if (m_tAnime == null)
			{
				AllocateAttackAnime();
			}
		}

		public float ExpectedDamage
		{
			get
			{
				// Simplifies to damage × (1 + 2h/100) × hit/100, weighting the tripled damage by
				// the critical rate h; e.g. damage 10, h 20, hit 80 gives 10 × 1.4 × 0.8 = 11.2.
				return (float)GetDamageNum() * (1f - HissatsuRate / 100f + 3f * HissatsuRate / 100f) * ActualMechuuRate / 100f;
			}
		}

		/// <summary>
		/// SetKyuudatsu runs after SetUrami because a successful drain cancels the 恨み that SetUrami
		/// recorded, by looking for its name and clearing m_isUrami.
		/// </summary>
		protected override void CheckOtherHosei()
		{
			SetTokkou();
			Set3Sukumi();
			SetHissatsu();
			SetHansha();
			SetUrami();
			SetHangekiMukou();
			CheckKagoMamorite();
			SetKyuudatsu();
		}

		/// <summary>
		/// Only the m_isBinjou branch has any effect here.
		/// </summary>
		protected void CheckKagoMamorite()
		{
			if (m_pDef.PersonData.IsKago)
			{
			}
			if (m_pDef.PersonData.IsMamorite)
			{
			}
			if (m_isBinjou)
			{
				m_vsAtkSkillNameList.Add("便乗");
			}
		}

		/// <summary>
		/// The drain chance is the attacker's MaxHP / 2 percent, e.g. MaxHP 40 gives 20%, and it
		/// needs IsMikiriForAttack &gt;= 0; a defender with IsUnchiKyuudatsu turns a success into a
		/// blocked entry.
		/// </summary>
		protected void SetKyuudatsu()
		{
			m_isKyuudatsuRate = 0f;
			if (m_pAttack.HasSkill("吸奪", m_pDef) && IsMikiriForAttack >= 0 && CommonFunctions.IsKakuritsu100(m_pAttack.PersonData.MaxHP / 2))
			{
				if (IsMikiriForAttack >= 0)
				{
					if (!m_pDef.PersonData.IsUnchiKyuudatsu)
					{
						if (m_vsDefSkillNameList.Contains("恨み"))
						{
							m_vsDefMikirareSkillList.Add(new MikirareSkill("恨み", "吸奪"));
							m_isUrami = false;
							m_vsDefSkillNameList.Remove("恨み");
						}
						m_isKyuudatsuRate = 0.5f;
						m_vsAtkSkillNameList.Add("吸奪");
					}
					else
					{
						m_vsAtkMikirareSkillList.Add(new MikirareSkill("吸奪", "吸奪無効"));
					}
				}
				else
				{
					m_vsAtkMikirareSkillList.Add(new MikirareSkill("吸奪", IsAttackMikiriString));
				}
			}
			// Runs after the skill roll, so these items set the rate to 1 whether or not the roll
			// succeeded.
			switch (m_pAttack.PersonData.EquipItemName)
			{
            case "吸奪追尾弾":
            case "吸奪術弾":
            case "命奪追尾弾":
            case "命奪術弾":
				m_isKyuudatsuRate = 1f;
				m_vsAtkSkillNameList.Add("吸奪弾");
				break;
			}
		}

		/// <summary>
		/// Only ever sets m_isUrami to true; it is cleared by ResetForTotsugeki or by SetKyuudatsu.
		/// The ShortName case sets the flag without adding the skill name.
		/// </summary>
		protected void SetUrami()
		{
			if (m_pDef.HasSkill("恨み", m_pAttack) || m_pAttack.ShortName == "大妖精2")
			{
				m_isUrami = true;
				if (m_pDef.HasSkill("恨み", m_pAttack))
				{
					m_vsDefSkillNameList.Add("恨み");
				}
			}
		}

		/// <summary>
		/// Each side that has the skill records the other's ShortName and marks the other as the
		/// target.
		/// </summary>
		protected void SetHyoui()
		{
			if (m_pAttack.HasSkill("神霊憑依", m_pDef))
			{
				m_pAttack.PersonData.SetHyoui(m_pDef.ShortName);
				m_pDef.PersonData.SetHyouiSare();
			}
			if (m_pDef.HasSkill("神霊憑依", m_pAttack))
			{
				m_pDef.PersonData.SetHyoui(m_pAttack.ShortName);
				m_pAttack.PersonData.SetHyouiSare();
			}
		}

		/// <summary>
		/// The chance starts at 20 - Kouun2 (Kouun2 5 gives 15%) and is adjusted by NumUpF with 1
		/// and 20. The listed items always roll; any other item rolls only while the attacker
		/// IsCurse.
		/// </summary>
		protected void SetHansha()
		{
			m_isHansha = false;
			float num = 20 - m_pAttack.PersonData.Kouun2;
			CommonFunctions.NumUpF(ref num, 0f, 1f, 20f);
			switch (m_pAttack.PersonData.EquipItemName)
			{
			default:
				if (m_pAttack.PersonData.IsCurse)
				{
					m_isHansha = CommonFunctions.IsKakuritsu100(num);
					if (m_isHansha)
					{
						m_vsAtkSkillNameList.Add("暗黒弾");
					}
				}
				break;
			case "暗黒大型弾":
			case "宵闇大型弾":
				m_isHansha = CommonFunctions.IsKakuritsu100(num);
				if (m_isHansha)
				{
					m_vsAtkSkillNameList.Add("暗黒弾");
				}
				break;
			}
		}

		/// <summary>
		/// The chance is (100 - defender MaxHP) × 0.6, so MaxHP 50 gives 30%, or 40% with 凍傷, and
		/// only the listed items roll.
		/// </summary>
		protected void SetHangekiMukou()
		{
			m_isHangekiMukou = false;
			float num = (float)(100 - m_pDef.PersonData.MaxHP) * 0.6f;
			if (m_pAttack.HasSkill("凍傷", m_pDef))
			{
				num += 10f;
			}
			switch (m_pAttack.PersonData.EquipItemName)
			{
            case "氷結追尾弾":
            case "氷結高速弾":
            case "氷結大型弾":
            case "氷片弾":
            case "氷結弾":
            case "遠距離氷結弾":
            case "極光氷弾":
            case "凍結追尾弾":
            case "極氷追尾弾":
            case "凍結高速弾":
            case "極氷高速弾":
            case "大型氷塊弾":
            case "超級氷塊弾":
            case "氷塊弾":
            case "究極冷凍剣":
				m_isHangekiMukou = CommonFunctions.IsKakuritsu100(num);
				if (m_isHangekiMukou)
				{
					m_vsAtkSkillNameList.Add("氷結弾");
					m_vsAtkSkillNameList.Add("反撃不能");
				}
				break;
			}
			// Fainting or sleep forces the flag on whatever the item or roll.
			if (m_isKizetsu || m_pDef.PersonData.IsKizetsu || m_pDef.PersonData.IsSleep)
			{
				m_vsAtkSkillNameList.Add("反撃不能");
				m_isHangekiMukou = true;
			}
		}

		/// <summary>
		/// &amp;&amp; binds tighter than ||, so IsMuteki == 1 alone enters the first branch and
		/// always evades. The 祈り path needs lethal damage, hit rate above 50 and a 50% roll; if
		/// that roll fails, m_isKaihi keeps its prior value.
		/// </summary>
		protected override void SetKaihi()
		{
			if (IsMikiriForAttack <= 0 && !m_isKaihi && m_pDef.HasSkill("祈り", m_pAttack) && m_pDef.PersonData.TargetHP <= m_dwDamage && ActualMechuuRate > 50f || m_pDef.PersonData.IsMuteki == 1)
			{
				if (CommonFunctions.IsKakuritsu100(50) || m_pDef.PersonData.IsMuteki == 1)
				{
					m_vsDefSkillNameList.Add("祈り");
					m_isKaihi = true;
				}
			}
			else if (m_pDef.IsGateKind == 0 && !CommonFunctions.IsKakuritsu100((int)System.Math.Ceiling(ActualMechuuRate)))
			{
				m_isKaihi = true;
			}
			else
			{
				m_isKaihi = false;
			}
		}

		protected void SetTokkou()
		{
			string equipItemName = m_pAttack.PersonData.EquipItemName;
			// A defender with IsUnchiTokkou turns the tripling into a blocked entry while
			// m_dwTokkou keeps its prior value.
			if (IsTokkou())
			{
				if (!DefPerson.PersonData.IsUnchiTokkou)
				{
					m_dwTokkou = 3;
					m_vsAtkSkillNameList.Add("特攻");
				}
				else
				{
					m_vsAtkMikirareSkillList.Add(new MikirareSkill("特攻", "特攻無効"));
				}
			}
			else
			{
				m_dwTokkou = 1;
			}
		}

		/// <summary>
		/// If either side has no item, the previous bonus values are kept. An attacker's 陰陽玉 is
		/// checked first, so it wins even against a defender holding one.
		/// </summary>
		protected void Set3Sukumi()
		{
			if (m_pAttack.PersonData.EquipItem != null && m_pDef.PersonData.EquipItem != null)
			{
				if (m_pAttack.PersonData.EquipItem.BaseName == "陰陽玉")
				{
					m_dw3SukumiAttackNum = 1;
					m_dw3SukumiMeichuuNum = 10;
					return;
				}
				if (m_pDef.PersonData.EquipItem.BaseName == "陰陽玉")
				{
					m_dw3SukumiAttackNum = -1;
					m_dw3SukumiMeichuuNum = -10;
					return;
				}
				E_ItemKind itemKind = m_pAttack.PersonData.EquipItem.ItemKind;
				E_ItemKind itemKind2 = m_pDef.PersonData.EquipItem.ItemKind;
				m_dw3SukumiAttackNum = 0;
				m_dw3SukumiMeichuuNum = 0;
				// Cycle: KOUSOKU beats HOMING, HOMING beats OOGATA, OOGATA beats KOUSOKU; the same
				// or other kinds leave both bonuses at 0.
				switch (itemKind)
				{
				case E_ItemKind.E_HOMING:
					if (itemKind2 == E_ItemKind.E_OOGATA)
					{
						m_dw3SukumiAttackNum = 1;
						m_dw3SukumiMeichuuNum = 10;
					}
					else if (itemKind2 == E_ItemKind.E_KOUSOKU)
					{
						m_dw3SukumiAttackNum = -1;
						m_dw3SukumiMeichuuNum = -10;
					}
					break;
				case E_ItemKind.E_KOUSOKU:
					if (itemKind2 == E_ItemKind.E_HOMING)
					{
						m_dw3SukumiAttackNum = 1;
						m_dw3SukumiMeichuuNum = 10;
					}
					else if (itemKind2 == E_ItemKind.E_OOGATA)
					{
						m_dw3SukumiAttackNum = -1;
						m_dw3SukumiMeichuuNum = -10;
					}
					break;
				case E_ItemKind.E_OOGATA:
					if (itemKind2 == E_ItemKind.E_KOUSOKU)
					{
						m_dw3SukumiAttackNum = 1;
						m_dw3SukumiMeichuuNum = 10;
					}
					else if (itemKind2 == E_ItemKind.E_HOMING)
					{
						m_dw3SukumiAttackNum = -1;
						m_dw3SukumiMeichuuNum = -10;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Does nothing unless the list holds an AttackTurn, and it compares against the first one.
		/// </summary>
		protected void SetHissatsu()
		{
			if (m_vtBaseTurn.Any((BaseTurn turn) => turn is AttackTurn))
			{
				AttackTurn attackTurn = (AttackTurn)m_vtBaseTurn.First((BaseTurn turn) => turn is AttackTurn);
				// 怒り triggers when this is not the first attack turn, another person made the
				// first attack, and its damage left this attacker at half MaxHP or less; e.g.
				// MaxHP 40, TargetHP 25, damage 6 gives 19 × 2 = 38 <= 40.
				if (GetCurrnetAttackTurnNum() >= 1 && attackTurn.AttackPerson != AttackPerson && AttackPerson.HasSkill("怒り", m_pDef) && (AttackPerson.PersonData.TargetHP - attackTurn.GetDamageNum()) * 2 <= AttackPerson.PersonData.MaxHP && attackTurn.GetDamageNum() > 0 && !attackTurn.m_isKaihi)
				{
					if (IsMikiriForAttack >= 0)
					{
						m_vsAtkSkillNameList.Add("怒り");
						m_dwHissatsu = 3;
					}
					else
					{
						m_vsAtkMikirareSkillList.Add(new MikirareSkill("怒り", IsAttackMikiriString));
					}
				}
				else if (CommonFunctions.IsKakuritsu100((int)System.Math.Ceiling(HissatsuRate)))
				{
					if (IsMikiriForAttack >= 0)
					{
						m_dwHissatsu = 3;
						if (!m_vsAtkSkillNameList.Contains("必殺"))
						{
							m_vsAtkSkillNameList.Add("必殺");
						}
					}
					else if (!m_vsAtkMikirareSkillList.Any((MikirareSkill m) => m.sName == "必殺"))
					{
						m_vsAtkMikirareSkillList.Add(new MikirareSkill("必殺", IsAttackMikiriString));
					}
				}
				else
				{
					m_dwHissatsu = 1;
				}
			}
		}

		/// <summary>
		/// Forces a normal hit and recomputes the stored damage, with the "必殺" name removed.
		/// </summary>
		public override void SetEventAttack()
		{
			m_dwHissatsu = 1;
			m_isFromEvent = 1;
			m_vsAtkSkillNameList.Remove("必殺");
			m_dwDamage = GetDamageNum();
		}

		/// <summary>
		/// Each case group needs a defender trait; a matched item without that trait falls to the
		/// final false, and unlisted items return false at once.
		/// </summary>
		public override bool IsTokkou()
		{
			switch (m_pAttack.PersonData.EquipItemName)
			{
            case "追尾霊撃弾":
            case "高速霊撃弾":
            case "大型霊撃弾":
            case "追尾浄化弾":
            case "高速浄化弾":
            case "大型浄化弾":
				if (m_pDef.HasSkill("幽霊"))
				{
					return true;
				}
				break;
            case "火炎追尾弾":
            case "火炎高速弾":
            case "火炎大型弾":
            case "火術弾":
            case "火炎術弾":
            case "遠距離火炎術弾":
            case "極炎術弾":
            case "神炎弾":
            case "爆炎追尾弾":
            case "轟炎追尾弾":
            case "爆炎高速弾":
            case "轟炎高速弾":
            case "爆炎大型弾":
            case "轟炎大型弾":
				if (m_pDef.HasSkill("獣"))
				{
					return true;
				}
				break;
            case "凍結追尾弾":
            case "極氷追尾弾":
            case "凍結高速弾":
            case "極氷高速弾":
            case "大型氷塊弾":
            case "超級氷塊弾":
            case "氷塊弾":
            case "風神弾":
            case "究極冷凍剣":
            case "旋風弾":
            case "風刃弾":
            case "遠距離風刃弾":
            case "暴風弾":
            case "氷片弾":
            case "氷結弾":
            case "遠距離氷結弾":
            case "極光氷弾":
            case "氷結大型弾":
            case "氷結高速弾":
            case "氷結追尾弾":
				if (m_pDef.HasSkill("飛行"))
				{
					return true;
				}
				break;
            case "追尾銀弾":
            case "遠距離高速銀弾":
            case "高速銀弾":
            case "大型銀弾":
            case "遠距離大型銀弾":
            case "大型連銀弾":
            case "追尾連銀弾":
            case "高速連銀弾":
				if (m_pDef.PersonData.HasShuzoku("鬼"))
				{
					return true;
				}
				break;
            case "陰陽玉":
				// 陰陽玉 also counts against three named persons, but only when the stage id is "21".
				if (m_pDef.PersonData.HasShuzoku("妖怪") || ((m_pDef.ShortName == "依姫" || m_pDef.ShortName == "豊姫" || m_pDef.ShortName == "永琳") && GameStartScript.GStageScript.GetStageData().m_dwStage == "21"))
				{
					return true;
				}
				break;
			default:
				return false;
			}
			return false;
		}

		/// <summary>
		/// Left empty, so this turn adds nothing through this step.
		/// </summary>
		protected override void SetDamageExp()
		{
		}

		/// <summary>
		/// サードアイ copies the defender's weapon attack at multiplier 1, or uses 15 when the defender
		/// has no weapon; m_dwTokkou is ignored then.
		/// </summary>
		protected int AtpAttackNum
		{
			get
			{
				if (m_pAttack != null)
				{
					if (m_pAttack.PersonData.EquipItemName == "サードアイ")
					{
						if (m_pDef != null && m_pDef.PersonData.EquipItem != null && m_pDef.PersonData.EquipItem.IsBuki)
						{
							return m_pDef.AttackNum(1);
						}
						return 15;
					}
				}
				return m_pAttack.AttackNum(m_dwTokkou);
			}
		}

		public int ShubiNum
		{
			get
			{
				// m_isGekkou removes the defence from real damage, while DispShubiNum still
				// reports it.
				if (m_isGekkou)
				{
					return 0;
				}
				return DispShubiNum;
			}
		}

		/// <summary>
		/// 境界弾 halves either defence and 月光術弾 halves only the magic one, by integer division (7
		/// gives 3).
		/// </summary>
		public int DispShubiNum
		{
			get
			{
				if (!m_isMahouAttack)
				{
					if (m_pAttack.PersonData.EquipItemName == "境界弾")
					{
						return m_pDef.ShubiButsuriNum / 2;
					}
					return m_pDef.ShubiButsuriNum;
				}
				if (m_pAttack.PersonData.EquipItemName == "境界弾" || m_pAttack.PersonData.EquipItemName == "月光術弾")
				{
					return m_pDef.ShubiMabouNum / 2;
				}
				return m_pDef.ShubiMabouNum;
			}
		}

		/// <summary>
		/// Mirrors the first steps of GetDamageNum without the multiplier, bonus, rate and stage
		/// rule; e.g. attack 12, defence 9, bonus +1 gives 4, and a negative result is floored at
		/// 0.
		/// </summary>
		public int GetDispDamageNum()
		{
			if (m_pAttack.PersonData.EquipItemName == "追尾侵蝕弾" || m_pAttack.PersonData.EquipItemName == "高速侵蝕弾")
			{
				return 10;
			}
			if (m_pAttack.PersonData.EquipItemName == "致死暗黒術弾")
			{
				// Leaves the defender at 2 HP when above 2, otherwise deals the full remaining HP.
				if (m_pDef.PersonData.TargetHP > 2)
				{
					return m_pDef.PersonData.TargetHP - 2;
				}
				return m_pDef.PersonData.TargetHP;
			}
			int num = 0;
			num = AtpAttackNum - DispShubiNum + m_dw3SukumiAttackNum;
			CommonFunctions.NumUp(ref num, 0, 0, num);
			return num;
		}

		public override int GetDamageNum()
		{
			// A stage-specific rule: on stage "7" of title 1, with that event flag at 0, enemies
			// at row 14 or below take no damage and the name is logged on each call.
			if (Global.G_dwGameTitle == 1 && GameStartScript.GStageScript.GetStageData().m_dwStage == "7" && GameStartScript.GD.setting2.vvtEvent["7"][24] == 0 && m_pDef != null && m_pDef.PersonData.IsMikata != 1 && m_pDef.MasData.m_y >= 14)
			{
				m_vsDefSkillNameList.Add("スキマの壁");
				return 0;
			}
			if (m_pAttack.PersonData.EquipItemName == "追尾侵蝕弾" || m_pAttack.PersonData.EquipItemName == "高速侵蝕弾")
			{
				return 10;
			}
			if (m_pAttack.PersonData.EquipItemName == "魂縛深淵弾")
			{
				return 30;
			}
			if (m_pAttack.PersonData.EquipItemName == "致死暗黒術弾")
			{
				if (m_pDef.PersonData.TargetHP > 2)
				{
					return m_pDef.PersonData.TargetHP - 2;
				}
				return m_pDef.PersonData.TargetHP;
			}
			// E.g. attack 12, ShubiNum 9, bonus +1 gives 4; × 3 for a critical is 12, plus a skill
			// bonus of 2 is 14; a rate of 1.5 gives 21.
			int num = 0;
			num = AtpAttackNum - ShubiNum + m_dw3SukumiAttackNum;
			CommonFunctions.NumUp(ref num, 0, 0, num);
			float num2 = (float)(num * m_dwHissatsu) + (float)m_dwAtkSkillBonus;
			// Math.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
			num = (int)System.Math.Round(num2);
			num2 = (float)((float)num * m_dwAtkPDamageRate);
			num = (int)System.Math.Round(num2);
			CommonFunctions.NumUp(ref num, 0, 0, num);
			// Raises damage to the defender's remaining HP, so the hit is lethal.
			if (m_isAtkMessatsu && num < m_pDef.PersonData.TargetHP)
			{
				num = m_pDef.PersonData.TargetHP;
			}
			return num;
		}

		/// <summary>
		/// 光の舞 at distance 2 or more is checked before 必中弾, so it wins and returns 0. The name is
		/// added only if absent because this getter runs many times.
		/// </summary>
		public float DispMeichuuRate
		{
			get
			{
				float num = m_pAttack.MeichuuNum;
				if (m_pAttack != null && m_pAttack.PersonData.EquipItemName == "サードアイ")
				{
					if (m_pDef != null && m_pDef.PersonData.EquipItem != null && m_pDef.PersonData.EquipItem.IsBuki)
					{
						num = m_pDef.MeichuuNum * 2f;
					}
					else
					{
						num = 100f;
					}
				}
				if (m_dwKyori >= 2 && m_pDef != null && m_pDef.HasSkill("光の舞", m_pAttack))
				{
					if (m_vsDefSkillNameList != null && !m_vsDefSkillNameList.Contains("光の舞"))
					{
						m_vsDefSkillNameList.Add("光の舞");
					}
					return 0f;
				}
				if (m_pAttack.PersonData.EquipItemName == "必中弾")
				{
					return 100f;
				}
				// Only the lower bound of 0 is applied, so the rate can exceed 100.
				float num2 = num + m_dwAttackMeichuuHosei + m_dw3SukumiMeichuuNum - m_pDef.KaihiNum - m_dwDefKaihiHosei - m_pDef.GetChikeiKaihiHosei();
				CommonFunctions.NumUpF(ref num2, 0f, 0f, num2);
				return num2;
			}
		}

		/// <summary>
		/// With Nanido &lt;= 0, 80 becomes 88 and 30 becomes 30 - 3 - 10 = 17; otherwise 80 becomes
		/// 80.2 and 30 becomes 29.3.
		/// </summary>
		protected float ActualMechuuRate
		{
			get
			{
				if (DispMeichuuRate >= 50f)
				{
					if (GameStartScript.GD.setting1.Nanido <= 0)
					{
						return DispMeichuuRate * 1.1f;
					}
					float num = DispMeichuuRate;
					CommonFunctions.NumUpF(ref num, 0f, 0f, 100f);
					return DispMeichuuRate + (100f - DispMeichuuRate) / 100f;
				}
				if (DispMeichuuRate < 50f)
				{
					if (GameStartScript.GD.setting1.Nanido <= 0)
					{
						return DispMeichuuRate - DispMeichuuRate / 10f - 10f;
					}
					float num = DispMeichuuRate;
					CommonFunctions.NumUpF(ref num, 0f, 0f, 100f);
					return DispMeichuuRate - (100f - DispMeichuuRate) / 100f;
				}
				return DispMeichuuRate;
			}
		}

		/// <summary>
		/// サードアイ doubles the defender's weapon rate, or uses 10 with no weapon; the 翠 items always
		/// return 0.
		/// </summary>
		public float HissatsuRate
		{
			get
			{
				float num = m_pAttack.HissatsuNum;
				if (m_pAttack != null && m_pAttack.PersonData.EquipItemName == "サードアイ")
				{
					if (m_pDef != null && m_pDef.PersonData.EquipItem != null && m_pDef.PersonData.EquipItem.IsBuki)
					{
						num = m_pDef.HissatsuNum * 2f;
					}
					else
					{
						num = 10f;
					}
				}
				switch (m_pAttack.PersonData.EquipItemName)
				{
				default:
					{
						float num4 = num + m_dwAttackHissatsuHosei - m_pDef.HissatsuKaihi - m_dwDefHissatsuKaihiHosei;
						// Clamped before the skill and item bonuses, e.g. 15 - 20 becomes 0, then
						// 10 with the "必殺" skill.
						CommonFunctions.NumUpF(ref num4, 0f, 0f, num4);
						if (m_pAttack.HasSkill("必殺", m_pDef))
						{
							num4 += 10f;
						}
						if (m_pAttack.PersonData.EquipItem != null)
						{
							num4 += m_pAttack.PersonData.EquipItem.BonusHissatsu;
						}
						return num4;
					}
				case "追尾翠弾":
				case "高速翠弾":
				case "大型翠弾":
					return 0f;
				}
			}
		}

		/// <summary>
		/// Applies every flagged status; it returns true only for ice, curse, 脱力 and seal, which
		/// change later damage.
		/// </summary>
		protected bool SetJoutaiDamage()
		{
			bool result = false;
			if (m_isPoison)
			{
				m_pDef.PersonData.SetPoison();
			}
			if (m_isKonran)
			{
				m_pDef.PersonData.SetKoran();
			}
			if (m_isIce)
			{
				m_pDef.PersonData.SetIce();
				result = true;
			}
			if (m_isKizetsu)
			{
				m_pDef.PersonData.SetKizetsu();
			}
			if (m_isCurse)
			{
				m_pDef.PersonData.SetCurse();
				result = true;
			}
			if (m_isDatsuryoku)
			{
				m_pDef.PersonData.SetDatsuryoku();
				result = true;
			}
			if (m_isFuuin)
			{
				m_pDef.PersonData.SetFuuin();
				result = true;
			}
			if (!m_isKaihi)
			{
				if (m_pAttack.PersonData.EquipItemName == "十拳剣")
				{
					m_vsAtkSkillNameList.Add("十拳剣");
					m_pDef.PersonData.SetActionEndTurnNum(1);
				}
				else if (m_pAttack.PersonData.EquipItemName == "月光扇")
				{
					// A substitute, when present, loses the item uses instead of the defender.
					if (m_pMigawari != null)
					{
						SetGekkousen(m_pMigawari);
					}
					else
					{
						SetGekkousen(m_pDef);
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Sets the item's Kaisuu to 1; 陰陽玉 and 境界弾 block it, and no item means no effect.
		/// </summary>
		protected void SetGekkousen(PersonScript p)
		{
			if (p.PersonData.EquipItem != null)
			{
				if (p.PersonData.EquipItemName != "陰陽玉" && p.PersonData.EquipItemName != "境界弾")
				{
					m_vsAtkSkillNameList.Add("月光扇");
					p.PersonData.EquipItem.Kaisuu = 1;
				}
				else
				{
					m_vsAtkMikirareSkillList.Add(new MikirareSkill("月光扇", p.PersonData.EquipItemName));
				}
			}
		}

		/// <summary>
		/// Win count always rises; the item's count and the loser's lost count rise only if the
		/// winner has equipment.
		/// </summary>
		protected void SetGekiha(PersonScript pAttack, PersonScript pDef)
		{
			pAttack.PersonData.UpWinNUm();
			if (pAttack.PersonData.EquipItem != null)
			{
				pAttack.PersonData.EquipItem.UpGekihaNum();
				pDef.PersonData.UpLostNum();
			}
			m_dwGekihaExp = GekihaExp(pAttack, pDef, true);
		}

		protected override void ActionDone()
		{
			if (!m_isKaihi)
			{
				if (m_isHangekiMukou)
				{
					int dwTurnNum = GetCurrnetAttackTurnNum();
					// Removes only turns after this one whose attacker is on the other side.
					m_vtBaseTurn.RemoveAll((BaseTurn turn) => turn.GetCurrnetAttackTurnNum() > dwTurnNum && turn.AttackPerson != null && turn.AttackPerson.PersonData.IsMikata != AttackPerson.PersonData.IsMikata);
				}
				if (m_isHansha)
				{
					if (m_pAttack.ShortName == "ルーミア" && !m_pAttack.PersonData.IsCurse)
					{
						// Clears m_dwDamage itself, so the display below shows "NO DAMAGE".
						m_dwDamage = 0;
					}
					m_pAttack.UpTargetHP(-m_dwDamage);
				}
				else
				{
					if (m_pMigawari != null)
					{
						m_pMigawari.UpTargetHP(-m_dwDamage);
					}
					else
					{
						m_pDef.UpTargetHP(-m_dwDamage);
					}
					if (m_isUrami)
					{
						m_pAttack.UpTargetHP(-m_dwDamage / 4);
					}
				}
				if (!m_isHansha && m_isKyuudatsuRate > 0f && !m_isAttackRenzokuSkill)
				{
					// Heals rounded damage × rate; 7 × 0.5 = 3.5 rounds to 4. Skipped when
					// reflected or during a chained skill.
					m_pAttack.UpTargetHP((int)System.Math.Round(m_dwDamage * m_isKyuudatsuRate));
				}
				if (SetJoutaiDamage())
				{
					int currnetAttackTurnNum = GetCurrnetAttackTurnNum();
					if (currnetAttackTurnNum >= 0)
					{
						// Resets damage for this turn and every later one from its index, since
						// the new status changes their values.
						List<BaseTurn> range = m_vtBaseTurn.GetRange(currnetAttackTurnNum, m_vtBaseTurn.Count - currnetAttackTurnNum);
						range.ForEach(delegate(BaseTurn trn)
						{
							trn.ResetDamage();
						});
					}
				}
				if (m_dwDamage == 0)
				{
					m_tAnime.SetMojiEffect("NO DAMAGE", 22, Color.red, m_pDef);
					GameStartScript.GD.AudioSound.PlayAsSE("キンッ", true);
				}
				else
				{
					if (m_dwHissatsu > 1)
					{
						m_tAnime.SetMojiEffect("Critical!", 24, Color.yellow, m_pDef);
						GameStartScript.GD.AudioSound.PlayAsSE("必殺", true);
					}
					else
					{
						GameStartScript.GD.AudioSound.PlayAsSE("アタック", true);
					}
					m_tAnime.SetMojiEffect(m_dwDamage.ToString(), 20, Color.red, m_pDef);
					m_tAnime.SetAttackEffect();
				}
				// The defender is checked first, so if both die only the attacker is credited.
				if (m_pDef.PersonData.IsDead)
				{
					SetGekiha(m_pAttack, m_pDef);
				}
				else if (m_pAttack.PersonData.IsDead)
				{
					SetGekiha(m_pDef, m_pAttack);
				}
			}
			else
			{
				// On a miss, a defender that has fainted or has "攻撃" sealed still loses its later
				// counter turns.
				if (m_pDef != null && (m_pDef.PersonData.IsKizetsu || m_pDef.PersonData.FuuinList.Contains("攻撃")))
				{
					int dwTurnNum2 = GetCurrnetAttackTurnNum();
					m_vtBaseTurn.RemoveAll((BaseTurn turn) => turn.GetCurrnetAttackTurnNum() > dwTurnNum2 && turn.AttackPerson != null && turn.AttackPerson.PersonData.IsMikata != AttackPerson.PersonData.IsMikata);
				}
				m_tAnime.SetMojiEffect("MISS", 22, Color.red, m_pDef);
				GameStartScript.GD.AudioSound.PlayAsSE("ミス", true);
			}
		}
	}
}
