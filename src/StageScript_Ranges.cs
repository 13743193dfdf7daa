/*
 * Keeps grid highlights for search ranges and enemy attack ranges in step with the current units,
 * and handles the one-item confirm menu for moving a unit. The two search-range methods build the
 * union of every unit's search cells, diff it against a cached list, update that list, and start
 * SetArroundMoveFlg on the unit found on each changed cell. DrawTekiMassRange clears dark lights,
 * may start DrawAllTekiMassRange, then draws the selected enemies' attack cells and their outline.
 * Both attack-range coroutines cache their cells and edge lists and replay them until the matching
 * Clear method resets the flag. Drawing happens only while m_isPlayerTurn is 1, and the coroutines
 * yield after every 60 draws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using AssemblyCSharp;

public partial class StageScript : MonoBehaviour
{
    #region 索敵表示

    //味方の索敵範囲表示を更新する
    public void DrawMikataSakutekiMassRange()
    {
        //現存する味方の索敵表示。
        var mikataPeople = GameStartScript.GD.AllMikataPeople;
        // Union of the search cells of every ally, built one unit at a time.
        var allMaslList = new List<Mas>();
        mikataPeople.ForEach(p => {
            var lstMas = p.PersonData.GetSakutekiMasList;
            // The filter is evaluated by ToList before AddRange, so it only skips cells already
            // added by earlier units, not repeats within the same unit's list.
            allMaslList.AddRange(lstMas.Where(mas=>!allMaslList.Contains(mas)).ToList());
        });

        //表示リストから削除
        var removeMas = m_mikataSakutekiMasLit.Where(saku => !allMaslList.Contains(saku)).ToList();
        // Cells in the cached display list that no unit covers any more are unlit before they
        // leave the list.
        removeMas.ForEach(r => {
            DrawMassLight.DrawSakutekiLight(r, false);
        });
        // Removal uses the same removeMas list that was just unlit, so the cache and the lights
        // stay matched.
        m_mikataSakutekiMasLit.RemoveAll(r => removeMas.Contains(r));


        //表示リストに追加
        var allSaku = allMaslList.Where(saku => !m_mikataSakutekiMasLit.Contains(saku)).ToList();
        allSaku.ForEach(r =>
        {
            DrawMassLight.DrawSakutekiLight(r, true);
        });
        m_mikataSakutekiMasLit.AddRange(allSaku);

        // Each enemy re-evaluates its visibility only after the ally coverage list has been
        // brought up to date.
        GameStartScript.GD.AllTekiPeople(false).ForEach(p => p.SetSakutekiCanSee());

        // Changed cells are those dropped plus those added: cached {A,B} and union {B,C} give
        // removeMas {A}, allSaku {C}, meiwakuMas {A,C}.
        var meiwakuMas = new List<Mas>();
        meiwakuMas.AddRange(removeMas);
        meiwakuMas.AddRange(allSaku);

        //索敵範囲が重なっている味方全て動く
        meiwakuMas.ForEach(mas =>
        {
            var person = GameStartScript.GD.GetParentPersonData(mas, false, false, false);
            // Only a unit whose IsMikata2 is 0 is started here; the enemy version below uses 1.
            if (person != null && person.PersonData.IsMikata2 == 0)
            {
                StartCoroutine(person.SetArroundMoveFlg());
            }
        });
    }

    //敵の索敵範囲を更新する
    public void DrawTekiSakutekiMassRange()
    {
        //現存する敵の索敵表示。
        var tekiPeople = GameStartScript.GD.AllTekiPeople(false);
        var allMaslList = new List<Mas>();
        tekiPeople.ForEach(p =>
        {
            var lstMas = p.PersonData.GetSakutekiMasList;
            allMaslList.AddRange(lstMas.Where(mas=>!allMaslList.Contains(mas)).ToList());
        });

        //表示リストから削除
        var removeMas = m_tekiSakutekiMasLit.Where(saku => !allMaslList.Contains(saku)).ToList();
        // Same diff as for allies, but the enemy list is only kept up to date; no lights are drawn
        // or cleared for it.
        m_tekiSakutekiMasLit.RemoveAll(r => removeMas.Contains(r));

        var allSaku = allMaslList.Where(saku => !m_tekiSakutekiMasLit.Contains(saku)).ToList();
        m_tekiSakutekiMasLit.AddRange(allSaku);

        var meiwakuMas = new List<Mas>();
        meiwakuMas.AddRange(removeMas);
        meiwakuMas.AddRange(allSaku);

        //索敵範囲が重なっている者全て動く
        meiwakuMas.ForEach(mas =>
        {
            var person = GameStartScript.GD.GetParentPersonData(mas, false, false, false);
            if (person != null && person.PersonData.IsMikata2 == 1)
            {
                StartCoroutine(person.SetArroundMoveFlg());
            }
        });
    }


    public IEnumerator DrawTekiMassRange(List<PersonScript> updateTeki = null)
    {
        // All dark lights are cleared first, so both the selected-enemy layer and the all-enemy
        // layer are redrawn from nothing.
        DrawMassLight.ClearDarkLights();

        if (m_stageData.m_isTekiRange)
        {
            // Started as a separate coroutine and not awaited, so its drawing interleaves with the
            // loops below.
            StartCoroutine(DrawAllTekiMassRange(updateTeki));
        }

        float alpha = 0.5f;
        // The first call after ClearTekiTargetAttackList rebuilds the cache; later calls take the
        // replay branch.
        if (!m_isTargetAttackListEnd)
        {
            var tekiSelectedAll = GameStartScript.GD.AllTekiPeople(false).Where(p => p.PersonData.TekiSelected).ToList();
            // Keyed by the cell's ToString, so a cell reachable by several selected enemies is
            // stored and darkened once.
            m_targetTekiAttackList = new Dictionary<string, Mas>();

            int dwDrawCnt = 0;

            //全体の移動表示
            foreach (var p in tekiSelectedAll)
            {
                var attackable = new List<Mas>();
                if (p.AttackableMas != null)
                {
                    attackable.AddRange(p.AttackableMas);
                }

                foreach (var m in attackable)
                {
                    if (!m_targetTekiAttackList.ContainsKey(m.ToString()))
                    {
                        m_targetTekiAttackList.Add(m.ToString(), m);

                        if(m_stageData.m_isPlayerTurn == 1)
                        {
                            DrawMassLight.DrawDarkLight(m);
                      
                            // One counter is shared by the fill loop and the edge loop; every 60
                            // draws the coroutine yields a frame so a large range does not stall
                            // one frame.
                            if (++dwDrawCnt >= 60)
                            {

                                dwDrawCnt = 0;
                                yield return 0;
                            }
                        }
                    }
                }
            }

            //周りを囲む枠の表示
            m_targetTekiMasLeft = new List<Mas>();
            m_targetTekiMasUpper = new List<Mas>();
            m_targetTekiMasRight = new List<Mas>();
            m_targetTekiMasDown = new List<Mas>();

            var tekiattackList = new List<Mas>();
            tekiattackList.AddRange(m_targetTekiAttackList.Values);
            foreach (var mas in tekiattackList)
            {
                bool isDraw = false;

                // A side gets an edge when the neighbouring cell on that side is not in the set.
                // With cells (2,3) and (3,3), (2,3) gets left, upper and down edges, (3,3) gets
                // right, upper and down, and the shared side gets none. Upper is y+1 and down is
                // y-1.
                if (!m_targetTekiAttackList.ContainsKey(new Mas(mas.m_x - 1, mas.m_y).ToString()))
                {
                    m_targetTekiMasLeft.Add(mas);

                    if(m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawRedEdgeLeft(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }
                if (!m_targetTekiAttackList.ContainsKey(new Mas(mas.m_x, mas.m_y + 1).ToString()))
                {
                    m_targetTekiMasUpper.Add(mas);

                    if (m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawRedEdgeUpper(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }
                if (!m_targetTekiAttackList.ContainsKey(new Mas(mas.m_x + 1, mas.m_y).ToString()))
                {
                    m_targetTekiMasRight.Add(mas);
                    if (m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawRedEdgeRight(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }
                if (!m_targetTekiAttackList.ContainsKey(new Mas(mas.m_x, mas.m_y - 1).ToString()))
                {
                    m_targetTekiMasDown.Add(mas);
                    if (m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawRedEdgeDown(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }

                // The counter advances once per cell that drew at least one edge, not once per
                // edge.
                if (isDraw)
                {
                    if (++dwDrawCnt >= 60)
                    {

                        dwDrawCnt = 0;
                        yield return 0;
                    }
                }
            }

            // Set only after both loops finish; if the coroutine is stopped earlier the flag stays
            // false and the next call rebuilds.
            m_isTargetAttackListEnd = true;
        }
        else
        {
            if (m_stageData.m_isPlayerTurn == 1)
            {
                // The replay draws every cached cell and edge in one frame without yielding.
                m_targetTekiAttackList.Values.ToList().ForEach(m => DrawMassLight.DrawDarkLight(m));
                m_targetTekiMasLeft.ForEach(m => DrawMassLight.DrawRedEdgeLeft(m.m_x, m.m_y, alpha));
                m_targetTekiMasUpper.ForEach(m => DrawMassLight.DrawRedEdgeUpper(m.m_x, m.m_y, alpha));
                m_targetTekiMasRight.ForEach(m => DrawMassLight.DrawRedEdgeRight(m.m_x, m.m_y, alpha));
                m_targetTekiMasDown.ForEach(m => DrawMassLight.DrawRedEdgeDown(m.m_x, m.m_y, alpha));
            }
        }

        yield return 0;
    }

    /// <summary>
    /// Resetting the flag makes the next DrawTekiMassRange rebuild the selected-enemy cache instead
    /// of replaying it.
    /// </summary>
    public void ClearTekiTargetAttackList()
    {
        m_isTargetAttackListEnd = false;
    }

    /// <summary>
    /// Resetting the flag makes the next DrawAllTekiMassRange rebuild the all-enemy cache.
    /// </summary>
    public void ClearTekiAllAttackList()
    {
        m_isAllAttackListEnd = false;
    }

    IEnumerator DrawAllTekiMassRange(List<PersonScript> updateTeki = null)
    {
        float alpha = 0.5f;

        if (!m_isAllAttackListEnd)
        {
            int dwDrawCnt = 0;

            //全体の移動表示
            var tekiSelectedAll = updateTeki;

            m_allTekiAttackList = new Dictionary<string, Mas>();

            // The enemies used here are every enemy whose IsCanSee is true, whatever was passed in
            // updateTeki.
            tekiSelectedAll = GameStartScript.GD.AllTekiPeople(false).Where(teki => teki.IsCanSee()).ToList();
            foreach (var p in tekiSelectedAll)
            {
                // Checked before each unit, so turning the range option off during a build leaves
                // the loop; the code then continues to the edge pass and still sets the done flag.
                if (!m_stageData.m_isTekiRange)
                {
                    break;
                }

                var vtMas = new List<Mas>();
                if (p.AttackableMas != null)
                {
                    vtMas.AddRange(p.AttackableMas);
                }

                foreach (var m in vtMas)
                {
                    if (!m_allTekiAttackList.ContainsKey(m.ToString()))
                    {
                        m_allTekiAttackList.Add(m.ToString(), m);

                        if(m_stageData.m_isPlayerTurn == 1)
                        {
                            DrawMassLight.DrawDarkLight(m);

                            if (++dwDrawCnt >= 60)
                            {
                                dwDrawCnt = 0;
                                yield return 0;
                            }
                        }
                    }
                }
            }

            //周りを囲む枠の表示
            m_allTekiMasLeft = new List<Mas>();
            m_allTekiMasUpper = new List<Mas>();
            m_allTekiMasRight = new List<Mas>();
            m_allTekiMasDown = new List<Mas>();

            var allTekiAttackList = new List<Mas>();
            allTekiAttackList.AddRange(m_allTekiAttackList.Values);
            foreach (var mas in allTekiAttackList)
            {
                if (!m_stageData.m_isTekiRange)
                {
                    break;
                }

                bool isDraw = false;

                // Same outline rule as the selected-enemy edges, drawn with purple edges instead
                // of red.
                if (!m_allTekiAttackList.ContainsKey(new Mas(mas.m_x - 1, mas.m_y).ToString()))
                {
                    m_allTekiMasLeft.Add(mas);

                    if(m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawPurpleEdgeLeft(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }
                if (!m_allTekiAttackList.ContainsKey(new Mas(mas.m_x, mas.m_y + 1).ToString()))
                {
                    m_allTekiMasUpper.Add(mas);

                    if(m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawPurpleEdgeUpper(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }
                if (!m_allTekiAttackList.ContainsKey(new Mas(mas.m_x + 1, mas.m_y).ToString()))
                {
                    m_allTekiMasRight.Add(mas);
                    if (m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawPurpleEdgeRight(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }
                if (!m_allTekiAttackList.ContainsKey(new Mas(mas.m_x, mas.m_y - 1).ToString()))
                {
                    m_allTekiMasDown.Add(mas);

                    if (m_stageData.m_isPlayerTurn == 1)
                    {
                        DrawMassLight.DrawPurpleEdgeDown(mas.m_x, mas.m_y, alpha);
                        isDraw = true;
                    }
                }

                if (isDraw)
                {
                    if (++dwDrawCnt >= 60)
                    {

                        dwDrawCnt = 0;
                        yield return 0;
                    }
                }
            }

            // Marks the all-enemy cache as built, so later calls take the replay branch until
            // ClearTekiAllAttackList.
            m_isAllAttackListEnd = true;
        }
        else
        {

            if (m_stageData.m_isPlayerTurn == 1)
            {
                // Replays the cached all-enemy range without yielding.
                m_allTekiAttackList.Values.ToList().ForEach(m => DrawMassLight.DrawDarkLight(m));
                m_allTekiMasLeft.ForEach(m => DrawMassLight.DrawPurpleEdgeLeft(m.m_x, m.m_y, alpha));
                m_allTekiMasUpper.ForEach(m => DrawMassLight.DrawPurpleEdgeUpper(m.m_x, m.m_y, alpha));
                m_allTekiMasRight.ForEach(m => DrawMassLight.DrawPurpleEdgeRight(m.m_x, m.m_y, alpha));
                m_allTekiMasDown.ForEach(m => DrawMassLight.DrawPurpleEdgeDown(m.m_x, m.m_y, alpha));
            }
        }

        yield return 0;
    }
    #endregion

    private void PersonCommandSakutekiMove()
    {
        // The menu is created lazily and dropped once a choice is made, so each entry into this
        // state starts with a fresh menu.
        if (m_personCommand == null)
        {
            var commandList = new List<CommandItem>();
            commandList.Add(new CommandItem("決定", E_NormalState.E_PERSONMOVE));

            m_personCommand = new CommandBox(commandList);
        }
        var eState = m_eNormalState;
        // Move takes the current state and returns the next one; a different value means the menu
        // item was chosen.
        m_eNormalState = (E_NormalState)m_personCommand.Move((int)m_eNormalState);

        if (eState != m_eNormalState)
        {
            m_personCommand = null;

            //カーソル位置へ移動。
            m_pSelectedPerson.SetMoveTarget(CursorScript.CursorMas);

            // First throws InvalidOperationException unless the cursor cell is in MovableMas. The
            // remaining move becomes that cell's m_dwMoveRestCost.
            m_pSelectedPerson.RestIdou = m_pSelectedPerson.MovableMas.First(m => m == CursorScript.CursorMas).m_dwMoveRestCost;
        }
    }
}
