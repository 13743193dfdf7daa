 
/*
 * Swaps the partners of two paired persons. The constructor records each person's first partner,
 * breaks both pairs, and sends each partner toward the other person's square. Move is called
 * repeatedly until both partners arrive, then attaches them crosswise and sets the flag that IsEnd
 * reports.
 */
using UnityEngine; 

namespace AssemblyCSharp
{
    public class DoubleExchange
    { 
        PersonScript m_pSelect;
        PersonScript m_pTarget; 
        PersonScript m_pChild1;
        PersonScript m_pChild2;

		bool m_isEnd;

        public DoubleExchange(PersonScript pSelctet, PersonScript pTarget)
        {
            m_pSelect = pSelctet;
            m_pTarget = pTarget;
            //一時退避
			m_pChild1 = m_pSelect.PersonData.DoublePeopleList.Count > 0 ? m_pSelect.PersonData.DoublePeopleList[0]: null;
			m_pChild2 = m_pTarget.PersonData.DoublePeopleList.Count > 0 ? m_pTarget.PersonData.DoublePeopleList[0]: null;

            m_pSelect.SetDoubleOff();
            m_pTarget.SetDoubleOff();
            if (m_pChild1 != null)
            {
                m_pChild1.SetMoveTargetForDouble(m_pTarget.MasData);
            }
            if (m_pChild2 != null)
            {
                m_pChild2.SetMoveTargetForDouble(m_pSelect.MasData);
            }

        }

        /// <summary>
        /// A missing partner counts as already arrived, so with no partners at all the first call
        /// ends the exchange.
        /// </summary>
        public void Move()
        {
            //動きが終わったか
            if ((m_pChild1 == null || m_pChild1.IsMoveToTarget) && (m_pChild2 == null || m_pChild2.IsMoveToTarget))
            {
                //入れ替え完了
                if (m_pChild1 != null)
                {
                    m_pTarget.SetDoubleOn(m_pChild1, false);
                }
                if (m_pChild2 != null)
                {
                    m_pSelect.SetDoubleOn(m_pChild2, false);
                }


                m_isEnd = true;
            }
			else
			{
                // A partner steps toward its target only while IsRootToTargetRmpty returns false.
                if (m_pChild1 != null && !m_pChild1.IsRootToTargetRmpty())
                {
                    m_pChild1.MoveToTargetMas();
                }
                if (m_pChild2 != null && !m_pChild2.IsRootToTargetRmpty())
                {
                    m_pChild2.MoveToTargetMas();

                }


			}
        }

        public bool IsEnd()
        {
            return m_isEnd;
        }
    }
}
