/*
 * Think moves one CPU unit through a staged decision, handling one stage per call and keeping the
 * stage in m_dwThinkStage. Stage 0 tries a heal, a cure or using an item on itself. Stage 1
 * collects attack candidates. Stage 2 waits until target units finish their move calculations,
 * when damage-difference or evasion AI needs them. Stage 3 filters the candidates and picks an
 * attack, stage 4 picks a move, and stage 5 falls back to waiting. The helper calls fill the
 * inherited fields m_eCpuAction, m_targetMas, m_pTargetPerson and m_useBuki, which are then packed
 * into m_tCpuAction.
 */
using System.Linq;

namespace AssemblyCSharp
{
    /// <summary>
    /// 通常の敵
    /// </summary>
    public class CpuType_A : BaseCpuType
    {
        /// <summary>
        /// Current decision stage, from 0 to 5. It is only incremented in this class, so once it
        /// reaches 5 every later call rebuilds the same wait action.
        /// </summary>
        private int m_dwThinkStage = 0;


        public CpuType_A(PersonScript p)
            : base(p)
        {
        }

        public override void Think()
        {
            if (m_dwThinkStage == 0)
            {
                //回復する行動
                if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_静止攻撃))
                {
                    //動かないので自分がいるマスを攻撃
                    m_pCpu.MovableMas.Clear();
                    // This runs first in stage 0, so the stationary unit's movable squares are cut
                    // down to its own square before any candidate search in this or a later stage.
                    m_pCpu.MovableMas.Add(m_pCpu.MasData);
                }

                //回復があるなら、回復の候補を探索
                if (m_pCpu.HasAttackAI(E_CPU_AI_SPECIAL.E_AI_SPECIAL_回復) ||
                    m_pCpu.HasAttackAI(E_CPU_AI_SPECIAL.E_AI_SPECIAL_状態回復))
                {
                    // Fills m_VtChiryouDataList, which the heal and cure cases below read. It runs
                    // only when the unit has one of these two specials.
                    SetChiryouData();
                }

                //回復を指定しているかどうか。
                foreach (var special in m_pCpu.PersonData.CpuSpecialTypeList)
                {
                    // Specials are tried in the unit's listed order. The first one that builds an
                    // action returns, so the list order is the priority.
                    switch (special)
                    {
                        // Among candidates with a positive SenkouAttackTotalNum, the largest one
                        // wins. For example, totals of 5, 12 and 0 choose the 12. Because one
                        // positive total exists, the maximum is always positive.
                        case E_CPU_AI_SPECIAL.E_AI_SPECIAL_回復:
                            //回復できるユニットがいるなら
                            if (m_VtChiryouDataList.Any(ar => ar.AttackData.SenkouAttackTotalNum > 0))
                            {
                                //回復数が高いやつから回復
                                var tChiryouData =
                                    m_VtChiryouDataList
                                        .OrderByDescending(chi => chi.AttackData.SenkouAttackTotalNum)
                                        .First();
                                // SetChiryouActionData sets the inherited action fields that the
                                // CPUAction below packs.
                                SetChiryouActionData(tChiryouData);

                                m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson,
                                    m_useBuki);
                                return;
                            }
                            break;
                        // Picks the first candidate, in list order, whose target's equipped item
                        // name exactly equals this string.
                        case E_CPU_AI_SPECIAL.E_AI_SPECIAL_状態回復:
                            //呪われているならのやつなら  
                            if (m_VtChiryouDataList.Any(ar => ar.AttackData.SenkouPerson.PersonData.EquipItemName == "厄除札"))
                            {
                                var tChiryouData =
                                    m_VtChiryouDataList
                                        .First(ar => ar.AttackData.SenkouPerson.PersonData.EquipItemName == "厄除札");
                                SetChiryouActionData(tChiryouData);

                                m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson,
                                    m_useBuki);
                                return;
                            }
                            break;
                        // The healing items are checked first, then the antidote. A unit at full
                        // HP skips straight to the antidote check.
                        case E_CPU_AI_SPECIAL.E_AI_SPECIAL_回復アイテム:
                            //回復出来ないなら
                            if (m_pCpu.HasItem("傷薬") ||
                                m_pCpu.HasItem("特効薬") ||
                                m_pCpu.HasItem("治療薬"))
                            {
                                if (!m_pCpu.IsHPMAX)
                                {
                                    //近くに敵がいるなら
                                    if (ThinkForEscape())
                                    {
                                        //回復移動
                                        m_eCpuAction = E_CPUACTION.E_CPU_SELFITEM;
                                        // The item is used on the unit itself. m_targetMas is not
                                        // set in this branch, so CPUAction receives whatever value
                                        // it holds after ThinkForEscape returns true.
                                        m_pTargetPerson = m_pCpu;
                                        m_useBuki = m_pCpu.GetKauhukuItem();

                                        m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);
                                        return;
                                    }
                                    // This break leaves the special when a unit with a healing
                                    // item and missing HP finds no escape. Such a unit never
                                    // reaches the antidote check, even when it is poisoned.
                                    break;
                                }
                            }
                            //毒消しがあって、自分が毒なら
                            if (m_pCpu.HasItem("毒消し"))
                            {
                                if (m_pCpu.PersonData.IsPoison)
                                {
                                    //近くに敵がいるなら
                                    if (ThinkForEscape())
                                    {
                                        //回復移動
                                        m_eCpuAction = E_CPUACTION.E_CPU_SELFITEM;
                                        m_pTargetPerson = m_pCpu;
                                        // Picks the antidote item itself as the thing to use,
                                        // targeting the unit's own person.
                                        m_useBuki = m_pCpu.GetItem("毒消し", true);

                                        m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);
                                        return;
                                    }
                                }
                            }
                            // Falls through to the next special in the list. When none produces an
                            // action, the stage advances below.
                            break;
                    }
                }
                m_dwThinkStage++;
            }

            //攻撃できるかどうかを調べてない場合
            else if (m_dwThinkStage == 1)
            {
                //攻撃AIを行動不能指定していなければ
                if (!m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_無害))
                {
                    // Fills m_vtAttackDataList for stage 3. A harmless unit skips this and also
                    // skips attack selection in stage 3.
                    SetAttackData();
                }
                m_dwThinkStage++;
            }

            //攻撃できるかどうかを調べた結果が出てない場合
            else if (m_dwThinkStage == 2)
            {

                //敵も考慮したものがあって、数値が出ていないなら、敵の行動を先にする。
                if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_ダメージ差) ||
                    m_pCpu.HasAttackAI(E_CPU_AI_MOVE.E_AI_MOVE_回避))
                {
                    var targetPeople = GetTargetUnitList();

                    //対象となる敵がいて、まだ移動を終わってないなら終了
                    if (!targetPeople.All(p => p.IsMoveCalcEnd))
                    {
                        return;
                    }

                    // Runs only after every target has finished moving, because it depends on
                    // their results.
                    SetAttackedData();
                }
                m_dwThinkStage++;
            }

            //情報が出揃ったので、どこに行くか、誰に攻撃するかを考える
            else if (m_dwThinkStage == 3)
            {
                // Stationary AI keeps only attacks aimed at the unit's own square. Because of the
                // else-if, a stationary unit is never water-filtered.
                if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_静止攻撃))
                {
                    //動かないので自分がいるマスを攻撃
                    m_vtAttackDataList = m_vtAttackDataList.Where(a => a.TargetMas == m_pCpu.MasData).ToList();
                }
                else if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_水中制限))
                {
                    //水中のマスにいる敵に絞り込む
                    m_vtAttackDataList = m_vtAttackDataList.Where(a => StageScript.MapData.GetMasData(a.TargetMas).EMas == "川" ||
                                                                       StageScript.MapData.GetMasData(a.TargetMas).EMas == "湖" ||
                                                                       StageScript.MapData.GetMasData(a.TargetMas).EMas == "池" ||
                                                                       StageScript.MapData.GetMasData(a.TargetMas).EMas == "海").ToList();
                }



                // A candidate is kept if its total is at least 3 (or the unit has the
                // status-change AI) and its hit rate is at least 25, or if its total reaches the
                // defender's TargetHP and its hit rate is above 0. For example, total 2 with hit
                // 40 against HP 10 is dropped, but total 2 with hit 10 against HP 2 is kept as a
                // kill.
                if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_高AI))
                {
                    //攻撃データを絞り込む。
                    m_vtAttackDataList = m_vtAttackDataList.Where(a =>
                        ((a.AttackData.SenkouAttackTotalNum >= 3 ||
                          m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_状態変化)) &&
                         a.AttackData.SenkouAttackTurnSample.DispMeichuuRate >= 25) ||
                        (a.AttackData.KoukouPerson.PersonData.TargetHP <= a.AttackData.SenkouAttackTotalNum &&
                         a.AttackData.SenkouAttackTurnSample.DispMeichuuRate > 0)).ToList();
                }

                //まだ攻撃選択肢があり、回復専門でないなら、ターゲットとして成り立つものを数値が大きい順に確認する
                if (m_vtAttackDataList.Count > 0 && !m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_無害))
                {
                    //***** 攻撃選択肢 *****

                    //設定されている攻撃方法を中で、ターゲットがあるものを新たに絞り込む。
                    foreach (var i in m_pCpu.PersonData.CpuAttackTypeList)
                    {
                        // Attack types are tried in the unit's listed order, and the first success
                        // builds the action. After each failed try the list size is rechecked, and
                        // the loop stops once no candidates remain.
                        if (ThinkForAttack(i))
                        {
                            //ターゲットがあれば終了
                            m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);
                            return;
                        }

                        //ターゲットがなくなったなら
                        if (m_vtAttackDataList.Count == 0)
                        {
                            break;
                        }
                    }

                    // Fallback when no listed type found a target: finishing-blow units retry by
                    // hit rate, and all others by damage.
                    if (m_vtAttackDataList.Count > 0)
                    {
                        if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_トドメ))
                        {
                            if (ThinkForAttack(E_CPU_AI_ATTACK.E_AI_ATTACK_命中))
                            {
                                //命中率で対象が残っているなら終了
                                m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);
                                return;
                            }
                        }
                        else
                        {
                            if (ThinkForAttack(E_CPU_AI_ATTACK.E_AI_ATTACK_ダメージ))
                            {
                                m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);
                                return;
                            }
                        }
                    }
                }

                // No attack was chosen, so the unit moves on to choosing a move.
                m_dwThinkStage++;
            }
            //攻撃対象がいないなら、移動先を決める
            else if (m_dwThinkStage == 4)
            {
                // Keeps a reference to the original movable-square list, so it can be put back
                // after the temporary water filter.
                var bakList = m_pCpu.MovableMas;

                //攻撃AIで水中制限の場合、
                if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_水中制限))
                {
                    //水中のマスに絞り込む
                    m_pCpu.ReplaceForTemp(
                    m_pCpu.MovableMas.Where(m =>
                    {
                        // A square counts as water when its terrain is one of the four water
                        // kinds.
                        var mas = StageScript.MapData.GetMasData(m);
                        return mas.EMas == "川" ||
                               mas.EMas == "湖" ||
                               mas.EMas == "池" ||
                               mas.EMas == "海";
                    }).ToList());
                }

                // Move types are tried in listed order, and the first success wins. The original
                // squares are restored only on this success path.
                foreach (var i in m_pCpu.PersonData.CpuMoveTypeList)
                {
                    //誰かにヒットする移動方法を順次試していく
                    if (ThinkForMove(i))
                    {
                        m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);

                        //AIチェンジが残っているなら、戻す
                        if (m_pCpu.HasAttackAI(E_CPU_AI_ATTACK.E_AI_ATTACK_水中制限))
                        {
                            m_pCpu.ReplaceForTemp(bakList);
                        }

                        return;
                    }
                }
                //対象が全くいない場合に、何しても無駄なら。。。
                m_dwThinkStage++;
            }

            //行動がない場合は、待機
            else if (m_dwThinkStage == 5)
            {
                // Waits on its own square with no target and no item.
                m_tCpuAction = new CPUAction(E_CPUACTION.E_CPU_TAIKI, m_pCpu, m_pCpu.MasData, null, null);
            }
        }
    }
}
