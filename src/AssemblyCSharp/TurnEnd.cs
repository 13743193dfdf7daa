/*
 * Shows the turn-change banner between phases for a fixed number of frames, then reseeds
 * randomness and forces a garbage collection. The constructor maps the kind of turn that just
 * ended to the next turn's code, and the caller reads it through GetNextTurn.
 */
using UnityEngine;
using System;

namespace AssemblyCSharp
{
    // ターン終了
    public class TurnEnd : BaseState
    {
        int m_isPlayerTurnEnd;
        int m_isNextTurn;

        /// <summary>
        /// Code 1 leads to 2 when NPCs remain, or on stage "8" at turn 4; otherwise it leads to 0.
        /// Code 0 leads to 1 and code 2 leads to 0. Any other code leaves the next turn at 0.
        /// </summary>
        public TurnEnd(int isPlayerTurnEnd)
        {
            m_isPlayerTurnEnd = isPlayerTurnEnd;

            if (m_isPlayerTurnEnd == 1)
            {
                if (GameStartScript.GD.AllNPCPeople.Count > 0 || (GameStartScript.GStageScript.DwStageNum == "8" && GameStartScript.GStageScript.GetStageData().m_dwTurnNum == 4))
                {
                    // 中立ターンへ
                    m_isNextTurn = 2;
                }
                else
                {
                    m_isNextTurn = 0;
                }
            }
            else if(m_isPlayerTurnEnd == 0)
            {
                m_isNextTurn = 1;
            }
            else if (m_isPlayerTurnEnd == 2)
            {
                // 中立はいないので次の味方ターンへ
                m_isNextTurn = 0;
            }
        }

        public int GetNextTurn()
        {
            return m_isNextTurn;
        }

        /// <summary>
        /// The state ends only when the count equals GD.FPS exactly. On that frame, the current
        /// tick count, truncated to int, becomes both the stored seed and Unity's random seed.
        /// </summary>
        public override void Move()
        {
            m_dwCnt++;

            if (m_dwCnt == GameStartScript.GD.FPS)
            {
                m_isEnd = true;
                NGUI2D.UpdateDrawOff();
                GameStartScript.GD.setting2.Seed = (int)DateTime.Now.Ticks;
                UnityEngine.Random.seed = GameStartScript.GD.setting2.Seed;

                GC.Collect();
            }
        }

        /// <summary>
        /// Next-turn codes 0, 1 and 2 draw "Enemy Turn", "Player Turn" and "NPC Turn" respectively.
        /// Player Turn is drawn in white.
        /// </summary>
        public override void Draw()
        {
            float alpha = CommonFunctions.GetAlphaNum(m_dwCnt, GameStartScript.GD.FPS, 30);

            Rect r = new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 200, 50);

            switch (m_isNextTurn)
            {
                case 0:
                    NGUI2D.DrawUILabel("Enemy Turn", r, "Enemy Turn", 40, Color.black, UIWidget.Pivot.Center, alpha);
                        break;

                case 1:
                        NGUI2D.DrawUILabel("Player Turn", r, "Player Turn", 40, Color.white, UIWidget.Pivot.Center, alpha);
                        break;
                case 2:
                        NGUI2D.DrawUILabel("NPC Turn", r, "NPC Turn", 40, Color.black, UIWidget.Pivot.Center, alpha);
                    break;
            }
        }
    }
}
