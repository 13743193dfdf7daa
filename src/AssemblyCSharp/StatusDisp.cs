/*
 * Draws one unit's battle status panel as a strip that slides in from the left or, mirrored, from
 * the right. Move steps the main skin rect toward its target and UpdateRect re-derives the face,
 * stat and HP rects from it, so Move should run before Draw each frame. Draw shows the background,
 * HP number, face, name, attack/hit/defence/critical figures, HP gauge and weapon row. Every NGUI
 * key is prefixed with m_sKey, which keeps the left and right panels' widgets separate.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class StatusDisp
    {
        bool m_isLeft;
        PersonScript m_pPersonScript;

        Rect m_rectStatusData;
        Rect m_rectKao;
        Rect m_rectHP;
        Rect m_rectSkin2;

        /// <summary>
        /// The left-side skin, key prefix and rect. The constructor replaces all three for the
        /// right side.
        /// </summary>
        string m_sStatusSkin = "status";
        string m_sKey = "attack_status";
        Rect m_rectSkin = new Rect(-800, 0, 433, 158);

        /// <summary>
        /// Slide step per Move. It is negated for the right panel. m_targeX keeps its default of 0
        /// on the left.
        /// </summary>
        float m_moveX = 40f;
        float m_targeX;
        float m_dwStatusWidth = 200f;
        float m_dwStatusY = 20f;
        float m_dwHPDispX = 64f;
        int m_dwHPFontSize = 60;

        BaseTurn m_attackTurn;
        BaseTurn m_defTurn;

        Color unitColor;

        /// <summary>
        /// For the right side, the skin gets a negative width (-433) and starts at Screen.width +
        /// 800, aiming for Screen.width. Unity's Rect does not normalise negative widths, so xMax
        /// lies left of x there, and UpdateRect relies on that.
        /// </summary>
        public StatusDisp(BaseTurn attckTurn, BaseTurn defTurn, PersonScript p, bool isLeft)
        {
            m_attackTurn = attckTurn;
            m_defTurn = defTurn;

            m_rectSkin2 = new Rect(m_rectSkin.xMin, 0, 800, 156);

            m_pPersonScript = p;
            m_isLeft = isLeft;

            if (m_isLeft == false)
            {
                m_sStatusSkin = "status2";
                m_sKey = "attack_status2";
                m_rectSkin = new Rect(Screen.width + 800, Screen.height - 158, -433, 158);
                m_rectSkin2 = new Rect(m_rectSkin.xMin, m_rectSkin.yMin + 3, -800, 155);
                m_moveX *= -1;
                m_targeX = Screen.width;
            }

            unitColor = p.PersonData.Color_TekiMikata;

            UpdateRect();
        }

        /// <summary>
        /// Recomputes every dependent rect from m_rectSkin. Worked example at rest on the left (x =
        /// 0, width 433, height 158): the face is at -20, the stat box at 433 - 64 - 200 = 169 and
        /// the HP number at 369. On the right (x = Screen.width), xMax is Screen.width - 433, so
        /// the face ends exactly at the right edge and the HP number sits at that xMax.
        /// </summary>
        protected void UpdateRect()
        {
            if (m_isLeft == true)
            {
                m_rectKao = new Rect(m_rectSkin.xMin - 20, m_rectSkin.yMin - 20, m_rectSkin.height + 20, m_rectSkin.height + 20);
                m_rectStatusData = new Rect(m_rectSkin.xMax - m_dwHPDispX - m_dwStatusWidth, m_rectSkin.yMin + m_dwStatusY, m_dwStatusWidth, 70);
                m_rectHP = new Rect(m_rectSkin.xMax - m_dwHPDispX, m_rectSkin.yMin + m_dwHPDispX / 3, m_dwHPDispX, m_dwHPDispX);
            }
            else
            {
                m_rectKao = new Rect(m_rectSkin.xMin - m_rectSkin.height - 20, m_rectSkin.yMin - 20, m_rectSkin.height + 20, m_rectSkin.height + 20);
                m_rectStatusData = new Rect(m_rectSkin.xMax + m_dwHPDispX, m_rectSkin.yMin + m_dwStatusY, m_dwStatusWidth, 70);
                m_rectHP = new Rect(m_rectSkin.xMax, m_rectSkin.yMin + m_dwHPDispX / 3, m_dwHPDispX, m_dwHPDispX);
            }

            // The wide background strip follows the skin's x so both slide together.
            m_rectSkin2.x = m_rectSkin.x;
        }

        public void Move()
        {
            float tmpX = m_rectSkin.x;
            if (m_isLeft == true)
            {
                // The bound pair is passed in the opposite order for the right panel, whose step
                // is negative and whose target is below the start.
                CommonFunctions.NumUpF(ref tmpX, m_moveX, tmpX, m_targeX);
            }
            else
            {
                CommonFunctions.NumUpF(ref tmpX, m_moveX, m_targeX, tmpX);
            }
            m_rectSkin.x = tmpX;

            UpdateRect();
        }

        public void Draw()
        {
            DrawStatus();
        }

        protected void DrawStatus()
        {
            // The background texture differs by side and is drawn at 0.85 alpha.
            if (m_isLeft == true)
            {
                NGUI2D.DrawUITexture(m_sKey + "skin2", m_rectSkin2, "attackBG上", false, false, 0.85f, -5);
            }
            else
            {
                NGUI2D.DrawUITexture(m_sKey + "skin2", m_rectSkin2, "attackBG下", false, false, 0.85f, -5);
            }

            NGUI2D.DrawUITexture(m_sKey + "skin", m_rectSkin, "HP枠", false, false, 1, 2);
            NGUI2D.DrawUILabel(m_sKey + "_HP", m_rectHP, m_pPersonScript.PersonData.HP.ToString(), m_dwHPFontSize, Color.white, UIWidget.Pivot.Center, false);
            m_pPersonScript.DrawTatieImage("HP枠_顔", m_rectKao, "顔", -5, m_isLeft, false, -1f, 0, false);

            // Under game title 0 the name is always cyan. Otherwise it uses the unit's own side
            // colour.
            if (Global.G_dwGameTitle == 0)
            {
                NGUI2D.DrawUILabel(m_sKey + m_pPersonScript.DispName, new Rect(m_rectKao.x, m_rectKao.yMax - 35, m_rectKao.width, 30), m_pPersonScript.DispName, 30, Color.cyan, UIWidget.Pivot.Center, 1, true, 2, 2);
            }
            else
            {
                NGUI2D.DrawUILabel(m_sKey + m_pPersonScript.DispName, new Rect(m_rectKao.x, m_rectKao.yMax - 35, m_rectKao.width, 30), m_pPersonScript.DispName, 30, unitColor, UIWidget.Pivot.Center, 1, true, 2, 2);
            }

            NGUI2D.SetEdgeColor(m_sKey + m_pPersonScript.DispName, Color.black);

            // The stat box appears only while the attacking turn is an AttackTurn. The HP gauge
            // and weapon row are drawn regardless.
            if (m_attackTurn != null && m_attackTurn is AttackTurn)
            {
                DrawStatusData((AttackTurn)m_attackTurn);
            }

            // The HP gauge hangs just under the stat box and is shifted a further 30 pixels left
            // for the right panel.
            Rect hpBarRect = new Rect(m_rectStatusData.xMin - 35, m_rectStatusData.yMax - 7.5f, 280, 35);
            if (m_isLeft == false)
            {
                hpBarRect.x -= 30;
            }
            DrawHPBar(hpBarRect);

            DrawBuki(hpBarRect);
        }

        /// <summary>
        /// Lays the four figures out in a 2x2 grid with 85-pixel columns and a 32-pixel row step.
        /// The second row starts 15 pixels right of the first. On the right panel the first row
        /// starts 15 in and the second row ends up 1 pixel left of the box's x.
        /// </summary>
        protected void DrawStatusData(AttackTurn attackTurn)
        {
            NGUI2D.DrawUITexture(m_sKey + "skin3", m_rectStatusData, m_sStatusSkin, false, false, 1, -7);

            string key = m_sKey;

            float pos = 0;
            float comPosY= 5f;
            if (m_isLeft == false)
            {
                pos = 15f;
                comPosY = 4f;
            }

            Rect comRect = new Rect(m_rectStatusData.x + pos, m_rectStatusData.yMin + comPosY, 100, 30);

            string sTitleAttack = "攻撃 ";
            string sTitleShubi = "守備 ";

            NGUI2D.DrawUILabel("status1" + key, comRect, sTitleAttack + m_pPersonScript.AttackNumStr.ToString(), false);
            NGUI2D.SetObjColor("status1" + key, new Color(1f, 0.2509804f, 0.2509804f), new Color(0.2509804f, 0f, 0f));

            comRect.x += 85;
            NGUI2D.DrawUILabel("status2" + key, comRect, "命中 " + attackTurn.DispMeichuuRate.ToString(), false);
            NGUI2D.SetObjColor("status2" + key, new Color(0.2509804f, 1f, 0.2509804f), new Color(0f, 0.2509804f, 0f));

            comRect.x -= 70;

            if (m_isLeft == false)
            {
                comRect.x -= 31;
            }

            comRect.y += 32;
            
            // Magic defence replaces physical defence when either turn's attacker is a different
            // unit whose equipped item deals magic damage.
            if ((m_attackTurn.AttackPerson != null && m_attackTurn.AttackPerson != m_pPersonScript && m_attackTurn.AttackPerson.PersonData.EquipItem != null
                && m_attackTurn.AttackPerson.PersonData.EquipItem.IsMahouDamage())
                || (m_defTurn != null && m_defTurn.AttackPerson != null && m_defTurn.AttackPerson != m_pPersonScript && m_defTurn.AttackPerson.PersonData.EquipItem != null
                && m_defTurn.AttackPerson.PersonData.EquipItem.IsMahouDamage()))
            {
                NGUI2D.DrawUILabel("status3_2" + key, comRect, "魔防 " + m_pPersonScript.PersonData.Mabou2.ToString(), false);
            }
            else
            {
                NGUI2D.DrawUILabel("status3" + key, comRect, sTitleShubi + m_pPersonScript.PersonData.Shubi2.ToString(), false);
            }


            NGUI2D.SetObjColor("status3" + key, new Color(0.7529412f, 0.7529412f, 1f), new Color(0.1254902f, 0.1254902f, 0.2509804f));

            comRect.x += 85;
            NGUI2D.DrawUILabel("status4" + key, comRect, "必殺 " + attackTurn.HissatsuRate.ToString(), false);
            NGUI2D.SetObjColor("status4" + key, new Color(1f, 10.047059f, 0.7529412f), new Color(0.2509804f, 0.2509804f, 0f));
        }

        protected void DrawHPBar(Rect hpBarRect)
        {
            AttackAnimeBase.DrawHPGage("status5" + m_sKey, hpBarRect, m_pPersonScript, 5.6f, 17.5f, 50,false);
        }


        protected void DrawBuki(Rect hpBarRect)
        {
            // The weapon row sits 42 pixels below the HP gauge. Its name label is drawn even when
            // no item is equipped, but the 28-pixel icon is drawn only when one is.
            hpBarRect.y += 42;
            hpBarRect.x += 10;

            Rect tmpR = new Rect(hpBarRect.x, hpBarRect.y, 28, 28);

            if (m_pPersonScript.PersonData.EquipItem != null)
            {
                NGUI2D.DrawIcon("status6_BukiIcon" + m_sKey + m_pPersonScript.PersonData.EquipItem.GetIconName(), m_pPersonScript.PersonData.EquipItem.GetIconName(), tmpR, false, 0, 0);
            }

            tmpR.x += 35;
            tmpR.width = 200;

            NGUI2D.DrawUILabel("status7_Buki" + m_sKey, tmpR, m_pPersonScript.PersonData.EquipItemName, 24, Color.white, UIWidget.Pivot.Left, false);
        }
    }
}
