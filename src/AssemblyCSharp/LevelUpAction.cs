/*
 * Runs a level-up screen for one unit and applies the stat gains it rolls. The first Move call
 * runs Init, which plays the sound, builds the title and three panel rects, and rolls eight gains
 * into m_vtUpList through SetUpList. Later Move calls step through the title, the panels sliding
 * in, each gain being revealed, and the panels sliding out, and Draw renders whichever phase is
 * current. UpData writes the gains into PersonData and reads m_vtUpList by position, so Init must
 * have run and the list must keep the order HP, 力, 魔力, 技, 速さ, 幸運, 守備, 魔防.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
namespace AssemblyCSharp
{
	public class LevelUpAction
	{
        protected PersonScript m_pPerson;
        /// <summary>
        /// Pixels per frame for the slides. It shrinks by 0.925 each frame while sliding in and
        /// grows by 1.67 each frame while sliding out.
        /// </summary>
        protected float m_dwSpeed = 30;
        protected DrawTitle m_tDrawTitle;
        /// <summary>
        /// Set once the title has ended and all three panels have reached their targets; m_isEnd2
        /// does the same for the slide back out.
        /// </summary>
        protected bool m_isEnd = false;
        protected bool m_isEnd2 = false;
        protected Rect boxRect;
        /// <summary>
        /// Each panel has a current rect (m_rectN) whose x Move shifts, a target (m_targetRectN) it
        /// slides in to, and a start position (m_MotoRectN) it slides back out to.
        /// </summary>
        protected Rect m_rect1;
        protected Rect m_targetRect1;
        protected Rect m_MotoRect1;

        protected Rect m_rect2;
        protected Rect m_targetRect2;
        protected Rect m_MotoRect2;

        protected Rect m_rect3;
        protected Rect m_targetRect3;
        protected Rect m_MotoRect3;

        /// <summary>
        /// Frames since the last gain was revealed. It increments on every Move call, and a value
        /// above 30 triggers the automatic reveal.
        /// </summary>
        protected int m_dwUpCnt = 0;
        /// <summary>
        /// Set when the player confirms after all gains have finished. It starts the slide-out and
        /// is exposed as IsCuukanEnd.
        /// </summary>
        protected bool m_isAllEnd = false;

        protected List<StatusUp> m_vtUpList = new List<StatusUp>();
        /// <summary>
        /// Makes Init run on the first Move, and keeps Draw from indexing m_vtUpList before it is
        /// filled.
        /// </summary>
        protected bool m_isInit = false;
		public LevelUpAction (PersonScript pPerson)
		{
            m_pPerson = pPerson;
		}

        /// <summary>
        /// Returns the multiplier for a stat's growth chance. It is 2.0 when the record from
        /// GetLastStatus holds 0 for that stat, and 1.0 otherwise, including for an unknown key or
        /// a null record. For example, a ChikaraRate of 40 with a last CHIAKRA of 0 is rolled as
        /// 80.
        /// </summary>
        public float GetUpRate(string sStr)
        {
            var status = m_pPerson.PersonData.GetLastStatus();
            var result = 1.0f;
            if (status != null)
            {
                switch (sStr)
                {
                    case "HP":
                        result = status.HP == 0 ? 2.0f : result;
                        break;
                    case "Chikara":
                        result = status.CHIAKRA == 0 ? 2.0f : result;
                        break;
                    case "Maryoku":
                        result = status.MARYOKU == 0 ? 2.0f : result;
                        break;
                    case "Waza":
                        result = status.WAZA == 0 ? 2.0f : result;
                        break;
                    case "Hayasa":
                        result = status.HAYASA == 0 ? 2.0f : result;
                        break;
                    case "Kouun":
                        result = status.KOUUN == 0 ? 2.0f : result;
                        break;
                    case "Shubi":
                        result = status.SHUBI == 0 ? 2.0f : result;
                        break;
                    case "Mabou":
                        result = status.MABOU == 0 ? 2.0f : result;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// The layout is built here from the screen size at the first Move call, not in the
        /// constructor.
        /// </summary>
        protected virtual void Init()
        {
            m_isInit = true;

            GameStartScript.GD.AudioSound.PlayAsSE("レベルアップ", true);

            m_tDrawTitle = new DrawTitle(60, "Level Up", 48);

            boxRect = new Rect(10, 10, Screen.width - 20, Screen.height - 20);

            // Panel 1 ends at x = 60 (boxRect.xMin 10 plus 50) and starts at x = -250, exactly its
            // own width off the left edge.
            m_targetRect1 = new Rect(boxRect.xMin + 50, boxRect.yMin, 250, 31.25f);
            m_rect1 = new Rect(m_targetRect1);
            m_rect1.x = -250;
            m_MotoRect1 = new Rect(m_rect1);

            // The portrait starts at x = Screen.width, fully off the right edge, and slides to
            // Screen.width - 512. Move changes only x, so the portrait keeps its starting y and
            // height.
            m_targetRect2 = new Rect(Screen.width - 512, 0, 512, 512);
            m_rect2 = new Rect(Screen.width, Screen.height - 512, 512, 600);
            m_MotoRect2 = new Rect(m_rect2);

            // Panel 3 ends at (60, 221.25) and starts at x = -200, its own width off the left
            // edge.
            m_targetRect3 = new Rect(boxRect.xMin + 50, boxRect.yMin + 211.25f, 200, 275);
            m_rect3 = new Rect(m_targetRect3);
            m_rect3.x = -200;
            m_MotoRect3 = new Rect(m_rect3);

            SetUpList();
        }

        /// <summary>
        /// Rolls each of the eight stats once and stores one StatusUp per stat. The fourth argument
        /// is 1 on a successful roll and 0 otherwise, and that gain is what UpData later applies.
        /// </summary>
        protected virtual void SetUpList()
        {
            var siz = 31.25f;
            var nedan = 234.75f;
            var vtBoolList = new List<bool>();
            // Each chance is the stat's growth rate times GetUpRate, passed to
            // CommonFunctions.IsKakuritsu100. The order of these eight adds fixes the index used
            // throughout the class.
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.MaxHPRate * GetUpRate("HP")));
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.ChikaraRate * GetUpRate("Chikara")));
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.MaryokuRate * GetUpRate("Maryoku")));
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.WazaRate * GetUpRate("Waza")));
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.HayasaRate * GetUpRate("Hayasa")));
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.KouunRate * GetUpRate("Kouun")));
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.ShubiRate * GetUpRate("Shubi")));
            vtBoolList.Add(CommonFunctions.IsKakuritsu100(m_pPerson.PersonData.MabouRate * GetUpRate("Mabou")));

            var gikokuRatio = 1.0f + m_pPerson.PersonData.TenseiNum;//転性ごとに上がりやすくなる
            // With TenseiNum 1 and an upper class the ratio is 3, so the stat entries get (int)(20
            // * 3) = 60 as their third argument.
            if (m_pPerson.PersonData.IsUpperClass())
            {
                gikokuRatio += 1;
            }
            // Stats 1 to 7 sit at x 170 in rows 31.25 apart, from y 234.75 (i = 1) to y 422.25 (i
            // = 7). HP is placed separately at (206.25, 143.75) and gets 60 + 50 * TenseiNum as
            // its third argument.
            for (var i = 0; i < vtBoolList.Count; i++)
            {
                var px = 170.0f;
                switch (i)
                {
                    case 0:
                        px = 200.0f;
                        m_vtUpList.Add(new StatusUp("HP", m_pPerson.PersonData.MaxHP, 60 + 50 * m_pPerson.PersonData.TenseiNum, vtBoolList[i] ? 1 : 0, px + 6.25f, 143.75f));
                        break;
                    case 1:
                        m_vtUpList.Add(new StatusUp("力", m_pPerson.PersonData.Chikara, (int)(20 * gikokuRatio), vtBoolList[i] ? 1 : 0, px, nedan + siz * (i - 1)));
                        break;
                    case 2:
                        m_vtUpList.Add(new StatusUp("魔力", m_pPerson.PersonData.Maryoku, (int)(20 * gikokuRatio), vtBoolList[i] ? 1 : 0, px, nedan + siz * (i - 1)));
                        break;
                    case 3:
                        m_vtUpList.Add(new StatusUp("技", m_pPerson.PersonData.Waza, (int)(20 * gikokuRatio), vtBoolList[i] ? 1 : 0, px, nedan + siz * (i - 1)));
                        break;
                    case 4:
                        m_vtUpList.Add(new StatusUp("速さ", m_pPerson.PersonData.Hayasa, (int)(20 * gikokuRatio), vtBoolList[i] ? 1 : 0, px, nedan + siz * (i - 1)));
                        break;
                    case 5:
                        m_vtUpList.Add(new StatusUp("幸運", m_pPerson.PersonData.Kouun, (int)(20 * gikokuRatio), vtBoolList[i] ? 1 : 0, px, nedan + siz * (i - 1)));
                        break;
                    case 6:
                        m_vtUpList.Add(new StatusUp("守備", m_pPerson.PersonData.Shubi, (int)(20 * gikokuRatio), vtBoolList[i] ? 1 : 0, px, nedan + siz * (i - 1)));
                        break;
                    case 7:
                        m_vtUpList.Add(new StatusUp("魔防", m_pPerson.PersonData.Mabou, (int)(20 * gikokuRatio), vtBoolList[i] ? 1 : 0, px, nedan + siz * (i - 1)));
                        break;
                }
            }
        }

        /// <summary>
        /// Advances one frame and should be called once per frame before Draw. The phase is chosen
        /// by m_isEnd and m_isAllEnd, in the order title, slide-in, reveal, slide-out.
        /// </summary>
        public void Move()
        {
            if (!m_isInit)
            {
                Init();
            }

            if (!m_isEnd)
            {
                m_tDrawTitle.Move();
                if (m_tDrawTitle.IsEnd)
                {
                    // Assumes the slide-in is done, then clears the flag again for any panel still
                    // short of its target.
                    m_isEnd = true;

                    // Keeps the shrinking speed from falling below 2, so the panels keep moving
                    // until they reach their targets. Starting from 30, the speed reaches this
                    // floor after about 35 frames.
                    if (m_dwSpeed < 2.0f)
                    {
                        m_dwSpeed = 2.0f;
                    }
                    if (m_rect1.x < m_targetRect1.x)
                    {
                        m_isEnd = false;
                        m_rect1.x += m_dwSpeed;
                    }
                    if (m_rect2.x > m_targetRect2.x)
                    {
                        m_isEnd = false;
                        m_rect2.x -= m_dwSpeed;
                    }
                    if (m_rect3.x < m_targetRect3.x)
                    {
                        m_isEnd = false;
                        m_rect3.x += m_dwSpeed;
                    }

                    m_dwSpeed *= 0.925f;
                }
            }
            else if (m_isAllEnd)
            {
                // Same pattern in reverse: the slide-out is done unless a panel has not yet
                // returned to its start. The speed grows 1.67 times each frame, so the exit
                // accelerates.
                m_isEnd2 = true;
                if (m_rect1.x > m_MotoRect1.x)
                {
                    m_rect1.x -= m_dwSpeed;
                    m_isEnd2 = false;
                }
                if (m_rect2.x < m_MotoRect2.x)
                {
                    m_rect2.x += m_dwSpeed;
                    m_isEnd2 = false;
                }
                if (m_rect3.x > m_MotoRect3.x)
                {
                    m_rect3.x -= m_dwSpeed;
                    m_isEnd2 = false;
                }

                m_dwSpeed *= 1.67f;
            }
            else
            {
                // Reveals the next gain on a button press, or once more than 30 frames have passed
                // since the last one. m_dwUpCnt also counts title and slide-in frames, so the
                // first gain starts as soon as this phase begins if more than 30 calls have
                // already passed.
                if (InputKey.IsButton0Down || m_dwUpCnt > 30)
                {
                    // Only entries with a nonzero gain are revealed, in list order; stats with no
                    // gain are skipped.
                    if (m_vtUpList.Any(b=>b.UpNum != 0 && !b.IsStart))
                    {
                        m_vtUpList.First(b => b.UpNum != 0 && !b.IsStart).SetStart();
                        m_dwUpCnt = 0;
                    }
                    else if (m_vtUpList.All(b => b.IsEnd) && InputKey.IsButton0Down)
                    {
                        // Leaving this phase needs a button press after every entry reports IsEnd;
                        // the 30-frame timer alone never ends it.
                        m_isAllEnd = true;
                    }
                }
                // Every entry is updated each frame, whether it has started or not.
                m_vtUpList.ForEach(up => up.Move());
            }
            m_dwUpCnt++;
        }

        /// <summary>
        /// Levels added per UpData. Subclasses may override it, and the value is also passed to
        /// DrawPersonStatusMain.
        /// </summary>
        protected virtual int GetLevelUpNum()
        {
            return 1;
        }

        /// <summary>
        /// Applies the rolled gains to PersonData. Call it once, after Move has run Init, because
        /// it reads m_vtUpList by index.
        /// </summary>
        public void UpData()
        {
            m_pPerson.PersonData.Level += GetLevelUpNum();

            // A null history is replaced with an empty list so the Add or Clear below has a
            // target.
            if (m_pPerson.PersonData.LevelUpHistory == null)
            {
                m_pPerson.PersonData.LevelUpHistory = new List<StatusHistory>();
            }

            var up = new StatusHistory();
            up.UpLevel = m_pPerson.PersonData.Level;

            // For a ReClassChangeAction the gains are still applied but recorded as zero, and the
            // history is cleared instead of appended to.
            bool isPatch = (this is ReClassChangeAction);
            for (var i = 0; i < m_vtUpList.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        // HP gains raise MaxHP; current HP and TargetHP are lowered only when HP
                        // exceeds the new maximum.
                        m_pPerson.PersonData.MaxHP += m_vtUpList[i].UpNum;
                        if (m_pPerson.PersonData.HP > m_pPerson.PersonData.MaxHP)
                        {
                            m_pPerson.PersonData.HP = m_pPerson.PersonData.MaxHP;
                            m_pPerson.PersonData.TargetHP = m_pPerson.PersonData.HP;
                        }
                        up.HP = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                    case 1:
                        // The other stats add to their *Original fields rather than to the
                        // displayed values.
                        m_pPerson.PersonData.ChikaraOriginal += m_vtUpList[i].UpNum;
                        up.CHIAKRA = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                    case 2:
                        m_pPerson.PersonData.MaryokuOriginal += m_vtUpList[i].UpNum;
                        up.MARYOKU = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                    case 3:
                        m_pPerson.PersonData.WazaOriginal += m_vtUpList[i].UpNum;
                        up.WAZA = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                    case 4:
                        m_pPerson.PersonData.HayasaOriginal += m_vtUpList[i].UpNum;
                        up.HAYASA = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                    case 5:
                        m_pPerson.PersonData.KouunOriginal += m_vtUpList[i].UpNum;
                        up.KOUUN = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                    case 6:
                        m_pPerson.PersonData.ShubiOriginal += m_vtUpList[i].UpNum;
                        up.SHUBI = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                    case 7:
                        m_pPerson.PersonData.MabouOriginal += m_vtUpList[i].UpNum;
                        up.MABOU = isPatch ? 0 : m_vtUpList[i].UpNum;
                        break;
                }
            }

            // Each growth rate rises by half the current stat, rounded with Math.Round's default
            // round-half-to-even rule. For example, Chikara 25 adds 12 and Chikara 27 adds 14.
            if (isPatch)
            {
                m_pPerson.PersonData.MaxHPRate += (int)Math.Round(m_pPerson.PersonData.MaxHP / 2.0f);
                m_pPerson.PersonData.ChikaraRate += (int)Math.Round(m_pPerson.PersonData.Chikara / 2.0f);
                m_pPerson.PersonData.MaryokuRate += (int)Math.Round(m_pPerson.PersonData.Maryoku / 2.0f);
                m_pPerson.PersonData.WazaRate += (int)Math.Round(m_pPerson.PersonData.Waza / 2.0f);
                m_pPerson.PersonData.HayasaRate += (int)Math.Round(m_pPerson.PersonData.Hayasa / 2.0f);
                m_pPerson.PersonData.KouunRate += (int)Math.Round(m_pPerson.PersonData.Kouun / 2.0f);
                m_pPerson.PersonData.ShubiRate += (int)Math.Round(m_pPerson.PersonData.Shubi / 2.0f);
                m_pPerson.PersonData.MabouRate += (int)Math.Round(m_pPerson.PersonData.Mabou / 2.0f);
                // Clearing the history also means the record built above is never stored.
                m_pPerson.PersonData.LevelUpHistory.Clear();
            }
            else
            {
                m_pPerson.PersonData.LevelUpHistory.Add(up);
            }
        }

        /// <summary>
        /// Becomes true once the player has confirmed after the last gain and the slide-out has
        /// begun.
        /// </summary>
        public bool IsCuukanEnd
        {
            get { return m_isAllEnd; }
        }
        /// <summary>
        /// True only when the slide-out has also finished, since m_isEnd stays true from the end of
        /// the slide-in.
        /// </summary>
        public bool IsEnd
        {
            get
            {
                return m_isEnd && m_isEnd2;
            }
        }
        /// <summary>
        /// Draws the title until it ends. After that, once Init has run, it draws the status panel,
        /// the stat column, the portrait and every gain that has started.
        /// </summary>
        public void Draw()
        {
            if (m_tDrawTitle != null && !m_tDrawTitle.IsEnd)
            {
                m_tDrawTitle.Draw();
            }
            else if(m_isInit)
            {
                // DrawPersonStatusMain takes the rect by ref, so passing a copy keeps m_rect1
                // unchanged.
                var vtRect1 = new Rect(m_rect1);
                StageScript.DrawPersonStatusMain(ref vtRect1, m_pPerson, m_vtUpList[0], GetLevelUpNum());

                // The outline box is 500 high and 75 wider than panel 1, centred on it by shifting
                // 37.5 to the left.
                var bRect = new Rect(m_rect1);
                bRect.height = 500;
                bRect.x -= 25.0f * 1.5f;
                bRect.width += 25 * 3.0f;
                NGUI2D.DrawBrightFlatOutline("personstateLVUP", bRect, m_pPerson.UnitColor);
                DrawPersonStatusLeft(m_rect3);
                m_pPerson.DrawTatieImage("levelupTatie",m_rect2, "通常", 2);
                m_vtUpList.Where(up=>up.IsStart).ToList().ForEach(up => up.Draw());
            }
        }
        /// <summary>
        /// Hides by name the outline widget that Draw creates, together with a second widget name.
        /// </summary>
        public void DrawOff()
        {
            NGUI2D.UpDrawOff("personstateLVUP2 personstateLVUP");
        }
        /// <summary>
        /// Draws one stat row: the title label, a value label keyed by the title plus "V", and a
        /// line under the row. While the entry is showing a nonzero gain, the value is the stat
        /// plus the gain in yellow at size 24; otherwise it is the plain stat in white at size 22.
        /// </summary>
        private void DrawLevelUpKoumoku(Rect rect, string sTitle, string sValue, StatusUp statusUp)
        {
            NGUI2D.DrawUILabel(rect, sTitle, 22, new Color(1.0f, 0.7529412f, 0.5019608f), UIWidget.Pivot.Left);
            if (statusUp.UpNum != 0 && statusUp.IsDisp)
            {
                NGUI2D.DrawUILabel(sTitle + "V", rect, (int.Parse(sValue) + statusUp.UpNum).ToString(), 24, Color.yellow, UIWidget.Pivot.Center, true);
            }
            else
            {
                NGUI2D.DrawUILabel(sTitle + "V", rect, int.Parse(sValue).ToString(), 22, Color.white, UIWidget.Pivot.Center, true);
            }
            NGUI2D.DrawUITexture(sTitle + "_line", CommonFunctions.GetLineRect(rect), "line");
        }
        /// <summary>
        /// rect3 is a struct copy, so moving it down row by row leaves m_rect3 untouched. Rows
        /// start 12.5 in from the panel's corner, are 31.25 high and 50 narrower than the panel,
        /// and draw entries 1 to 7 in list order.
        /// </summary>
        protected void DrawPersonStatusLeft(Rect rect3)
        {
            rect3.x += 12.5f;
            rect3.width -= 50;
            rect3.y += 12.5f;
            rect3.height = 31.25f;
            var vKangekiRect = new Rect(rect3);
            vKangekiRect.x += rect3.width;
            vKangekiRect.width = 25;
            DrawLevelUpKoumoku(rect3, " 力", m_pPerson.PersonData.Chikara.ToString(), m_vtUpList[1]);
            vKangekiRect.y += 31.25f;
            rect3.y += 31.25f;
            DrawLevelUpKoumoku(rect3, "魔力", m_pPerson.PersonData.Maryoku.ToString(), m_vtUpList[2]);

            vKangekiRect.y += 31.25f;
            rect3.y += 31.25f;
            DrawLevelUpKoumoku(rect3, " 技", m_pPerson.PersonData.Waza.ToString(), m_vtUpList[3]);

            vKangekiRect.y += 31.25f;
            rect3.y += 31.25f;
            DrawLevelUpKoumoku(rect3, "速さ", m_pPerson.PersonData.Hayasa.ToString(), m_vtUpList[4]);

            vKangekiRect.y += 31.25f;
            rect3.y += 31.25f;
            DrawLevelUpKoumoku(rect3, "幸運", m_pPerson.PersonData.Kouun.ToString(), m_vtUpList[5]);

            vKangekiRect.y += 31.25f;
            rect3.y += 31.25f;
            DrawLevelUpKoumoku(rect3, "守備", m_pPerson.PersonData.Shubi.ToString(), m_vtUpList[6]);

            vKangekiRect.y += 31.25f;
            rect3.y += 31.25f;
            DrawLevelUpKoumoku(rect3, "魔防", m_pPerson.PersonData.Mabou.ToString(), m_vtUpList[7]);
        }
    }
}
