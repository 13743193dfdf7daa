/*
 * Abstract base for frame-driven screen states: Move advances, Draw renders, and IsEnd reports
 * completion.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public abstract class BaseState
    {
        protected int m_dwCnt;
        protected bool m_isEnd;

        public bool IsEnd
        {
            get
            {
                return m_isEnd;
            }
        }

        public abstract void Move();
        public abstract void Draw();
    }
}
