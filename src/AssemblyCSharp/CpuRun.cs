/*
 * Base for executors that carry out a CPUAction step by step through repeated Move calls, counting
 * those calls in m_dwCnt. CpuTaiki nudges the cursor right, then places it on the action's target
 * square.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class BaseCpuRun
    {
        protected int m_dwCnt;
        protected CPUAction m_tCpuAction;
        public BaseCpuRun(CPUAction cpuAction)
        {
            this.m_tCpuAction = cpuAction;
        }
        
        public abstract void Move();
        public abstract void Draw();


    }

    public class CpuTaiki : BaseCpuRun
    {
        public CpuTaiki(CPUAction cpuAction)
            : base(cpuAction)
        {
        }
        
        public override void Move()
        {

            // Calls with m_dwCnt from 0 to 5 make six nudges of 0.25, 1.5 in all on x. From the
            // seventh call on, the cursor is set to the target square on every call.
            if (m_dwCnt <= 5)
            {
                CursorScript.Postion = new Vector3(CursorScript.Postion.x + 0.25f, CursorScript.Postion.y, CursorScript.Postion.z);
            }
            else
            {
                var cursorPos = Vector3.zero;
                CommonFunctions.SetPositon(ref cursorPos, m_tCpuAction.TargetMas);
                CursorScript.Postion = cursorPos;
            }

            m_dwCnt++;

        }

        public override void Draw()
        {
          

        }
    }
}
