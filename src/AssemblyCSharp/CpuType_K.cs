/*
 * Charging AI: each call collects attack candidates and tries a charge attack. Failing that, it
 * approaches the nearest target. Its target list is every living, visible, non-stealthed unit
 * other than itself.
 */
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
    /// <summary>
    /// 特殊な敵で、近くの敵を見つけたら突撃するようなタイプ
    /// </summary>
    public class CpuType_K : BaseCpuType
    {
        public CpuType_K(PersonScript p)
            : base(p)
        {
        }


        public override List<PersonScript> GetTargetUnitList()
        {
            // No side filter is applied here. The only exclusions are the unit itself, stealthed
            // units and units that cannot be seen.
            return GameStartScript.GD.AllPeopleLive(true).Where(p => p != m_pCpu && !p.Stealth && p.IsCanSee()).ToList();
        }


        public override void Think()
        {
            //攻撃方法を収集
            SetAttackData();

            if (m_vtAttackDataList != null && m_vtAttackDataList.Count > 0)
            {
                //攻撃移動対象があるなら、攻撃する
                if (ThinkForAttack(E_CPU_AI_ATTACK.E_AI_ATTACK_突撃))
                {
                    m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);
                    return;
                }
            }

            //攻撃対象がいないなら、マス数が一番少ない敵に近づく
            if (m_eCpuAction != E_CPUACTION.E_CPU_ATTACK)
            {
                // If neither the attack nor the approach succeeds, this call leaves m_tCpuAction
                // unassigned.
                if (ThinkMoveToNearestTarget())
                {
                    m_tCpuAction = new CPUAction(m_eCpuAction, m_pCpu, m_targetMas, m_pTargetPerson, m_useBuki);
                    return;
                }
            }
        }
    }
}
