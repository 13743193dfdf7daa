/*
 * Builds the default placement squares for a stage. It reads x,y pairs from the stage's layout
 * file and replaces any repeated square with the nearest free feasible one found by
 * GetArroundEmptyMas. The result keeps file order and is trimmed to the number of allied persons.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
namespace AssemblyCSharp
{
    public class DefaultHaichi
    {
        public static  List<Mas> GetDefaultMasList(string dwStage)
        {
            DataContent stageData = null;
            // For dwStage "3" the path is the stage data path followed by "3/stage3配置".
            stageData = new DataContent(CommonFunctions.GetGameDataPath("data_stages/stage") + dwStage + "/stage" + dwStage + "配置");
            stageData.LoadData();

            // This counts the persons with IsMikata == 1, and that count caps the number of
            // squares returned.
            int cnt = GameStartScript.GD.PersonDataList.Count(p => p.IsMikata == 1);

            List<Mas> masList = new List<Mas>();
            //ファイル中身重複チェック付き
            masList = new List<Mas>();
            for (int Y = 0; Y < stageData.MaxRow; Y++)
            {
                // Rows with fewer than two columns are skipped, and columns after the second are
                // ignored. A value that is not an integer makes int.Parse throw.
                if (stageData.MaxCol > 1 && stageData.ColNum(Y) >= 2)
                {
                    string dwPosX = stageData.GetData(Y, 0);
                    string dwPosY = stageData.GetData(Y, 1);

                    Mas m = new Mas(int.Parse(dwPosX), int.Parse(dwPosY));
                    if (!masList.Contains(m))
                    {
                        masList.Add(m);
                    }
                    else
                    {
                        // When no free square is reachable, the row is only logged and dropped, so
                        // the list can end up shorter than the file.
                        Mas madm = GetArroundEmptyMas(m, masList);
                        if (madm != null)
                        {
                            masList.Add(madm);
                        }
                        else
                        {
                            Debug.Log("no mas");
                        }
                    }
                }
            }

            // With 5 allies and 8 squares, the first 5 are kept. With fewer squares than allies,
            // the list is returned as is.
            if (cnt < masList.Count)
            {
                masList = masList.GetRange(0, cnt);
            }
            return masList;
        }
        /// <summary>
        /// Breadth-first search outward from baseMas; it only spreads through feasible squares with
        /// cost under 10, so blocked ground walls it off. One square may be queued many times but
        /// is expanded only once; returns null when every reachable square is taken.
        /// </summary>
        protected static Mas GetArroundEmptyMas(Mas baseMas, List<Mas> masList)
        {
            List<Mas> arround = new List<Mas>();
            arround.Add(baseMas);
            int cnt = 0;
            while (arround.Count > cnt)
            {
                Mas m = arround[cnt++];
                // IndexOf finds the first copy, so a square that appears earlier in the queue has
                // already been handled and this copy is skipped.
                if (arround.IndexOf(m) < cnt - 1) continue;
                // If baseMas itself is infeasible or costs 10 or more, nothing is expanded and the
                // result is null.
                if (m.IsFeasible && StageScript.MapData.GetMasData(m).Cost < 10)
                {
                    if (!masList.Contains(m))
                    {
                        return m;
                    }
                    else
                    {
                        arround.Add(new Mas(m.m_x + 1, m.m_y));
                        arround.Add(new Mas(m.m_x - 1, m.m_y));
                        arround.Add(new Mas(m.m_x, m.m_y - 1));
                        arround.Add(new Mas(m.m_x, m.m_y + 1));
                    }
                }
            }
            return null;
        }

    }
}
