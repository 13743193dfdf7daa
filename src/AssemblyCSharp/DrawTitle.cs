/*
 * Shows one centred message for a fixed number of frames, fading it with
 * CommonFunctions.GetAlphaNum, then turns itself off. Reset rearms it with a longer duration.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    // 画面にスタートとかを表示されたりする
    public class DrawTitle : BaseState
    {
        string m_sMessage;
        int m_dwNum;
        int m_dwFontSize;
        Color m_color;

        public DrawTitle(int time, string sMessage, int fontSize)
        {
            m_sMessage = sMessage;
            m_dwNum = time;
            m_color = Color.black;
            m_dwFontSize = fontSize;
        }

        public DrawTitle(int time, string sMessage, int fontSize, Color color)
        {
            m_sMessage = sMessage;
            m_dwNum = time;
            m_dwFontSize = fontSize;
            m_color = color;
        }

        /// <summary>
        /// Counts one frame per call. The state ends, and NGUI drawing is turned off, only when the
        /// count exactly equals m_dwNum.
        /// </summary>
        public override void Move()
        {
            m_dwCnt++;

            if (m_dwCnt == m_dwNum)
            {
                m_isEnd = true;
                NGUI2D.UpdateDrawOff();
            }
        }

        public override void Draw()
        {
            // アルファ値を計算
            float alpha = CommonFunctions.GetAlphaNum(m_dwCnt, m_dwNum, 30);

            Rect r = new Rect(Screen.width / 2 - m_sMessage.Length / 2, Screen.height / 2 - m_dwFontSize, m_sMessage.Length, m_dwFontSize);
            NGUI2D.DrawUILabel("title", r, m_sMessage, m_dwFontSize, m_color, UIWidget.Pivot.Center, alpha);
        }

        /// <summary>
        /// Restarts the count and stretches the duration by a factor of 1.2, truncated: 100 becomes
        /// 120, then 144. Once it reaches int.MaxValue / 2 it drops back to 360, so repeated resets
        /// cannot overflow.
        /// </summary>
        public void Reset()
        {
            m_isEnd = false;
            m_dwCnt = 0;
            m_dwNum = (int)(m_dwNum * 1.2f);

            if (m_dwNum >= int.MaxValue / 2)
            {
                m_dwNum = 360;
            }
        }
    }
}
