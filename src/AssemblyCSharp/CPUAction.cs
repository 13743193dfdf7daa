/*
 * Holds one CPU-chosen action: the action kind, the acting person, the target square, the target
 * person, the weapon and an optional order number.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class CPUAction
    {

        E_CPUACTION m_eCpuAction;
        
        public E_CPUACTION ECpuAciton
        {
            get { return m_eCpuAction; }
        }


        public PersonScript SelectedPerson;
        public Mas TargetMas;
        public PersonScript TargetPerson;
        public Item TargetBuki;
        /// <summary>
        /// The shorter constructor leaves this at 0.
        /// </summary>
        public int OrderNum;

        public CPUAction(E_CPUACTION cpuAction, PersonScript person, Mas target, PersonScript targetPerson, Item buki,int orderNum)
        {
            m_eCpuAction = cpuAction;
            this.SelectedPerson = person;
            this.TargetMas = target;
            this.TargetPerson = targetPerson;
            this.TargetBuki = buki;
            this.OrderNum = orderNum;
        }

        /// <summary>
        /// This constructor sets every field except OrderNum.
        /// </summary>
        public CPUAction(E_CPUACTION cpuAction, PersonScript person, Mas target, PersonScript targetPerson, Item buki)
        {
            m_eCpuAction = cpuAction;
            this.SelectedPerson = person;
            this.TargetMas = target;
            this.TargetPerson = targetPerson;
            this.TargetBuki = buki;
        }
    }

    
}
