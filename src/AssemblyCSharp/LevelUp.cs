/*
 * Runs one unit's experience gain a call at a time. Move adds one EXP per call, wraps EXP at 100
 * and queues a LevelUpAction for each wrap. It then waits half a second's worth of calls before
 * hiding the bar, and plays the queued actions one by one. IsEnd turns true only when the bar is
 * hidden and the queue is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace AssemblyCSharp
{
    public class LevelUp
    {
        protected PersonScript m_pPerson;

        private int m_dwExpUpNum;

        private int m_dwEndCnt;

        private bool m_expBarEnd;

        protected List<LevelUpAction> levelUpAction = new List<LevelUpAction>();

        public LevelUp(PersonScript p, int dwUpEx)
        {
            this.m_pPerson = p;
            this.m_dwExpUpNum = dwUpEx;
            if (this.m_pPerson.PersonData.IsMaxLevel)
            {
                this.m_dwExpUpNum = 0;
            }
        }

        public virtual void Move()
        {
            if (this.m_dwExpUpNum > 0)
            {
                // One point per call, returning straight after. For example, EXP 95 with 10 points
                // reaches 100 on the fifth call, wraps to 0 and queues one action, then ends at
                // EXP 5 after five more calls.
                this.m_dwExpUpNum--;
                this.m_pPerson.PersonData.EXP++;
                if (this.m_pPerson.PersonData.EXP == 100)
                {
                    this.m_pPerson.PersonData.EXP = 0;
                    // At one below max level the remaining points are dropped, so at most this one
                    // further level is queued.
                    if (this.m_pPerson.PersonData.IsMaxLevelMinusOne)
                    {
                        this.m_dwExpUpNum = 0;
                    }
                    this.levelUpAction.Add(new LevelUpAction(this.m_pPerson));
                }
                return;
            }
            if (!this.m_expBarEnd)
            {
                this.m_dwEndCnt++;
                // Counts calls after the points run out; at an FPS of 60 the bar is hidden on the
                // 30th call.
                if ((float)this.m_dwEndCnt >= (float)GameStartScript.GD.FPS / 2f)
                {
                    this.DrawOff();
                    this.m_expBarEnd = true;
                    return;
                }
            }
            else
            {
                // Only the front action advances. When it reports IsEnd, UpData is called on it
                // before removal, and the next action starts on the following call.
                if (this.levelUpAction.Count > 0)
                {
                    LevelUpAction levelUpAction = this.levelUpAction.First<LevelUpAction>();
                    levelUpAction.Move();
                    if (levelUpAction.IsEnd)
                    {
                        levelUpAction.UpData();
                        this.levelUpAction.Remove(levelUpAction);
                    }
                }
            }
        }

        public void DrawOff()
        {
            NGUI2D.UpDrawOff("expNum EXPBAR2 EXPBAR EXPBARNAME EXPBAR_BLACK EXPBAR_EXP EXP_BAR EXP_顔");
            this.levelUpAction.ForEach(delegate (LevelUpAction lv)
            {
                lv.DrawOff();
            });
        }

        /// <summary>
        /// cnt is a row index that stacks bars 40 pixels apart. Returns true only when a queued
        /// action was drawn. That can already happen during the wait after the points run out,
        /// while Move is not yet advancing it.
        /// </summary>
        public virtual bool Draw(int cnt)
        {
            bool result = false;
            LevelUpAction levelUpAction = null;
            if (!this.IsExpBarEnd)
            {
                this.DrawExpBar(cnt);
            }
            if (this.m_dwExpUpNum == 0 && this.levelUpAction.Count > 0)
            {
                levelUpAction = this.levelUpAction.First<LevelUpAction>();
                levelUpAction.Draw();
                result = true;
            }
            return result;
        }

        protected bool IsExpBarEnd
        {
            get
            {
                return this.m_expBarEnd;
            }
        }

        public virtual bool IsEnd
        {
            get
            {
                return this.IsExpBarEnd && this.levelUpAction.Count == 0;
            }
        }

        /// <summary>
        /// True while any level-up is queued, including ones not yet played.
        /// </summary>
        public bool IsLeveUp
        {
            get
            {
                return this.levelUpAction.Count > 0;
            }
        }

        protected void DrawExpBar(int yCnt)
        {
            UnityEngine.Rect rect = new UnityEngine.Rect((float)(UnityEngine.Screen.width / 2 - 100), (float)(UnityEngine.Screen.height / 2 + 40 * yCnt), 270f, 40f);
            UnityEngine.Rect rect2 = new UnityEngine.Rect(rect.xMax - 40f, rect.yMin, 35f, 40f);
            NGUI2D.DrawUILabel("expNum" + yCnt, rect2, this.m_pPerson.PersonData.EXP.ToString(), true);
            NGUI2D.DrawBrightFlatOutline("EXP_BAR" + yCnt, rect, this.m_pPerson.UnitColor, true, 0.95f, -4);
            rect.width = 40f;
            UnityEngine.Rect position = new UnityEngine.Rect(rect);
            this.m_pPerson.DrawTatieImage("EXP_顔" + yCnt, position, "顔", 1, true, false, -1f, 0, true);
            position.x += 35f;
            NGUI2D.DrawUILabel("EXPBARNAME" + yCnt, position, "EXP", 20, UnityEngine.Color.cyan, UIWidget.Pivot.Center, 1f, true);
            float num = 1.5f;
            float num2 = 75f;
            // The black back is 154 wide (150 plus 2 on each side). The green fill is EXP*1.5
            // wide, so EXP 50 draws 75 pixels and 100 would fill the inner 150.
            UnityEngine.Rect rect3 = new UnityEngine.Rect(rect.xMin + num2 - 2f, rect.yMin + 10f, 100f * num + 4f, 17f);
            UnityEngine.Rect rect4 = new UnityEngine.Rect(rect.xMin + num2, rect.yMin + 11f, (float)this.m_pPerson.PersonData.EXP * num, 15f);
            NGUI2D.DrawUITexture("EXPBAR_EXP" + yCnt, rect4, "white", true, false, 1f, 2);
            NGUI2D.DrawUITexture("EXPBAR_BLACK" + yCnt, rect3, "black", true, false, 1f, 1);
            NGUI2D.SetObjColor("EXPBAR_EXP" + yCnt, new UnityEngine.Color(0.3f, 0.8f, 0.2f));
        }
    }
}
