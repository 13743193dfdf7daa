/*
 * Lists a unit's support partners as a grid of faces, names and level marks, with the chosen unit
 * shown in a single-entry box above the grid. UpShien and GetTargetShienPath both read the row at
 * ItemCnt, so they act on whichever partner the cursor is on. Both use that row's name with the
 * chosen unit's ShortName to query GD.ShienList. Draw colours each row by whether its level can go
 * up, and it can raise a level itself when no talk exists for the next one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AssemblyCSharp
{
	public class UnitShienBox : UnitCommandBox
    {
        UnitCommandBox m_tSelectectBox ;
        PersonScript m_pSelected;

        /// <summary>
        /// The chosen unit gets its own inactive one-entry box, pinned at y 40 above the partner
        /// grid.
        /// </summary>
        public UnitShienBox(string sKey, PersonScript pSelected, List<CommandItem> vtItem, int xNum):base(sKey, vtItem, xNum)
        {
            var selected = new List<CommandItem>() { new CommandItem(pSelected.ShortName) };
            m_tSelectectBox = new UnitCommandBox("shien_base", selected, 1);

            Rect rtTmp = new Rect(m_tSelectectBox.DispRect);
            rtTmp.y = 40;
            m_tSelectectBox.DispRect = rtTmp;
            m_tSelectectBox.IsActive = 0;

            m_pSelected = pSelected;
        }

        /// <summary>
        /// Lays out the box centred on the screen, with rows 20 taller than the base height and a
        /// width of the screen minus 100. The height covers at most MaxHeightLine rows, and the box
        /// is raised by 41.5. m_dwXNum must already be set, since the row count divides by it.
        /// Example: 10 partners in 3 columns give ceil(10/3) = 4 rows.
        /// </summary>
        protected override void Init(List<CommandItem> vtList)
        {
            m_tCommandList = vtList;
            m_dwYNum = (int)Math.Ceiling((double)m_tCommandList.Count / m_dwXNum);
            yHeight += 20 ;
            float h = yHeight * (m_dwYNum > MaxHeightLine ? MaxHeightLine : m_dwYNum) + yPadding * 2;
            float w = UnityEngine.Screen.width - 100;
            xWidth = (w - xPadding * 2) / m_dwXNum;

            m_rect = new UnityEngine.Rect(UnityEngine.Screen.width / 2 - w / 2, UnityEngine.Screen.height / 2 - h / 2-41.5f, w, h);

            if (m_dwXNum == 1)
            {
                m_pivot = UIWidget.Pivot.Left;
            }
        }

        public void UpShien()
        {
            string name = m_tCommandList[ItemCnt].CommandStr;
            GameStartScript.GD.ShienList.UpShienLevel(name, m_pSelected.ShortName);
        }

        /// <summary>
        /// Returns a path only when the level can go up. It first tries "selected_partner_" and
        /// then "partner_selected_", each followed by the next level's string, and returns the
        /// first file that exists; otherwise it returns an empty string. Example: at level 1, both
        /// names end in Shien.GetShienString(2).
        /// </summary>
        public string GetTargetShienPath()
        {
            string name = m_tCommandList[ItemCnt].CommandStr;

            if ( GameStartScript.GD.ShienList.CanShienUp(name, m_pSelected.ShortName))
            {
                string path1 = CommonFunctions.GetGameDataPath("data_stages") + "/支援会話/" + m_pSelected.ShortName + "_" + name + "_" + Shien.GetShienString(GameStartScript.GD.ShienList.GetShienLevel(name, m_pSelected.ShortName) + 1);

                if (CommonFunctions.IsExist(path1))
                {
                    return path1;
                }
                string path2 = CommonFunctions.GetGameDataPath("data_stages") + "/支援会話/" + name + "_" + m_pSelected.ShortName + "_" + Shien.GetShienString(GameStartScript.GD.ShienList.GetShienLevel(name, m_pSelected.ShortName) + 1);

                if (CommonFunctions.IsExist(path2))
                {
                    return path2;
                }
            }
            return string.Empty;
        }

        public override void Draw(bool isTmpDisp)
        {
            m_tSelectectBox.Draw();
            base.Draw(isTmpDisp);

            // drawCnt counts the drawn cells from the scroll start and gives each cell's column
            // and row inside the box, while i indexes the full list.
            int drawCnt = 0;
            // GamenMaxLine already counts from the scroll start, so the loop stops at the last visible row.
            for (int i = m_dwStartLine * m_dwXNum; i < m_tCommandList.Count && i < GamenMaxLine * m_dwXNum; ++i)
            {
                int nXPanel = drawCnt % m_dwXNum;
                int nYPanel = drawCnt / m_dwXNum;


                Rect tmpRect = new Rect(m_rect);
                tmpRect.height = yHeight;
                tmpRect.width = xWidth;
                tmpRect.y += yPadding + nYPanel * yHeight + yAmari;
                tmpRect.x += xPadding + nXPanel * xWidth;

                // Only cells that lie wholly inside m_rect are drawn.
                if (m_rect.yMin <= tmpRect.yMin && m_rect.yMax >= tmpRect.yMax)
                {
                    PersonScript p = GameStartScript.GD.GetPersonData(m_tCommandList[i].CommandStr, true, false);

                    Color tmpColor=Color.white;

                    var kaos = p.DrawTatieImage(m_sKey + "unit_choice_" + p.ShortName, new Rect(tmpRect.x, tmpRect.y - 5, 40, 40), "顔", 2, false, false, -1f, m_dwPanelNum);
                    bool bCanShien = GameStartScript.GD.ShienList.CanShienUp(p.ShortName, m_pSelected.ShortName);

                    // The face and name are yellow on the cursor row and white elsewhere when the
                    // level can go up; otherwise they are grey on every row.
                    if (i == ItemCnt)
                    {
                        //カーソル位置なので矢印表示
                        DrawArrow(tmpRect, ref tmpColor);

                        if (bCanShien)
                        {
                            kaos.ForEach(goKao => goKao.GetComponent<UISprite>().color = Color.yellow);
                            tmpColor = Color.yellow;
                        }
                        else
                        {
                            kaos.ForEach(goKao => goKao.GetComponent<UISprite>().color = Color.grey);
                            tmpColor = Color.grey;
                        }
                    }
                    else
                    {
                        if (bCanShien)
                        {
                            kaos.ForEach(goKao => goKao.GetComponent<UISprite>().color = Color.white);
                            tmpColor = Color.white;
                        }
                        else
                        {
                            kaos.ForEach(goKao => goKao.GetComponent<UISprite>().color = Color.grey);
                            tmpColor = Color.grey;
                        }
                    }

                    tmpRect.x += 60;
                    tmpRect.width -= 40;
                    NGUI2D.DrawUILabel(m_sKey + m_tCommandList[i].ToString(),
                        tmpRect, m_tCommandList[i].CommandStr, m_dwFontSize, tmpColor, m_pivot, isTmpDisp, m_dwPanelNum);

                    tmpRect.xMin += 150;

                    //支援値表示―会話内容
                    int nMaxValue = GameStartScript.GD.ShienList.GetMaxShienLevel(m_pSelected.ShortName, p.ShortName);
                    int nNowValue = GameStartScript.GD.ShienList.GetShienLevel(m_pSelected.ShortName, p.ShortName);



                    for (int j = 1; j <= nNowValue; ++j)
                    {
                        NGUI2D.DrawUILabel(m_sKey + p.ShortName + "_value" + j.ToString(),
                        tmpRect, Shien.GetShienString(j), 24, Color.white, UIWidget.Pivot.Left, true);

                        tmpRect.xMin += 40;
                    }

                    for (int j = nNowValue + 1; j <= nMaxValue; ++j)
                    {
                        if (bCanShien && j == nNowValue + 1)
                        {
                            //会話ファイルがあるかどうか判定
                            if (GameStartScript.GD.ShienList.ExistTalk(m_pSelected.ShortName, p.ShortName, j))
                            {
                                NGUI2D.DrawUILabel(m_sKey + p.ShortName + "_value" + j.ToString(),
                                    tmpRect, Shien.GetShienString(j), 24, Color.green, UIWidget.Pivot.Left, true);
                            }
                            else
                            {
                                // When the level can go up but no talk exists for it, the level is
                                // raised during drawing, and that mark's slot is left empty on
                                // this frame.
                                GameStartScript.GD.ShienList.UpShienLevel(m_pSelected.ShortName, p.ShortName);
                            }
                        }
                        else
                        {
                            NGUI2D.DrawUILabel(m_sKey + p.ShortName + "_value" + j.ToString(),
                        tmpRect, Shien.GetShienString(j), 24, Color.gray, UIWidget.Pivot.Left, true);
                        }
                        tmpRect.xMin += 40;
                    }
                }

                ++drawCnt;
            }
        }
    }
}
