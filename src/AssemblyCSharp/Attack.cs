/*
 * Sets up and runs one exchange between two persons, from the pre-battle preview through the
 * animated turns to the follow-up after the battle. The constructors record the distance and the
 * state, then AttackInit fills m_vtAttackTurn. It uses SaudouTurn or ChiryouTurn in the chiryou
 * states, and otherwise SetAttackTurn builds the attack order from skills, equipment and speed.
 * Each frame, Move advances the first unfinished turn and may append a new round through
 * SetAttackTurn when IsTokugeki fires. Once every turn has ended, Move hands control to
 * AttackAfter, and IsEnd then reports completion. The static LeftTurn and RightTurn written by
 * SetLeftRightData are shared with the StatusDisp panels and the preview drawing, and
 * FinalizeAttack restores the cameras and handles the souguu cases.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AssemblyCSharp
{
    public class Attack
    {
        /// <summary>
        /// Holds the two StatusDisp panels built in AttackInit, left panel first and right panel
        /// second; Move and Draw forward to each one.
        /// </summary>
        List<StatusDisp> m_vtDispHP = new List<StatusDisp>();
        /// <summary>
        /// Keeps -1 unless SetDualRate meets a non-null entry in the person's DoublePeopleList,
        /// because SetDualRate resets the rate to 0 for each such entry before computing it.
        /// </summary>
        private float m_dwDualAttackRateSenkou = -1;
        private float m_dwDualAttackRateKoukou = -1;
        /// <summary>
        /// Recomputed by SetAttackTurn; in the chiryou path SetAttackTurn never runs, so the value
        /// stays true.
        /// </summary>
        private bool m_canHangeki = true;

        private int m_dwKyori = 1;
        /// <summary>
        /// Stays -1 unless AttackInit finds a koutai person; IsCpuKoutai requires a value above 0,
        /// so -1 turns that check off.
        /// </summary>
        private int m_dwStartHP = -1;
        /// <summary>
        /// Takes the distance from the two TargetMasData; m_dwSouguu keeps its default of 0, so
        /// this path adds no souguu label and FinalizeAttack does no souguu handling.
        /// </summary>
        public Attack(PersonScript pSenkou, PersonScript pKoukou, E_NormalState eNormalState)
        {
            m_dwKyori = CommonFunctions.GetKyori(pSenkou.TargetMasData, pKoukou.TargetMasData);
            m_pSenkou = pSenkou;
            m_pKoukou = pKoukou;
            m_eNormalState = eNormalState;

            // E_SAIDOU counts as chiryou as well, so a saidou attack also takes the chiryou branch
            // of AttackInit, where m_isSaidou then selects SaudouTurn.
            m_isChiryou = m_eNormalState == E_NormalState.E_CHIRYOUCHOICE || m_eNormalState == E_NormalState.E_CPU_THINKING_CHIRYOU || m_eNormalState == E_NormalState.E_SAIDOU;
            m_isSaidou = m_eNormalState == E_NormalState.E_SAIDOU;
            AttackInit();
        }
        /// <summary>
        /// Uses the given distance and souguu code in place of map coordinates; SetAttackTurn reads
        /// a code of 1, and FinalizeAttack reads the ones digit for codes below 10 and the tens
        /// digit from 10 up.
        /// </summary>
        public Attack(PersonScript pSenkou, PersonScript pKoukou, E_NormalState eNormalState, int dwKyori, int dwSouguu)
        {
            m_dwKyori = dwKyori;
            m_pSenkou = pSenkou;
            m_pKoukou = pKoukou;
            m_eNormalState = eNormalState;
            m_isChiryou = m_eNormalState == E_NormalState.E_CHIRYOUCHOICE || m_eNormalState == E_NormalState.E_CPU_THINKING_CHIRYOU || m_eNormalState == E_NormalState.E_SAIDOU;
            m_isSaidou = m_eNormalState == E_NormalState.E_SAIDOU;
            m_dwSouguu = dwSouguu;
            AttackInit();
        }

        /// <summary>
        /// Static, so it is shared by every Attack; FinalizeAttack sets it back to false.
        /// </summary>
        public static bool TalkDone = false;
        public float DualAttackRateSenkou
        {
            get { return m_dwDualAttackRateSenkou; }
        }
        public float DualAttackRateKoukou
        {
            get { return m_dwDualAttackRateKoukou; }
        }
        public PersonScript KoukouPerson
        {
            get { return m_pKoukou; }
        }
        public PersonScript SenkouPerson
        {
            get { return m_pSenkou; }
        }

        /// <summary>
        /// First throws InvalidOperationException if no turn in the list has the senkou person as
        /// attacker.
        /// </summary>
        public string SenkouPersonBukiName
        {
            get { return m_vtAttackTurn.First(vt => vt.AttackPerson == m_pSenkou).BukiName; }
        }

        private bool m_isDoubleAttackSenkou = false;
        private PersonScript m_pDoubleAttackSenkou;
        private bool m_isTripleAttackSenkou = false;
        private PersonScript m_pTripleAttackSenkou;
        private bool m_isDoubleAttackKoukou = false;
        private PersonScript m_pDoubleAttackKoukou;
        private bool m_isTripleAttackKoukou;
        private PersonScript m_pTripleAttackKoukou;

        /// <summary>
        /// LeftTurn and RightTurn are static and outlive any single Attack, so this clears them
        /// between uses.
        /// </summary>
        public static void ResetForReset()
        {
            LeftTurn = null;
            RightTurn = null;
        }

        private StatusDisp m_tLeftStatus;
        private StatusDisp m_tRightStatus;

        private PersonScript m_pLeft;
        private PersonScript m_pRight;
        private PersonScript m_pSenkou;
        private PersonScript m_pKoukou;
        /// <summary>
        /// Set to 1 by SetEventAttack; the skill route of IsTokugeki requires 0, while the item
        /// route ignores it.
        /// </summary>
        private int m_isFromEvent = 0;
        private int m_dwSouguu = 0;
        public bool IsOnlyAttackEnd
        {
            get { return m_isAttackEnd; }
        }

        /// <summary>
        /// Holds the ordered queue of turns. Index 0 plays first, Move always advances the first
        /// entry that has not ended, and SetAttackTurn may append a whole new round to it.
        /// </summary>
        List<BaseTurn> m_vtAttackTurn;
        public static BaseTurn LeftTurn;
        public static BaseTurn RightTurn;
        bool m_isChiryou;
        bool m_isAttackEnd;
        /// <summary>
        /// Holds 1, -1 or 0 from TsuigekiNum, and is reset to 0 when サードアイ cancels the extra turn.
        /// </summary>
        int m_dwTsugekiFlg;
        E_NormalState m_eNormalState;
        public static float ScreenY = 0.0f;
        /// <summary>
        /// The senkou person's count from HasSkillChouhuku plus any equipment bonus added in
        /// AttackInit; compared with m_dwKoukouMikiri through IsSenkouMikiri.
        /// </summary>
        int m_dwSenkouMikiri;
        int m_dwKoukouMikiri;
        public bool CanHangeki
        {
            get { return m_canHangeki; }
        }
        bool m_isSaidou = false;
        private PersonScript m_pKoutaiPerson;
        int m_dwItemTokugeki = 0;
        public PersonScript KoutaiPerson
        {
            get { return m_pKoutaiPerson; }
        }
        /// <summary>
        /// Returns true when the koutai person lost at least 30% of MaxHP during this attack, or
        /// fell to 30% or below from above it. Example: MaxHP 40 and start 20, now 10: the damage
        /// of 10 is below 12, but 10 &lt;= 12 and 20 &gt; 12, so the result is true. With a start
        /// of 12 the result would be false. When the start is -1 or the state is chiryou, the
        /// method returns false before it reads m_pKoutaiPerson.
        /// </summary>
        public bool IsCpuKoutai()
        {
            if (m_dwStartHP > 0 && !m_isChiryou)
            {
                int rDamage = m_dwStartHP - m_pKoutaiPerson.PersonData.TargetHP;
                if (m_pKoutaiPerson.PersonData.MaxHP*0.3 <= rDamage ||
                    (m_pKoutaiPerson.PersonData.TargetHP <= m_pKoutaiPerson.PersonData.MaxHP * 0.30f && m_dwStartHP > m_pKoutaiPerson.PersonData.MaxHP *0.30f))
                {
                    return true;
                }
            }
            return false;
        }

        public int DwKyori
        {
            get { return m_dwKyori; }
        }
        int m_dwSouguuCnt = 0;
        /// <summary>
        /// Positive when the senkou count is higher; SetAttackTurn lets the 待ち伏せ side strike first
        /// only when this is 0 or less, so a tie goes to the koukou person.
        /// </summary>
        private int IsSenkouMikiri
        {
            get { return m_dwSenkouMikiri - m_dwKoukouMikiri; }
        }
        /// <summary>
        /// The cast throws InvalidCastException if the senkou person's first turn is not an
        /// AttackTurn, as in the chiryou states.
        /// </summary>
        public AttackTurn SenkouAttackTurnSample
        {
            get { return (AttackTurn)m_vtAttackTurn.First(m => m_pSenkou == m.AttackPerson); }
        }

        /// <summary>
        /// Returns 0 for an empty list instead of indexing into it.
        /// </summary>
        public int AttackTurnFirstCnt
        {
            get {
                if (m_vtAttackTurn.Count > 0)
                {
                    return m_vtAttackTurn[0].GeneralCnt;
                }
                return 0;
            }
        }

        public bool IsChiryou
        {
            get { return m_isChiryou; }
          
        }
        /// <summary>
        /// Order matters here: the mikiri counts and the equipment change come before the turns are
        /// built, and SetLeftRightData must run before the StatusDisp panels, which receive the
        /// static LeftTurn and RightTurn.
        /// </summary>
        protected void AttackInit()
        {
            if (!IsChiryou && m_pSenkou != null && m_pKoukou != null)
            {
                
                // A koutai person is chosen only when the two persons have IsMikata2 values of 0
                // and 1, and the side with 0 has DoublePeople entries; its HP is then recorded for
                // IsCpuKoutai.
                if (m_pSenkou.PersonData.IsMikata2 == 0 && m_pKoukou.PersonData.IsMikata2 == 1 &&
                    m_pSenkou.PersonData.DoublePeople.Count > 0)
                {
                    m_pKoutaiPerson = m_pSenkou;
                }
                else if (m_pSenkou.PersonData.IsMikata2 == 1 && m_pKoukou.PersonData.IsMikata2 == 0 &&
                    m_pKoukou.PersonData.DoublePeople.Count > 0)
                {
                    m_pKoutaiPerson = m_pKoukou;
                }

                if (m_pKoutaiPerson != null)
                {
                    m_dwStartHP = m_pKoutaiPerson.PersonData.TargetHP;
                }

            }
            // Equipping 星光術弾 adds 1 to a count and サードアイ adds 5, so equipment can win the
            // IsSenkouMikiri comparison without the skill.
            m_dwSenkouMikiri = m_pSenkou.HasSkillChouhuku("見切り");
            m_dwKoukouMikiri = m_pKoukou.HasSkillChouhuku("見切り");
            if (m_pSenkou != null && m_pSenkou.PersonData.EquipItemName == "星光術弾")
            {
                m_dwSenkouMikiri += 1;
            }
            if (m_pSenkou != null && m_pSenkou.PersonData.EquipItemName == "サードアイ")
            {
                m_dwSenkouMikiri += 5;
            }
            if (m_pKoukou != null && m_pKoukou.PersonData.EquipItemName == "星光術弾")
            {
                m_dwKoukouMikiri += 1;
            }
            if (m_pKoukou != null && m_pKoukou.PersonData.EquipItemName == "サードアイ")
            {
                m_dwKoukouMikiri += 5;
            }
            

            ScreenY = m_pSenkou.ScreenPoint.y;

            // SetLeftRightData later overwrites both fields from the map positions before anything
            // reads them.
            if (m_pSenkou.ScreenPoint.x >= m_pKoukou.ScreenPoint.x)
            {
                m_pLeft = m_pSenkou;
                m_pRight = m_pKoukou;
            }

            // Runs before the turns exist, so each turn is built with the item equipped after any
            // switch.
            ChangeEquipmentIfNeeded();

            m_vtAttackTurn = new List<BaseTurn>();
            if (m_isChiryou)
            {
                if (m_isSaidou)
                {
                    m_vtAttackTurn.Add(new SaudouTurn(m_pSenkou, m_pKoukou, m_eNormalState, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                }
                else
                {
                    m_vtAttackTurn.Add(new ChiryouTurn(m_pSenkou, m_pKoukou, m_eNormalState, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                }
            }
            else
            {
                SetAttackTurn();
            }

            // Init runs only after the list is complete, because each turn received a reference to
            // the same list at construction.
            m_vtAttackTurn.ForEach(atk => atk.Init());
            SetLeftRightData();
            m_tLeftStatus = new StatusDisp(LeftTurn, RightTurn, m_pLeft, true);
            m_tRightStatus = new StatusDisp(RightTurn, LeftTurn, m_pRight, false);
            m_vtDispHP.Add(m_tLeftStatus);
            m_vtDispHP.Add(m_tRightStatus);

            // Every path above adds at least one turn, so index 0 exists here.
            if (m_vtAttackTurn[0].IsAnime)
            {
                AttackAnimeCamera.InitSet(this);
            }

        }
        /// <summary>
        /// Builds one round in order: possible 待ち伏せ turns first, otherwise the normal order, then
        /// souguu labels, then extra 追撃 turns. Move calls it again on a 突撃, which appends a second
        /// round to the list already there.
        /// </summary>
        protected void SetAttackTurn()
        {
            // Each call may pick a dual partner whose turn directly follows that side's turn
            // below.
            m_pDoubleAttackSenkou = SetDualRate(m_pSenkou, ref m_dwDualAttackRateSenkou, ref m_isDoubleAttackSenkou);
            m_pDoubleAttackKoukou = SetDualRate(m_pKoukou, ref m_dwDualAttackRateKoukou, ref m_isDoubleAttackKoukou);

            // A counter attack needs a weapon equipped by the koukou person that is in range at
            // m_dwKyori.
            m_canHangeki = m_pKoukou.PersonData.EquipItem != null && m_pKoukou.PersonData.EquipItem.IsBuki &&
                m_pKoukou.PersonData.EquipItem.IsShatei(m_dwKyori, m_pKoukou);

            var isKoukouMatiFuseKoukou = false;
            var isKoukouMatiFuseKoukouEndPattern = false;

            // Applies when only the koukou person has 待ち伏せ against the other, or when it equips
            // サードアイ; a koukou person with IsKizetsu set falls through to the normal order.
            if ((m_pKoukou.HasSkill("待ち伏せ", m_pSenkou) && !m_pSenkou.HasSkill("待ち伏せ", m_pKoukou)) ||
                m_pKoukou.PersonData.EquipItemName == "サードアイ")
            {
                if (!m_pKoukou.PersonData.IsKizetsu)
                {

                    //先行を仕掛けられる
                    if (m_canHangeki)
                    {
                        //待ち伏せマシな時待ち伏せ
                        if (IsSenkouMikiri <= 0)
                        {
                            m_vtAttackTurn.Add(new AttackTurn(m_pKoukou, m_pSenkou, m_vtAttackTurn, m_dwKyori,
                                m_eNormalState));

                            if (m_isDoubleAttackKoukou)
                            {
                                m_vtAttackTurn.Add(new AttackTurn(m_pDoubleAttackKoukou, m_pSenkou, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                            }
                            if (m_pKoukou.PersonData.EquipItemName == "サードアイ")
                            {
                                m_vtAttackTurn[0].AtkSkillNameList.Add(m_pKoukou.PersonData.EquipItemName);
                            }
                            else
                            {
                                m_vtAttackTurn[0].AtkSkillNameList.Add("待ち伏せ");
                            }
                            isKoukouMatiFuseKoukou = true;
                        }
                        else
                        {
                            //逆に先行を食らう
                            isKoukouMatiFuseKoukouEndPattern = true;
                        }
                    }
                    // Adds the senkou turn and its dual turn after the koukou turns, but only when
                    // the koukou turn was actually placed first.
                    if (isKoukouMatiFuseKoukou)
                    {
                        //後攻
                        m_vtAttackTurn.Add(new AttackTurn(m_pSenkou, m_pKoukou, m_vtAttackTurn, m_dwKyori,
                            m_eNormalState));
                        if (m_isDoubleAttackSenkou)
                        {
                            m_vtAttackTurn.Add(new AttackTurn(m_pDoubleAttackSenkou, m_pKoukou, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                        }
                    }

                }
            }
            // Normal order: the senkou turn, its dual turn, then the koukou turn and its dual
            // turn, which are added only when m_canHangeki is true.
            if (!isKoukouMatiFuseKoukou)
            {
                m_vtAttackTurn.Add(new AttackTurn(m_pSenkou, m_pKoukou, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                if (m_isDoubleAttackSenkou)
                {
                    m_vtAttackTurn.Add(new AttackTurn(m_pDoubleAttackSenkou, m_pKoukou, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                }
                if (m_canHangeki)
                {
                    m_vtAttackTurn.Add(new AttackTurn(m_pKoukou, m_pSenkou, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                    if (m_isDoubleAttackKoukou)
                    {
                        m_vtAttackTurn.Add(new AttackTurn(m_pDoubleAttackKoukou, m_pSenkou, m_vtAttackTurn, m_dwKyori, m_eNormalState));
                    }
                }
                if (isKoukouMatiFuseKoukouEndPattern)
                {
                    // Records the equipped item name as the cause when the senkou person lacks the
                    // 見切り skill, because in that case the win came from the equipment bonus.
                    if (m_pSenkou != null && !m_pSenkou.HasSkill("見切り", m_pKoukou))
                    {
                        m_vtAttackTurn[0].DefMikirareNameList.Add(new MikirareSkill("待ち伏せ", m_pSenkou.PersonData.EquipItemName));
                    }
                    else
                    {
                        m_vtAttackTurn[0].DefMikirareNameList.Add(new MikirareSkill("待ち伏せ", "見切り"));
                    }
                }
            }
            // A souguu code of 1 labels the first turn with one name, in priority order: 暗闇遭遇 on a
            // sakuteki map, then 潜伏, then 無意識.
            if (m_dwSouguu == 1)
            {
                if (GameStartScript.GStageScript.IsSakutekiMap)
                {
                    m_vtAttackTurn[0].AtkSkillNameList.Add("暗闇遭遇");
                }
                else if (m_pSenkou.HasSkill("潜伏"))
                {
                    m_vtAttackTurn[0].AtkSkillNameList.Add("潜伏");
                }
                else if (m_pSenkou.HasSkill("無意識"))
                {
                    m_vtAttackTurn[0].AtkSkillNameList.Add("無意識");
                }
            }
            m_dwTsugekiFlg = TsuigekiNum(m_pSenkou.PersonData.Hayasa2, m_pKoukou.PersonData.Hayasa2);

            // The senkou person gets an extra turn when it is 5 or more faster, or has 追撃. If the
            // koukou person equips サードアイ, no turn is added; a MikirareSkill is recorded on the
            // senkou person's first turn instead, and the flag is reset to 0.
            if (m_dwTsugekiFlg == 1 || m_pSenkou.HasSkill("追撃", m_pKoukou))
            {
                if (m_pKoukou != null && m_pKoukou.PersonData.EquipItemName == "サードアイ")
                {
                    if (m_vtAttackTurn.Any(at => at.AttackPerson == m_pSenkou))
                    {
                        m_vtAttackTurn[m_vtAttackTurn.IndexOf(m_vtAttackTurn.First(at => at.AttackPerson == m_pSenkou))].AtkMikirareNameList
                            .Add(new MikirareSkill("追撃", "サードアイ"));
                    }
                    m_dwTsugekiFlg = 0;
                }
                else
                {
                    var tAnotherTurn = new AttackTurn(m_pSenkou, m_pKoukou, m_vtAttackTurn, m_dwKyori,
                        m_eNormalState);
                    // The 追撃 label marks an extra turn granted by the skill; when speed alone
                    // grants it (flag 1), no label is added.
                    if (m_dwTsugekiFlg != 1)
                    {
                        tAnotherTurn.AtkSkillNameList.Add("追撃");
                    }
                    m_vtAttackTurn.Add(tAnotherTurn);
                }
            }
            // The koukou person's extra turn mirrors the senkou case with flag -1, and it is
            // considered only when a counter attack is possible.
            if (m_canHangeki)
            {
                if (m_dwTsugekiFlg == -1 || m_pKoukou.HasSkill("追撃", m_pSenkou))
                {
                    if (m_pSenkou != null && m_pSenkou.PersonData.EquipItemName == "サードアイ")
                    {
                        if (m_vtAttackTurn.Any(at => at.AttackPerson == m_pKoukou))
                        {
                            m_vtAttackTurn[m_vtAttackTurn.IndexOf(m_vtAttackTurn.First(at => at.AttackPerson == m_pKoukou))].AtkMikirareNameList
                                .Add(new MikirareSkill("追撃", "サードアイ"));
                        }
                        m_dwTsugekiFlg = 0;
                    }
                    else
                    {
                        var tAnotherTurn = new AttackTurn(m_pKoukou, m_pSenkou, m_vtAttackTurn, m_dwKyori,
                            m_eNormalState);
                        if (m_dwTsugekiFlg != -1)
                        {
                            tAnotherTurn.AtkSkillNameList.Add("追撃");
                        }
                        m_vtAttackTurn.Add(tAnotherTurn);
                    }

                }
            }

        }

        /// <summary>
        /// Walks DoublePeopleList in order, rolling once for each entry that has 便乗 toward the
        /// target and a non-chiryou item in range. The first success sets isDualExe and returns
        /// that person. Otherwise the method returns null, and the rate holds the last value
        /// computed, which is 0 if the last non-null entry did not qualify.
        /// </summary>
        protected PersonScript SetDualRate(PersonScript pTarget, ref float dwDualAttackRate, ref bool isDualExe)
        {
            isDualExe = false;
            if (pTarget != null)
            {
                //便乗仕掛けた場合
                foreach (var p in pTarget.PersonData.DoublePeopleList)
                {
                    if (p != null)
                    {
                        dwDualAttackRate = 0;
                        if (p.HasSkill("便乗", pTarget) && p.PersonData.EquipItem != null &&
                            !p.PersonData.EquipItem.IsChiryou && p.PersonData.EquipItem.IsShatei(m_dwKyori, p))
                        {

                            // The rate is Waza + 10 × support level + 1; for example, Waza 12 at
                            // level 2 gives 12 + 21 = 33, which is then passed to IsKakuritsu100.
                            dwDualAttackRate = p.PersonData.Waza + (10*GameStartScript.GD.ShienList.GetShienLevel(pTarget.ShortName, p.ShortName) + 1);
                            if (CommonFunctions.IsKakuritsu100(dwDualAttackRate))
                            {
                                isDualExe = true;
                                return p;
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Acts only when the current weapon is out of range; it equips the first item in ItemList
        /// that is Usable against the koukou person, and leaves the equipment unchanged if none is.
        /// </summary>
        protected void ChangeEquipmentIfNeeded()
        {
            if (m_pSenkou.PersonData.EquipItem != null)
            {
                if (!m_pSenkou.PersonData.EquipItem.IsShatei(CommonFunctions.GetKyori(m_pSenkou, m_pKoukou), m_pSenkou))
                {
                    var itemList = m_pSenkou.PersonData.ItemBukiList;
                    if (m_eNormalState == E_NormalState.E_CHIRYOUCHOICE)
                    {
                        itemList = m_pSenkou.PersonData.ItemChiryouList;
                    }
                    if (m_pSenkou.PersonData.ItemList.Any(it => it.Usable(m_pSenkou, m_pKoukou)))
                    {
                        m_pSenkou.PersonData.EquipItem = m_pSenkou.PersonData.ItemList.First(it => it.Usable(m_pSenkou, m_pKoukou));
                    }
                }
            }
        }

        /// <summary>
        /// A gap of 5 or more decides the result: 12 vs 7 gives 1, 7 vs 12 gives -1, and 10 vs 7
        /// gives 0.
        /// </summary>
        public static int TsuigekiNum(int senkouHayasa, int koukouHayasa)
        {
            if (senkouHayasa - koukouHayasa >= 5)
            {
                return 1;
            }
            if (koukouHayasa - senkouHayasa >= 5)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Sums GetDamageNum over every turn this person attacks in, including dual-free extra
        /// turns and any turns appended by a 突撃 round.
        /// </summary>
        public int SenkouAttackTotalNum
        {
            get { return m_vtAttackTurn.Where(atk => atk.AttackPerson == m_pSenkou).Sum(atk => atk.GetDamageNum()); }
        }
        public int KoukouAttackTotalNum
        {
            get { return m_vtAttackTurn.Where(atk => atk.AttackPerson == m_pKoukou).Sum(atk => atk.GetDamageNum()); }
        }

        public int TotalDiff
        {
            get { return SenkouAttackTotalNum - KoukouAttackTotalNum; }
        }
        /// <summary>
        /// The 究極冷凍剣 route works only while m_dwItemTokugeki is 0; IsTokugeki increments it on
        /// success, so the item can trigger at most once per Attack.
        /// </summary>
        protected bool IsTotsugekiByItem(PersonScript pTokugeki)
        {
            if (pTokugeki.PersonData.EquipItem != null &&
                pTokugeki.PersonData.EquipItem.Kaisuu > 0 &&
                pTokugeki.PersonData.EquipItem.BaseName == "究極冷凍剣" && m_dwItemTokugeki == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both persons must be alive. The skill route needs 突撃, TargetHP at least half of MaxHP
        /// and a non-event attack, then a roll with chance equal to the Hayasa2 gap plus TargetHP /
        /// 2 (integer division). Example: Hayasa2 10 vs 8 at 20 HP gives 2 + 10 = 12. The item
        /// route skips the roll.
        /// </summary>
        protected bool IsTokugeki(PersonScript pTokugeki, PersonScript pAite)
        {
            if(!pTokugeki.IsDead && !pAite.IsDead){
            if ((pTokugeki.HasSkill("突撃", pAite) && pTokugeki.PersonData.TargetHP * 2 >= pTokugeki.PersonData.MaxHP &&
                m_isFromEvent == 0) || IsTotsugekiByItem(pTokugeki))
            {
                var nRand = pTokugeki.PersonData.Hayasa2 - pAite.PersonData.Hayasa2 + (pTokugeki.PersonData.TargetHP/2);
                if (CommonFunctions.IsKakuritsu100(nRand) || IsTotsugekiByItem(pTokugeki))
                {
                    if (IsTotsugekiByItem(pTokugeki))
                    {
                        m_dwItemTokugeki++;
                    }
                    return true;
                }
            }
            }
            return false;
        }
        /// <summary>
        /// Applies the same IsKaihi value to every turn in the list.
        /// </summary>
        public void SetMiss(bool isMiss)
        {
            m_vtAttackTurn.ForEach(atkTurn => atkTurn.IsKaihi = isMiss);
        }

        /// <summary>
        /// The flag has to be set as well as forwarded to the turns, because IsTokugeki checks it
        /// when deciding a later 突撃.
        /// </summary>
        public void SetEventAttack()
        {
            m_isFromEvent = 1;
            m_vtAttackTurn.ForEach(atkTurn => atkTurn.SetEventAttack());
        }

        /// <summary>
        /// Keeps only the first dwTurn entries; when dwTurn is at least the count, nothing changes.
        /// </summary>
        public void RemoveAttackTurn(int dwTurn)
        {
            if (m_vtAttackTurn.Count > dwTurn)
            {
                m_vtAttackTurn.RemoveRange(dwTurn, m_vtAttackTurn.Count - dwTurn);
            }
        }

        /// <summary>
        /// Runs once per frame. It shows the battle camera for animated turns, updates both panels
        /// and advances the first unfinished turn. When that turn ends with either person dead, the
        /// remaining unfinished turns are dropped. Once all turns end, Move either starts a 突撃
        /// round or, on later frames, runs MoveAfter.
        /// </summary>
        public void Move()
        {
            if (m_vtAttackTurn[0].IsAnime)
            {
                if (MainCamera.activeSelf)
                {
                    MainCamera.SetActive(false);
                }
                if (!AttackBGCamera.activeSelf)
                {
                    AttackBGCamera.SetActive(true);
                }
            }
            m_vtDispHP.ForEach(disp => disp.Move());
            if (!m_isAttackEnd)
            {
                if (m_vtAttackTurn.Any(attack => !attack.IsEnd))
                {
                    var tPastAttack = m_vtAttackTurn.First(attack => !attack.IsEnd);
                    tPastAttack.Move();
                    if (tPastAttack.IsEnd)
                    {
                        if (m_pSenkou.PersonData.IsDead || m_pKoukou.PersonData.IsDead)
                        {
                            m_vtAttackTurn.RemoveAll(atk => !atk.IsEnd);
                        }
                    }
                }

                // This is computed after the removal above, so a death ends the battle on the same
                // frame.
                m_isAttackEnd = m_vtAttackTurn.All(attack => attack.IsEnd);

                if (m_isAttackEnd && !m_isChiryou)
                {
                    // The koukou person is checked only if the senkou check fails and a counter
                    // attack is possible, so at most one roll succeeds per frame.
                    if (IsTokugeki(m_pSenkou, m_pKoukou) || (m_canHangeki && IsTokugeki(m_pKoukou, m_pSenkou)))
                    {
                        //突撃は発動する
                        SetAttackTurn();

                        if (m_pSenkou.HasSkill("突撃", m_pKoukou))
                        {
                            // The first unfinished turn is the first turn of the round
                            // SetAttackTurn just appended.
                            m_vtAttackTurn.Where(atk => !atk.IsEnd).First().AtkSkillNameList.Add("突撃");
                        }
                        if (m_pKoukou.HasSkill("突撃", m_pSenkou))
                        {
                            m_vtAttackTurn.Where(atk => !atk.IsEnd).First().DefSkillNameList.Add("突撃");
                        }
                        // Every turn, including those already played, is reset and re-initialised,
                        // and m_isAttackEnd is cleared so that Move keeps advancing the new round.
                        m_vtAttackTurn.ForEach(at => { at.ResetForTotsugeki(); at.Init(); });
                        m_isAttackEnd = false;
                    }
                }
            }
            else
            {
                MoveAfter();
            }
        }

        protected static GameObject MainCamera
        {
            get { return GameStartScript.GCameraScript.gameObject; }
        }

        public static GameObject AttackBGCamera
        {
            get { return GameStartScript.GetGameObject("AttackAnimeBGCamera"); }
        }

        /// <summary>
        /// Finalizes both persons, destroys the static bullets and puts the main camera back. For a
        /// souguu code of 2, the koukou person reappears, moving onto the senkou person's square if
        /// the senkou person died. Codes of 10 and up use the tens digit with the roles swapped;
        /// for example, 25 gives kind 2 for the senkou person.
        /// </summary>
        public void FinalizeAttack()
        {
            m_pSenkou.AttackDotFinalize();
            m_pKoukou.AttackDotFinalize();

            m_staticBulletManager.ForEach(m => m.DestoryAll() );
            MainCamera.SetActive(true);
            AttackBGCamera.SetActive(false);
            if (m_dwSouguu > 0)
            {
                int dwSouguuKind;
                if (m_dwSouguu < 10)
                {
                    dwSouguuKind = m_dwSouguu;
                    if (dwSouguuKind == 2)
                    {
                        if (m_pSenkou.IsDead)
                        {
                            m_pKoukou.SetMasDirectly(m_pSenkou.MasData, true, true);
                        }
                        m_pKoukou.SetWarpAppearDot();
                        m_pKoukou.WarpDisappear = false;
                    }
                }
                else if (m_dwSouguu >= 10)
                {
                    dwSouguuKind = m_dwSouguu / 10;
                    if (dwSouguuKind == 2)
                    {
                        if (m_pKoukou.IsDead)
                        {
                            m_pSenkou.SetMasDirectly(m_pKoukou.MasData, true, true);
                        }
                        m_pSenkou.SetWarpAppearDot();
                        m_pSenkou.WarpDisappear = false;
                    }
                }
            }
            TalkDone = false;
        }

        public bool IsSouguu
        {
            get { return m_dwSouguu > 0; }
        }
        public bool IsSouguuEnd
        {
            // The counter must pass 120 - MessageWait × 30; with MessageWait 1 the threshold is
            // 90. Pressing button 0 jumps the counter to 120, which the next increment makes 121.
            get { return m_dwSouguuCnt > 120 - Global.setting3.MessageWait * 30; }
        }
        public void SouguuMove()
        {
            if (InputKey.IsButton0Down)
            {
                m_dwSouguuCnt = 120;
            }
            m_dwSouguuCnt++;
        }
        /// <summary>
        /// Draws the current unfinished turn. Once all turns have ended, it keeps drawing the last
        /// ended turn while m_isAttackEnd is still false or while the last turn is animated, then
        /// lets AttackAfter draw. A true result from AttackAfter hides the HP panels.
        /// </summary>
        public void Draw()
        {

            bool isMoveAfterDraw = false;
            if (m_vtAttackTurn.Any(attack => !attack.IsEnd))
            {
                var tPastAttack = m_vtAttackTurn.First(attack => !attack.IsEnd);
                tPastAttack.Draw();
            }
            else
            {
                if (!m_isAttackEnd || m_vtAttackTurn.Last().IsAnime)
                {
                    var tPastAttack = m_vtAttackTurn.Last(attack => attack.IsEnd);
                    tPastAttack.Draw();
                }
                if (m_tAttackAfter != null)
                {
                    isMoveAfterDraw = m_tAttackAfter.Draw();
                }

            }
            if (!isMoveAfterDraw)
            {
                m_vtDispHP.ForEach(disp => disp.Draw());
            }

        }

        /// <summary>
        /// Needs m_isAttackEnd plus either a finished AttackAfter or a koukou gate kind with
        /// IsMikata 1, which does not wait for AttackAfter.
        /// </summary>
        public bool IsEnd
        {
            get
            {
                var isGateKoukou = m_pKoukou.IsGateKind != 0 && m_pKoukou.PersonData.IsMikata == 1;
                return m_isAttackEnd && (IsMoveAfter() || isGateKoukou);
            }
        }

        protected bool IsMoveAfter()
        {
            if (m_tAttackAfter != null)
            {
                return m_tAttackAfter.IsEnd;
            }
            return false;
        }

        AttackAfter m_tAttackAfter;
        /// <summary>
        /// AttackAfter is created on the first call and reused after that, so its state carries
        /// across frames.
        /// </summary>
        protected void MoveAfter()
        {
            if (m_tAttackAfter == null)
            {
                m_tAttackAfter = new AttackAfter(m_pSenkou, m_pKoukou, m_vtAttackTurn, m_eNormalState);
            }
            m_tAttackAfter.Move();
        }
        float m_dwCnt = 0;
        bool m_isUp = false;

        /// <summary>
        /// Runs during the preview before battle. It refreshes the left and right data and bobs
        /// m_dwCnt between -3 and 3 in steps of 0.2. For E_ATTACKCHOICE it picks the side with
        /// IsMikata 1 (the right side if the left side is not), and for E_CHIRYOUCHOICE it picks
        /// the senkou side. An item that is not listed is replaced by the first listed item, and
        /// cycling is offered when two or more items qualify.
        /// </summary>
        public void MovePredicate(E_NormalState eNormalState)
        {
            SetLeftRightData();

            if (m_pLeft != null && m_pRight != null)
            {
                CommonFunctions.UpDownFloat(ref m_dwCnt, 3, -3, 0.2f, ref m_isUp);
                PersonScript pPerson = null;
                List<Item> equipableList = null;
                switch (eNormalState)
                {
                    //攻撃時の武器変更
                    case E_NormalState.E_ATTACKCHOICE:
                        pPerson = m_pLeft.PersonData.IsMikata == 1 ? m_pLeft : m_pRight;
                        equipableList = pPerson.PersonData.ItemBukiList.Where(i => pPerson.IsEquipable(i) && i.IsShatei(CommonFunctions.GetKyori(m_pLeft, m_pRight), pPerson)).ToList();
                        break;
                    //治療時の治療変更
                    case E_NormalState.E_CHIRYOUCHOICE:
                        pPerson = m_pLeft == m_pSenkou ? m_pLeft : m_pRight;
                        equipableList = pPerson.PersonData.ItemChiryouList.Where(i => i.Usable(pPerson, m_pKoukou)).ToList();
                        break;
                }
                if (equipableList != null && pPerson != null)
                {
                    if (equipableList.Count > 0 && !equipableList.Contains(pPerson.PersonData.EquipItem))
                    {
                        pPerson.PersonData.EquipItem = equipableList.First();
                    }
                    if (equipableList.Count > 1)
                    {
                        MoveEquipItemChange(equipableList, pPerson);
                    }
                }
            }
        }
        /// <summary>
        /// MovePredicate has already made the equipped item a member of the list, so IndexOf
        /// returns a valid index. Buttons 2 and 3 step that index by +1 and -1 within 0 to Count -
        /// 1 through NumUp.
        /// </summary>
        protected void MoveEquipItemChange(List<Item> equipableList, PersonScript pPerson)
        {
            int tID = equipableList.IndexOf(pPerson.PersonData.EquipItem);
            if (InputKey.IsButton2Down)
            {
                CommonFunctions.NumUp(ref tID, 1, 0, equipableList.Count() - 1, true);
            }
            else if (InputKey.IsButton3Down)
            {
                CommonFunctions.NumUp(ref tID, -1, 0, equipableList.Count() - 1, true);
            }
            var equipItem = equipableList[tID];
            pPerson.PersonData.EquipItem = equipItem;
        }
        /// <summary>
        /// Draws the equipment name 35 px in from the left and the Kaisuu text right-aligned 10 px
        /// inset. Arrow icons appear only for an IsMikata 1 person with two or more equipable items
        /// in range, and m_dwCnt moves the two arrows in opposite directions. Up or down icons
        /// follow the sign of Is3SukumiYuuri.
        /// </summary>
        protected void DrawEquipXY(string sKey, PersonScript pPerson, Rect rectUp, BaseTurn pAttackTurn, bool isChiryou)
        {
            var dwNameLeft = 35f;
            rectUp.x += dwNameLeft;
            rectUp.width -= dwNameLeft;
            NGUI2D.DrawUILabel(sKey + "1", rectUp, pPerson.PersonData.EquipItemName,
                                        20, Color.white, UIWidget.Pivot.Left);
            rectUp.width -= 10;
            if (pPerson.PersonData.EquipItem != null)
            {
                NGUI2D.DrawUILabel(sKey + "2", rectUp, pPerson.PersonData.EquipItem.KaisuuNumStr,
                                            22, Color.white, UIWidget.Pivot.Right);
            }

            var targetList = pPerson.PersonData.ItemBukiList;
            if (isChiryou)
            {
                targetList = pPerson.PersonData.ItemChiryouList;
            }
            if (pPerson.PersonData.IsMikata == 1 && (targetList.Count(i => pPerson.IsEquipable(i) && i.IsShatei(CommonFunctions.GetKyori(m_pRight, m_pLeft), pPerson)) > 1))
            {
                var rectX = new Rect(rectUp.xMin + 20, rectUp.yMin - 10, 25, 25);
                var rectY = new Rect(rectX);
                var changeRect = new Rect(rectX.xMax + 10, rectUp.yMin - 15, 100, 30);

                rectX.x += m_dwCnt;
                NGUI2D.DrawUITexture(sKey + "X", rectX, "左", false, false, 1f, 2);
                rectY.x += 140;
                rectY.x -= m_dwCnt;
                NGUI2D.DrawUITexture(sKey + "Y", rectY, "右", false, false, 1f, 2);
                NGUI2D.DrawUITexture(sKey + "change", changeRect, "change", false, false, 1f, 3);

            }

            if (!isChiryou && pAttackTurn != null)
            {
                if (pAttackTurn.Is3SukumiYuuri > 0)
                {
                    Rect u = new Rect(rectUp.xMin - dwNameLeft + 5, rectUp.yMin + 10 + m_dwCnt, 30, 30);
                    NGUI2D.DrawUITexture(sKey + "Up", u, "上", true, false, 1f, 4);
                }
                else if (pAttackTurn.Is3SukumiYuuri < 0)
                {
                    Rect d = new Rect(rectUp.xMin - dwNameLeft + 5, rectUp.yMin + 10 - m_dwCnt, 30, 30);
                    NGUI2D.DrawUITexture(sKey + "Down", d, "下", true, false, 1f, 4);
                }
            }

        }


        /// <summary>
        /// Places two 250 × 50 boxes with their tops at Screen.height - 50 - 425; at a height of
        /// 1080 that is 605. The right box mirrors the left one from the screen edge, and each
        /// side's turn count is passed on to choose the x2 label.
        /// </summary>
        public void DrawPredicateAttack(bool isChiryou = false)
        {
            //左右描画
            var dwLeft = 25;
            var dwRight = 250;
            var dwHeight = 50;
            var dwTop = Screen.height - dwHeight - (180 + 245);
            var sKeyLeft = "predicate_left";
            var sKeyRight = "predicate_right";
            var rectLeft = new Rect(dwLeft, dwTop, dwRight, dwHeight);
            var rectLeftUnderName = "戦闘確認_武器_" + m_pLeft.PersonData.MikataString;
            NGUI2D.DrawUITexture(rectLeftUnderName + "_L", new Rect(rectLeft.xMin - 5, rectLeft.yMin - 1.5f, rectLeft.width + 10, rectLeft.height + 3), rectLeftUnderName, false, 1f);
            var rectRight = new Rect(Screen.width - dwLeft - dwRight, dwTop, dwRight, dwHeight);
            var sRightUnderName = "戦闘確認_武器_" + m_pRight.PersonData.MikataString;
            NGUI2D.DrawUITexture(sRightUnderName + "_R", new Rect(rectRight.xMin - 5, rectRight.yMin - 1.5f, rectRight.width + 10, rectRight.height + 3), sRightUnderName, false, 1f);
            DrawEquipXY(sKeyLeft, m_pLeft, rectLeft, LeftTurn, isChiryou);
            DrawEquipXY(sKeyRight, m_pRight, rectRight, RightTurn, isChiryou);

            int dwLeftTurn = 0;
            dwLeftTurn = m_vtAttackTurn.Count(att => att.AttackPerson == m_pLeft);
            int dwRightTurn = 0;
            dwRightTurn = m_vtAttackTurn.Count(att => att.AttackPerson == m_pRight);

            DrawLeftRightDetail(m_pLeft, sKeyLeft, LeftTurn, dwLeftTurn, rectLeft, true);
            DrawLeftRightDetail(m_pRight, sKeyRight, RightTurn, dwRightTurn, rectRight, false);

        }

        /// <summary>
        /// The detail column has the box's width, so its left edge equals rectBox.xMin. Its top
        /// sits one box width (250 px) below the box, which leaves room for the face image drawn
        /// above the name.
        /// </summary>
        void DrawLeftRightDetail(PersonScript pPerson, string sKey, BaseTurn pAttackTurn, int attackTime, Rect rectBox, bool isLeft)
        {
            //名前詳細の描画
            var dwRectW = rectBox.width;
            var dwLeftDetail = (rectBox.xMin + rectBox.xMax) / 2 - dwRectW / 2;
            var dwTopDetail = rectBox.yMax + rectBox.width;

            var rectName = new Rect(dwLeftDetail, dwTopDetail, dwRectW, 35);
            var rectDetailBox = new Rect(dwLeftDetail, dwTopDetail + 20, dwRectW, 130);

            DrawAttackDetail(pPerson, sKey, pAttackTurn, attackTime, rectDetailBox, rectName, isLeft);
        }


        /// <summary>
        /// The lower m_x is on the left; when the columns match, the greater m_y counts as left.
        /// The method returns true when leftP is already the left person.
        /// </summary>
        public static bool IsLeftRight(PersonScript leftP, PersonScript rightP)
        {
            if (leftP.TargetMasData.m_x == rightP.TargetMasData.m_x)
            {
                return leftP.TargetMasData.m_y > rightP.TargetMasData.m_y;
            }
            return (leftP.TargetMasData.m_x <= rightP.TargetMasData.m_x);
        }

        /// <summary>
        /// Orders the pair by map position and, in E_ATTACKCHOICE or E_CHIRYOUCHOICE, points the
        /// static LeftTurn and RightTurn at each side's first turn, or null if that side has none.
        /// In other states the statics keep their previous values.
        /// </summary>
        void SetLeftRightData()
        {
            PersonScript pLeft = m_pSenkou;
            PersonScript pRight = m_pKoukou;
            if (!IsLeftRight(m_pSenkou, m_pKoukou))
            {
                pRight = m_pSenkou;
                pLeft = m_pKoukou;
            }
            m_pLeft = pLeft;
            m_pRight = pRight;
            if (m_eNormalState == E_NormalState.E_ATTACKCHOICE)
            {
                AttackTurn pLeftAttackTurn = null;

                if (m_vtAttackTurn.Any(att => att.AttackPerson == pLeft))
                {
                    pLeftAttackTurn = (AttackTurn)m_vtAttackTurn.First(att => att.AttackPerson == pLeft);
                }

                AttackTurn pRightAttackTurn = null;
                if (m_vtAttackTurn.Any(att => att.AttackPerson == pRight))
                {
                    pRightAttackTurn = (AttackTurn)m_vtAttackTurn.First(att => att.AttackPerson == pRight);
                }
                LeftTurn = pLeftAttackTurn;
                RightTurn = pRightAttackTurn;
            }
            else if (m_eNormalState == E_NormalState.E_CHIRYOUCHOICE)
            {
                ChiryouTurn pLeftAttackTurn = null;

                if (m_vtAttackTurn.Any(att => att.AttackPerson == pLeft))
                {
                    pLeftAttackTurn = (ChiryouTurn)m_vtAttackTurn.First(att => att.AttackPerson == pLeft);
                }

                ChiryouTurn pRightAttackTurn = null;
                if (m_vtAttackTurn.Any(att => att.AttackPerson == pRight))
                {
                    pRightAttackTurn = (ChiryouTurn)m_vtAttackTurn.First(att => att.AttackPerson == pRight);
                }
                LeftTurn = pLeftAttackTurn;
                RightTurn = pRightAttackTurn;
            }
        }

        /// <summary>
        /// Draws the face, the backing textures, the name and HP. The attack, hit and hissatsu rows
        /// are drawn only when the turn is an AttackTurn, so a side with no turn shows HP alone.
        /// </summary>
        void DrawAttackDetail(PersonScript pPerson, string sKey, BaseTurn pAttackTurn, int attackTime, Rect rectbox, Rect rectName, bool isLeft)
        {
            //顔画像
            if (!isLeft)
            {

                Rect rectFace = new Rect(rectName.xMin, rectName.yMin - rectbox.width, rectbox.width, rectbox.width);
                pPerson.DrawTatieImage("L_attackImage", rectFace, "顔", -5, false, true, -1f, 0, true);
            }
            else
            {
                Rect rectFace = new Rect(rectName.xMin, rectName.yMin - rectbox.width, rectbox.width, rectbox.width);
                pPerson.DrawTatieImage("R_attackImage", rectFace, "顔", -5, true, true, -1f, 0, true);
            }

            //下敷き

            var sUnderNumName = "戦闘確認_数値_" + pPerson.PersonData.MikataString;
            var sUnderNameName = "戦闘確認_名前_" + pPerson.PersonData.MikataString;
            var sSideSuffix = isLeft ? "_L" : "_R";
            // Grows the backing by 15 px down and 5 px on each side before drawing, then the HP
            // row is laid out inside it with inset margins.
            rectbox.height += 15;
            rectbox.xMin -= 5;
            rectbox.width += 10;
            NGUI2D.DrawUITexture(sUnderNumName + sSideSuffix, rectbox, sUnderNumName, false, false, 1f, 3);

            rectName.yMin -= 5;
            rectName.height += 10;
            rectName.xMin -= 5;
            rectName.width += 10;
            NGUI2D.DrawUITexture(sUnderNameName + "NameBox" + sSideSuffix, rectName, sUnderNameName, false, false, 1f, 5);
            var personName = pPerson.DispName;
            NGUI2D.DrawUILabel(sUnderNameName + "NameBox2" + sSideSuffix, rectName, personName, 22, Color.white, UIWidget.Pivot.Center, 1f, false);

            //HP
            rectbox.height = 30;
            rectbox.y += 20;
            rectbox.width -= 90;
            rectbox.x += 45;
            var rectLine = new Rect(rectbox);
            rectLine.yMin += rectLine.height - 2;
            rectLine.height = 1;
            NGUI2D.DrawUITexture(sKey, rectLine, "line", true);
            rectbox.x += 30;
            Color color = Color.white;
            rectbox.width -= 60;
            var texSize = 24;
            NGUI2D.DrawUILabel(sKey + "HP", rectbox, "ＨＰ",
                                        texSize, color, UIWidget.Pivot.Left, false);

            NGUI2D.DrawUILabel(sKey + "HPV", rectbox, pPerson.PersonData.HP + " ",
                                        texSize, color, UIWidget.Pivot.Right, false);

            rectbox.y += 30;
            if (pAttackTurn is AttackTurn)
            {
                //攻撃力
                NGUI2D.DrawUILabel(sKey + "攻撃", rectbox, "攻撃",
                                           texSize, color, UIWidget.Pivot.Left, false);

                var dispDamage = "-- ";
                if (pAttackTurn != null)
                {
                    dispDamage = ((AttackTurn)pAttackTurn).GetDispDamageNum() + " ";
                }
                NGUI2D.DrawUILabel(sKey + "攻撃V", rectbox, dispDamage,
                                            texSize, color, UIWidget.Pivot.Right, false);
                // With two turns for this side, the multiplier shown is twice DispBukiAttackTime,
                // and it bobs with m_dwCnt.
                if (attackTime == 2)
                {
                    Rect rX2 = new Rect(rectbox.xMax, rectbox.yMin, 40, 25);
                    rX2.x += m_dwCnt;
                    NGUI2D.DrawUILabel("x2" + sKey, rX2, "x" + pAttackTurn.DispBukiAttackTime * 2, 22, Color.cyan, UIWidget.Pivot.Center, false);
                }

                rectbox.y += 27;
                //命中率
                NGUI2D.DrawUILabel(sKey + "命中", rectbox, "命中",
                                            texSize, color, UIWidget.Pivot.Left, false);

                var dispMeichuu = "-- ";
                if (pAttackTurn != null)
                {
                    dispMeichuu = ((AttackTurn)pAttackTurn).DispMeichuuRate.ToString("F0") + "%";
                }
                NGUI2D.DrawUILabel(sKey + "命中V", rectbox, dispMeichuu,
                                            texSize, color, UIWidget.Pivot.Right, false);
                rectbox.y += 27;
                //必殺発動率
                var dispHissatsu = "-- ";
                if (pAttackTurn != null)
                {
                    dispHissatsu = ((AttackTurn)pAttackTurn).HissatsuRate.ToString("F0") + "%";
                }
                NGUI2D.DrawUILabel(sKey + "必殺", rectbox, "必殺",
                                            texSize, color, UIWidget.Pivot.Left, false);
                NGUI2D.DrawUILabel(sKey + "必殺V", rectbox, dispHissatsu,
                                            texSize, color, UIWidget.Pivot.Right, false);
            }
        }
        /// <summary>
        /// Shared by every Attack; FinalizeAttack calls DestoryAll on each entry.
        /// </summary>
        public static List<BulletManager> m_staticBulletManager = new List<BulletManager>();

        /// <summary>
        /// Applies only when the two persons have different IsMikata2 values. 疾風 grants one more
        /// action after the koukou person dies, and IsShippuReAction stops it from repeating. 獣
        /// needs remaining movement and a current square in MovableMas with a positive remaining
        /// cost; the old OriginalIdou is stored in TmpIdou and the remaining movement becomes the
        /// new OriginalIdou. Otherwise the method returns E_TAIKI.
        /// </summary>
        public E_NormalState GetStateBySkillAfterAttack()
        {
            if (m_pSenkou.PersonData.IsMikata2 != m_pKoukou.PersonData.IsMikata2)
            {
                if (m_pSenkou.HasSkill("疾風") && !m_pSenkou.PersonData.IsShippuReAction &&
                    !m_pSenkou.PersonData.IsKonran && !m_pSenkou.PersonData.IsKizetsu && m_pKoukou.IsDead && !m_pSenkou.IsDead)
                {
                    m_pSenkou.PersonData.IsShippuReAction = true;
                    return E_NormalState.E_PERSONSELECTED;
                }
                if (m_pSenkou.HasSkill("獣")
                        && !m_pSenkou.IsDead
                        && !m_pSenkou.PersonData.IsKonran
                        && !m_pSenkou.PersonData.IsKizetsu
                        && m_pSenkou.RestIdou > 0
                        && m_pSenkou.PersonData.ActionEndTurnNum == 0
                        && !m_pSenkou.IsDead
                        && m_pSenkou.MovableMas.Any(m => m == m_pSenkou.MasData)
                        && m_pSenkou.MovableMas.First(m => m == m_pSenkou.MasData).m_dwMoveRestCost > 0)
                {
                    m_pSenkou.PersonData.TmpIdou = m_pSenkou.PersonData.OriginalIdou;
                    m_pSenkou.PersonData.OriginalIdou = m_pSenkou.RestIdou;
                    m_pSenkou.IsKemonoReAction = true;
                    return E_NormalState.E_PERSONSELECTED;
                }
            }
            return E_NormalState.E_TAIKI;
        }
    }
}
