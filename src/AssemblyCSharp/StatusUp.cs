/*
 * One stat row's rising-number effect. The constructor fixes the bonus to show, Move advances a
 * counter once the row has been started, and Draw paints the signed bonus at the row's position. A
 * row with a zero bonus counts as started from the outset.
 */
namespace AssemblyCSharp
{
    public class StatusUp
    {
        private int m_dwCnt;

        private float m_dwY;

        private float m_dwX;

        private int m_dwDispNum = 15;

        private int m_dwMax = 30;

        private string m_sKoumoku;

        private int m_dwBaseNum;

        private int m_dwMaxNum;

        private int m_isUp;

        private bool m_isStart;

        private bool m_isEnd;

        private bool m_isDisp;

        public StatusUp(string sKoumoku, int baseNum, int maxNum, int isUp, float dwX, float dwY)
        {
            this.m_dwX = dwX;
            this.m_dwY = dwY;
            this.m_sKoumoku = sKoumoku;
            this.m_dwBaseNum = baseNum;
            this.m_dwMaxNum = maxNum;
            // A positive bonus is kept only while the base is below the cap, e.g. base 60, cap 60
            // and bonus 3 becomes 0. Negative bonuses are always kept.
            if (baseNum < maxNum || isUp < 0)
            {
                this.m_isUp = isUp;
                return;
            }
            this.m_isUp = 0;
        }

        public bool IsStart
        {
            get
            {
                return this.m_isStart || this.UpNum == 0;
            }
        }

        public bool IsDisp
        {
            get
            {
                return this.m_isDisp;
            }
        }

        public bool IsEnd
        {
            get
            {
                return this.m_isEnd;
            }
        }

        public void SetStart()
        {
            this.m_isStart = true;
        }

        public void Move()
        {
            if (this.IsStart)
            {
                // The sound plays on the first started call; for a zero-bonus row that is the very
                // first Move call.
                if (this.m_dwCnt == 0)
                {
                    GameStartScript.GD.AudioSound.PlayAsSE("アップ", true);
                }
                this.m_dwCnt++;
                // With the defaults, IsDisp turns true on the 15th started call and IsEnd on the
                // 30th.
                if (this.m_dwCnt >= this.m_dwDispNum)
                {
                    this.m_isDisp = true;
                }
                if (this.m_dwCnt >= this.m_dwMax)
                {
                    this.m_isEnd = true;
                }
            }
        }

        /// <summary>
        /// Draw does not look at IsDisp or IsEnd. The label's object name is built from the row's
        /// y, so two rows at the same y share one label.
        /// </summary>
        public void Draw()
        {
            if (this.m_isUp != 0)
            {
                UnityEngine.Rect rect = new UnityEngine.Rect(this.m_dwX, this.m_dwY, 30f, 30f);
                if (this.m_isUp > 0)
                {
                    NGUI2D.DrawUILabel("LVUP" + this.m_dwY, rect, "+" + this.m_isUp.ToString(), true);
                }
                else
                {
                    NGUI2D.DrawUILabel("LVUP" + this.m_dwY, rect, this.m_isUp.ToString(), true);
                }
                NGUI2D.SetObjLayer("LVUP" + this.m_dwY, 3);
                NGUI2D.SetObjColor("LVUP" + this.m_dwY, new UnityEngine.Color(1f, 0.6f, 0.6f));
            }
        }

        public int UpNum
        {
            get
            {
                return this.m_isUp;
            }
        }
    }
}
