/*
 * Builds the class-change screen for one unit. Init marks the change as done, plays the sound, and
 * lays out the title and three panel rectangles. It fills in the unit's class-change bonuses from
 * the initial-data table when none are stored, and queues one StatusUp row per stat with its
 * current value, cap and bonus. Only Init and GetLevelUpNum are overridden here; m_vtUpList,
 * m_isInit and the rectangles are inherited.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
    public class ClassChangeUpAction : LevelUpAction
    {

        public ClassChangeUpAction(PersonScript pPerson) : base(pPerson)
        {
        }

        protected override void Init()
        {
            // Set first; DoneClassChange(true) follows at once, so the unit is recorded as
            // class-changed even if the parsing below fails.
            this.m_isInit = true;
            this.m_pPerson.PersonData.DoneClassChange(true);
            GameStartScript.GD.AudioSound.PlayAsSE("クラスチェンジ", true);
            this.m_tDrawTitle = new DrawTitle(60, "Class Change", 48, UnityEngine.Color.yellow);
            // The box leaves a 10-pixel margin on every side of the current screen size.
            this.boxRect = new UnityEngine.Rect(10f, 10f, (float)(UnityEngine.Screen.width - 20), (float)(UnityEngine.Screen.height - 20));
            this.m_targetRect1 = new UnityEngine.Rect(this.boxRect.xMin + 50f, this.boxRect.yMin, 250f, 31.25f);
            // Each m_rect starts its panel off screen. rect1 and rect3 sit left of x=0 by exactly
            // their widths (250 and 200), and rect2 sits at the right edge. The m_MotoRect copies
            // keep those starting positions, and m_targetRect holds where each panel ends.
            this.m_rect1 = new UnityEngine.Rect(this.m_targetRect1);
            this.m_rect1.x = -250f;
            this.m_MotoRect1 = new UnityEngine.Rect(this.m_rect1);
            this.m_targetRect2 = new UnityEngine.Rect((float)(UnityEngine.Screen.width - 512), 0f, 512f, 512f);
            this.m_rect2 = new UnityEngine.Rect((float)UnityEngine.Screen.width, (float)(UnityEngine.Screen.height - 512), 512f, 600f);
            this.m_MotoRect2 = new UnityEngine.Rect(this.m_rect2);
            this.m_targetRect3 = new UnityEngine.Rect(this.boxRect.xMin + 50f, this.boxRect.yMin + 211.25f, 200f, 275f);
            this.m_rect3 = new UnityEngine.Rect(this.m_targetRect3);
            this.m_rect3.x = -200f;
            this.m_MotoRect3 = new UnityEngine.Rect(this.m_rect3);
            // The eight entries only fix the loop below at eight stat rows; their values are never
            // read.
            List<bool> list = new List<bool>();
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            list.Add(true);
            // Bonuses are read from the table only when CCHP and CCShubi are both still zero.
            // int.Parse throws on a bad entry and the catch only logs it, so stats parsed before
            // the failure stay set and later ones keep their previous values.
            if (this.m_pPerson.PersonData.CCHP == 0 && this.m_pPerson.PersonData.CCShubi == 0)
            {
                try
                {
                    this.m_pPerson.PersonData.CCHP = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC体力"));
                    this.m_pPerson.PersonData.CCChikara = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC力"));
                    this.m_pPerson.PersonData.CCMaryoku = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC魔力"));
                    this.m_pPerson.PersonData.CCWaza = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC技"));
                    this.m_pPerson.PersonData.CCHayasa = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC速さ"));
                    this.m_pPerson.PersonData.CCKouun = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC幸運"));
                    this.m_pPerson.PersonData.CCShubi = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC守備"));
                    this.m_pPerson.PersonData.CCMabou = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC魔防"));
                    this.m_pPerson.PersonData.CCIdou = int.Parse(GameStartScript.GD.PersonInitData.GetData(this.m_pPerson.ShortName, "CC移動"));
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log(ex.Message);
                }
            }
            // Row i (1..7) sits at y = 234.75 + 31.25*(i-1), so 力 is at 234.75 and 魔防 at 422.25;
            // HP is placed on its own at (206.25, 143.75).
            float num = 31.25f;
            float num2 = 234.75f;
            for (int i = 0; i < list.Count; i++)
            {
                float x = 170f;
                switch (i)
                {
                    case 0:
                        x = 200f;
                        // Caps are 60 + 50*TenseiNum for HP and 40 + 20*TenseiNum for the rest,
                        // e.g. TenseiNum 1 gives 110 and 60. StatusUp shows a positive bonus as 0
                        // once the current value has reached its cap.
                        this.m_vtUpList.Add(new StatusUp("HP", this.m_pPerson.PersonData.MaxHP, 60 + 50 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCHP, x + 6.25f, 143.75f));
                        break;
                    case 1:
                        this.m_vtUpList.Add(new StatusUp("力", this.m_pPerson.PersonData.Chikara, 40 + 20 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCChikara, x, num2 + num * (float)(i - 1)));
                        break;
                    case 2:
                        this.m_vtUpList.Add(new StatusUp("魔力", this.m_pPerson.PersonData.Maryoku, 40 + 20 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCMaryoku, x, num2 + num * (float)(i - 1)));
                        break;
                    case 3:
                        this.m_vtUpList.Add(new StatusUp("技", this.m_pPerson.PersonData.Waza, 40 + 20 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCWaza, x, num2 + num * (float)(i - 1)));
                        break;
                    case 4:
                        this.m_vtUpList.Add(new StatusUp("速さ", this.m_pPerson.PersonData.Hayasa, 40 + 20 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCHayasa, x, num2 + num * (float)(i - 1)));
                        break;
                    case 5:
                        this.m_vtUpList.Add(new StatusUp("幸運", this.m_pPerson.PersonData.Kouun, 40 + 20 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCKouun, x, num2 + num * (float)(i - 1)));
                        break;
                    case 6:
                        this.m_vtUpList.Add(new StatusUp("守備", this.m_pPerson.PersonData.Shubi, 40 + 20 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCShubi, x, num2 + num * (float)(i - 1)));
                        break;
                    case 7:
                        this.m_vtUpList.Add(new StatusUp("魔防", this.m_pPerson.PersonData.Mabou, 40 + 20 * this.m_pPerson.PersonData.TenseiNum, this.m_pPerson.PersonData.CCMabou, x, num2 + num * (float)(i - 1)));
                        break;
                }
            }
            // Movement has no StatusUp row; its bonus is added straight to OriginalIdou, each time
            // Init runs.
            this.m_pPerson.PersonData.OriginalIdou += this.m_pPerson.PersonData.CCIdou;
        }

        /// <summary>
        /// Distance to level 21, e.g. Level 20 gives 1 and Level 21 gives 0; higher levels give
        /// negative values.
        /// </summary>
        protected override int GetLevelUpNum()
        {
            return 21 - this.m_pPerson.PersonData.Level;
        }
    }
}
