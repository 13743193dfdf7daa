/*
 * Builds and plays a queue of events that follow one combat exchange between two units: death
 * lines, experience and level-ups, weapon level-ups, broken equipment, item drops, bonus finds,
 * steals and inventory overflow. The constructor fills the queue once from the finished attack
 * turns. It also adds support experience right away between the ally and nearby allies. The caller
 * then calls Move and Draw in turn, and both act only on the head of the queue; Move removes the
 * head when its display finishes, and IsEnd is true once the queue is empty. A running event may
 * insert an overflow step at the front of the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace AssemblyCSharp
{
    public class AttackAfter
    {
        /// <summary>
        /// Message window shared by every message-style event. Null means the head event has not
        /// built its window yet, and each event sets it back to null when it finishes so the next
        /// event builds its own.
        /// </summary>
        private MessageDisp m_tMessageDisp;
        /// <summary>
        /// Inventory-overflow screen for E_ITEM_OVER, built on first use and set to null when it
        /// ends.
        /// </summary>
        private Yusoutai m_tYusoutai;
        private PersonScript m_pLeft;
        private PersonScript m_pRight;
        /// <summary>
        /// Pending events in play order. Only the first entry is processed.
        /// </summary>
        private List<AfterEventItem> m_eAfterStateList = new List<AfterEventItem>();
        /// <summary>
        /// Turns of the finished exchange. Index 0 is the first attack, and the steal check reads
        /// indexes 0 and 1.
        /// </summary>
        private List<BaseTurn> m_vtAttackTurn;
        /// <summary>
        /// Experience displays for the current E_EXP event, built on its first Move and cleared
        /// once all of them have ended.
        /// </summary>
        private List<LevelUp> m_vtLevelUp = new List<LevelUp>();
        /// <summary>
        /// Roles assigned by SetTekiMikata. Outside attack choice only m_pMikata is set, to the
        /// left unit, so every event that needs m_pTeki is skipped.
        /// </summary>
        private PersonScript m_pMikata;
        private PersonScript m_pTeki;
        private PersonScript m_pNutral;

        /// <summary>
        /// The order of the Add calls fixes the play order: death line, experience, weapon
        /// level-up, broken item, drops, bonus find, steal. Every condition reads the state the
        /// combat left behind, such as IsDead, TargetHP and Kaisuu.
        /// </summary>
        public AttackAfter(PersonScript pLeft, PersonScript pRight, List<BaseTurn> vtAttackList, E_NormalState eNormalState)
        {
            m_pLeft = pLeft;
            m_pRight = pRight;
            // In attack choice each side is sorted by its IsMikata value. If both sides share a
            // role, the right unit overwrites the left.
            if (eNormalState == E_NormalState.E_ATTACKCHOICE)
            {
                SetTekiMikata(pLeft);
                SetTekiMikata(pRight);
            }
            else
            {
                m_pMikata = m_pLeft;
            }
            m_vtAttackTurn = vtAttackList;

            // Only one death line is queued. The left unit takes it when both died with a message.
            if (m_pLeft.PersonData.IsDead && !String.IsNullOrEmpty(m_pLeft.PersonData.DeadMessage))
            {
                m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_DEADTALK, m_pLeft));
            }
            else if (m_pRight.PersonData.IsDead && !String.IsNullOrEmpty(m_pRight.PersonData.DeadMessage))
            {
                m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_DEADTALK, m_pRight));
            }

            // Experience needs a living ally (TargetHP above zero) and at least one side with
            // IsMikata equal to 1.
            if(m_pMikata!=null && m_pMikata.PersonData.TargetHP >  0)
            {
                if ((m_pLeft.PersonData.IsMikata == 1 || m_pRight.PersonData.IsMikata == 1))
                {

                    m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_EXP, String.Empty));
                }
            }

            // Queued once the accumulated weapon experience has reached the needed threshold. The
            // level itself is raised only after its message ends in Move.
            if (m_pMikata != null
                && m_pMikata.PersonData.EquipItemBukiEx >= m_pMikata.PersonData.NeededBukiLevelUp)
            {
                m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_BUKI_LEVELUP, String.Empty));
            }


            // A Kaisuu of 0 on the equipped item queues the broken-item notice.
            if (m_pMikata != null 
                && m_pMikata.PersonData.EquipItem != null && 
                m_pMikata.PersonData.EquipItem.Kaisuu == 0)
            {
                m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_ITEM_BROKEN, String.Empty));
            }

            // Drops are queued only when the enemy died and holds at least one item marked CanGet.
            if (m_pMikata != null && m_pTeki!=null && m_pTeki.IsDead && 
                m_pTeki.PersonData.ItemList.Any(it=>it.CanGet))
            {
                m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_ITEM_GET, String.Empty));
            }

            // With skill 蒐集 and a dead enemy, the chance checks run in order and stop at the first
            // that passes, so at most one bonus item is queued. If all of them fail, nothing is
            // added.
            if (m_pMikata != null && m_pMikata.HasSkill("蒐集") && m_pTeki!=null && m_pTeki.IsDead)
            {
                Item getItem = null;
                if (CommonFunctions.IsKakuritsu100(2))
                {
                    getItem = new Item("黒曜石");
                }
                else if (CommonFunctions.IsKakuritsu100(1))
                {
                    getItem = new Item("翡翠");

                }
                else if (CommonFunctions.IsKakuritsu100(0.5f))
                {
                    getItem = new Item("黄金");

                }
                else if (CommonFunctions.IsKakuritsu100(0.1f))
                {
                    getItem = new Item("グリモア羽");
                }
                if (getItem != null)
                {
                    m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_ITEM_GET2, getItem));
                }

            }

            // Stealing needs skill 盗む, an enemy, at least two turns, and the ally as the attacker
            // of the first turn.
            if (m_pMikata != null && m_pTeki != null && m_pMikata.HasSkill("盗む") && m_vtAttackTurn.Count > 1 && 
                m_pMikata == m_vtAttackTurn[0].AttackPerson)
            {
                // The ally's first hit must land, the next turn must belong to the other side and
                // be evaded, and the first turn's distance must be 1.
                if (!m_vtAttackTurn[0].IsKaihi && m_pMikata != m_vtAttackTurn[1].AttackPerson && m_vtAttackTurn[1].IsKaihi &&
                    m_vtAttackTurn[0].Kyori == 1)
                {

                    // The enemy's equipped item is excluded. Range with int bounds excludes the
                    // upper bound, so any index from 0 to Count-1 can be picked; an empty list
                    // queues nothing.
                    var itemList = m_pTeki.PersonData.ItemList.Where(i => i != m_pTeki.PersonData.EquipItem).ToList();
                    if (itemList.Count > 0)
                    {
                        var stealItem = itemList[UnityEngine.Random.Range(0, itemList.Count)];
                        m_eAfterStateList.Add(new AfterEventItem(E_ATTACKAFTER.E_ITEM_STEAL, stealItem));
                    }
                }
            }


            // Support experience is granted here at construction, not during Move, so it applies
            // even if the queue is never played.
            if (m_pMikata != null)
            {
                // Partners are other allies with IsMikata 1 who stand on the same square, or one
                // square away when IsChild is not set.
                var peopleList = GameStartScript.GD.AllMikataPeople.Where(p => p!=m_pMikata && p.PersonData.IsMikata == 1 && 
                    (CommonFunctions.GetKyori(p.MasData, m_pMikata.MasData)==0 ||
                    (CommonFunctions.GetKyori(p.MasData, m_pMikata.MasData) == 1 && ! p.PersonData.IsChild))).ToList();
                // Each partner gains 1 support point with the ally. The support level rises only
                // when CanShienUp allows it and no talk exists yet for the next level.
                peopleList.ForEach(p =>{
                    GameStartScript.GD.ShienList.AddShienExp(m_pMikata.ShortName, p.ShortName, 1);
                    if (GameStartScript.GD.ShienList.CanShienUp(m_pMikata.ShortName, p.ShortName)
                        && !GameStartScript.GD.ShienList.ExistTalk(m_pMikata.ShortName, p.ShortName, GameStartScript.GD.ShienList.GetShienLevel(m_pMikata.ShortName, p.ShortName) + 1))
                    {
                        GameStartScript.GD.ShienList.UpShienLevel(m_pMikata.ShortName, p.ShortName);
                    }
                });
            }
        }

        /// <summary>
        /// Values 0 and 3 make p the enemy, 1 the ally and 2 the neutral. Any other value leaves
        /// all three fields unchanged.
        /// </summary>
        protected void SetTekiMikata(PersonScript p)
        {
            switch (p.PersonData.IsMikata)
            {
                case 0:
                case 3: m_pTeki = p; break;
                case 1: m_pMikata = p; break;
                case 2: m_pNutral = p; break;
            }

        }

        /// <summary>
        /// Computes the experience p earns from m_vtAttackTurn against m_pTeki.
        /// </summary>
        protected int TotalExp(PersonScript p)
        {
            int iExp = 0;
            // Combat turns with an enemy use damage or defeat experience. Any other turn type, or
            // a missing enemy, sums DwFudaExp instead.
            if (m_vtAttackTurn[0] is AttackTurn && m_pTeki != null)
            {
                int iDmgExp = m_vtAttackTurn.Sum(at => at.DamageForExp);
                // GekihaExp is first probed with false to find a turn that gives defeat
                // experience. Only the first such turn is then called with true, and its value
                // replaces damage experience entirely.
                bool isGekiha = m_vtAttackTurn.Any(at=>at.GekihaExp(p, m_pTeki, false) > 0);
                if (isGekiha)
                {
                    iExp = m_vtAttackTurn.First(at => { return at.GekihaExp(p, m_pTeki, false)>0; }).GekihaExp(p, m_pTeki, true);
                }
                else
                {

                    // Limit passed to NumUp for damage experience: 10 normally, 20 when p is at
                    // least 10 levels below the enemy, and 1 when p is 5 or more levels above.
                    int iSeigenNum = 10;

                    int level = p.PersonData.Level - m_pTeki.PersonData.Level;
                    if (level <= -10)
                    {
                        iSeigenNum = 20;
                    }
                    else if (level >= 5)
                    {
                        iSeigenNum = 1;
                    }
                    CommonFunctions.NumUp(ref iDmgExp, 0, 0, iSeigenNum);
                    if (p.PersonData.Level - m_pTeki.PersonData.Level >= 0)
                    {
                        // For example, p at level 8, enemy at level 5 and iDmgExp 6 after NumUp
                        // give (10+5-8)*0.6 = 4.2, rounded to 4. Math.Round rounds halves to even,
                        // so 2.5 becomes 2.
                        iExp = (int)System.Math.Round((float)((10 + m_pTeki.PersonData.Level - p.PersonData.Level) * (iDmgExp / 10f)));
                    }
                    else
                    {
                        // When p is the lower level, its level counts twice. For example, p at
                        // level 3, enemy at level 5 and iDmgExp 6 give (10+5-6)*0.6 = 5.4, rounded
                        // to 5.
                        iExp = (int)System.Math.Round((float)((10 + m_pTeki.PersonData.Level - p.PersonData.Level * 2) * (iDmgExp / 10f)));

                    }

                }
            }
            else
            {
                iExp = m_vtAttackTurn.Sum(at => at.DwFudaExp);
            }
            // The doubling checks m_pMikata's skill 努力家, not p's, so partners passed in as p are
            // doubled as well when the ally has it.
            if (m_pMikata.HasSkill("努力家"))
            {
                iExp *= 2;
            }
            // The final value goes through NumUp with bounds 1 and 100 before it is returned.
            CommonFunctions.NumUp(ref iExp, 0, 1, 100);
            return iExp;
        }

        /// <summary>
        /// Advances the head event by one step per call. Each case builds its display on first
        /// entry and moves it; once the display ends, the case applies its effects and removes the
        /// event.
        /// </summary>
        public void Move()
        {
            if (!IsEnd)
            {

                AfterEventItem item = m_eAfterStateList.First();
                switch (item.EState)
                {
                    case E_ATTACKAFTER.E_EXP:
                        {
                            // The displays are built once per E_EXP event; the count stays above
                            // zero until every display ends.
                            if (m_vtLevelUp.Count == 0)
                            {
                                LevelUp mikata = null;
                                LevelUp left = null;
                                LevelUp right = null;
                                // Multiplier for the partner shares, 2 when Nanido is -1. It has
                                // no effect on the single-unit case.
                                float probabirity = 1;
                                if (GameStartScript.GD.setting1.Nanido == -1)
                                {
                                    probabirity = 2f;
                                }

                                if (!m_vtAttackTurn[0].IsAnime)
                                {
                                    NGUI2D.UpdateDrawOff();
                                }

                                // With no partners, or with non-combat turns, the ally gets the
                                // whole TotalExp.
                                if (!(m_vtAttackTurn[0] is AttackTurn) || m_pMikata.PersonData.DoublePeople.Count == 0)
                                {

                                    mikata = new LevelUp(m_pMikata, TotalExp(m_pMikata));
                                    m_vtLevelUp.Add(mikata);
                                }
                                else if (m_pMikata.PersonData.DoublePeople.Count == 1)
                                {

                                    // With one partner the shares are 40% and 30%. For example,
                                    // TotalExp 50 with Nanido -1 gives the ally 50*0.4*2 = 40.
                                    mikata = new LevelUp(m_pMikata, (int)Math.Round(TotalExp(m_pMikata) * 0.4f * probabirity));
                                    left = new LevelUp(m_pMikata.PersonData.DoublePeopleList[0], (int)Math.Round(TotalExp(m_pMikata.PersonData.DoublePeopleList[0]) * 0.3f * probabirity));
                                    m_vtLevelUp.Add(mikata);
                                    m_vtLevelUp.Add(left);
                                }
                                else
                                {

                                    // With two partners the ally gets 30% and each partner gets
                                    // 20%.
                                    mikata = new LevelUp(m_pMikata, (int)Math.Round(TotalExp(m_pMikata) * 0.3f*probabirity));
                                    left = new LevelUp(m_pMikata.PersonData.DoublePeopleList[0], (int)Math.Round(TotalExp(m_pMikata.PersonData.DoublePeopleList[0]) * 0.2f * probabirity));
                                    right = new LevelUp(m_pMikata.PersonData.DoublePeopleList[1], (int)Math.Round(TotalExp(m_pMikata.PersonData.DoublePeopleList[1]) * 0.2f * probabirity));
                                    m_vtLevelUp.Add(mikata);
                                    m_vtLevelUp.Add(left);
                                    m_vtLevelUp.Add(right);
                                }
                            }
                            // While any display is levelling up, only the first such display
                            // advances and the last turn's animation is pushed to its end.
                            // Otherwise all displays advance together.
                            if (m_vtLevelUp.Any(m => m.IsLeveUp))
                            {
                                m_vtAttackTurn.Last().Anime.SkillMoveToEnd();
                                m_vtLevelUp.First(m => m.IsLeveUp).Move();
                            }
                            else
                            {
                                m_vtLevelUp.ForEach(m => m.Move());
                            }


                            // The event ends only when all of its displays have ended.
                            if (m_vtLevelUp.All(m => m.IsEnd))
                            {
                                m_eAfterStateList.Remove(item);
                                m_vtLevelUp.Clear();
                            }

                        }
                        break;
                    case E_ATTACKAFTER.E_ITEM_BROKEN:
                        {
                            // The message is built before the item is cleared, so it still shows
                            // the broken item's name.
                            if (m_tMessageDisp == null)
                            {
                                m_tMessageDisp = new MessageDisp(m_pMikata.PersonData.EquipItemName + "が壊れました",false);
                            }
                            m_tMessageDisp.Move();
                            if (m_tMessageDisp.IsEnd)
                            {
                                m_eAfterStateList.Remove(item);
                                m_tMessageDisp = null;

                                // After the message, the item is unequipped only if the ally can
                                // no longer equip it, and then EquipDefault re-selects the
                                // equipment.
                                if (!m_pMikata.IsEquipable(m_pMikata.PersonData.EquipItem))
                                {
                                    m_pMikata.PersonData.EquipItem = null;
                                }
                                m_pMikata.EquipDefault();
                            }

                        }
                        break;
                    case E_ATTACKAFTER.E_DEADTALK:
                        {
                            if (m_tMessageDisp == null)
                            {
                                PersonScript target = (PersonScript)item.GetOption();
                                System.Text.StringBuilder sr = new System.Text.StringBuilder();
                                if (GameStartScript.GD.setting1.IsCasual == 0 && GameStartScript.GD.setting1.Nanido >= 0)
                                {
                                    sr.AppendLine("*CHT " + target.ShortName + " 脱衣");
                                }
                                else
                                {
                                    sr.AppendLine("*CHT " + target.ShortName);
                                }
                                sr.AppendLine(target.PersonData.DeadMessage);
                                m_tMessageDisp = new MessageDisp(sr.ToString(),false);
                            }

                            m_tMessageDisp.Move();
                            if (m_tMessageDisp.IsEnd)
                            {
                                m_eAfterStateList.Remove(item);
                                m_tMessageDisp = null;

                            }

                        }
                        break;
                    case E_ATTACKAFTER.E_ITEM_GET:
                        {
                            if (m_tMessageDisp == null)
                            {
                                // The message lists every CanGet item, one line each.
                                var itemGetList = m_pTeki.PersonData.ItemList.Where(i=>i.CanGet).ToList();
                                
                                StringBuilder sr = new StringBuilder();
                                itemGetList.ForEach(i => sr.AppendLine(i.DispName + "を手に入れた"));
                                m_tMessageDisp = new MessageDisp(sr.ToString(),false);
                            }
                            m_tMessageDisp.Move();
                            if (m_tMessageDisp.IsEnd)
                            {
                                m_eAfterStateList.Remove(item);
                                m_tMessageDisp = null;
                                // The CanGet list is recomputed at the end and moved over. The
                                // items are removed from the enemy, and the enemy's equip is
                                // cleared if it was among them.
                                var itemGetList = m_pTeki.PersonData.ItemList.Where(i => i.CanGet).ToList();
                                m_pTeki.PersonData.ItemList.RemoveAll(i => i.CanGet);
                                if (itemGetList.Contains(m_pTeki.PersonData.EquipItem))
                                {
                                    m_pTeki.PersonData.EquipItem = null;
                                    m_pTeki.EquipDefault();
                                }
                                m_pMikata.PersonData.ItemList.AddRange(itemGetList);
                                // Above 7 items, an overflow event is inserted at the front so it
                                // runs before any remaining event.
                                if (m_pMikata.PersonData.ItemList.Count > 7)
                                {
                                    m_eAfterStateList.Insert(0, new AfterEventItem(E_ATTACKAFTER.E_ITEM_OVER, String.Empty));
                                }
                             }
                        }
                        break;
                    case E_ATTACKAFTER.E_ITEM_GET2:
                        {
                            if (m_tMessageDisp == null)
                            {
                                // The bonus item is added to the ally when the message is built,
                                // before the message is shown.
                                Item item2 = (Item)item.GetOption();
                                m_pMikata.PersonData.ItemList.Add(item2);
                                m_tMessageDisp = new MessageDisp(item2.DispName + "を手に入れた",false);
                            }
                            m_tMessageDisp.Move();
                            if (m_tMessageDisp.IsEnd)
                            {
                                m_eAfterStateList.Remove(item);
                                m_tMessageDisp = null;
                               var itemGetList = m_pTeki.PersonData.ItemList.Where(i => i.CanGet).ToList();
                               m_pMikata.PersonData.ItemList.AddRange(itemGetList);
                                if (m_pMikata.PersonData.ItemList.Count > 7)
                                {
                                    m_eAfterStateList.Insert(0, new AfterEventItem(E_ATTACKAFTER.E_ITEM_OVER, String.Empty));
                                }
                            }
                        }
                        break;
                    case E_ATTACKAFTER.E_ITEM_STEAL:
                        {
                            if (m_tMessageDisp == null)
                            {
                                Item item2 = (Item)item.GetOption();
                                // If the enemy died and the item is CanGet, the earlier E_ITEM_GET
                                // event already covers it, so the steal is dropped without a
                                // message. The break leaves the switch before Move can be called
                                // on the null window.
                                if (!m_pTeki.IsDead || !item2.CanGet)
                                {
                                    m_pTeki.PersonData.ItemList.Remove(item2);
                                    m_pMikata.PersonData.ItemList.Add(item2);
                                    StringBuilder sr = new StringBuilder();
                                    sr.AppendLine(item2.DispName + "を盗んだ");
                                    m_tMessageDisp = new MessageDisp(sr.ToString(), false);
                                }
                                else
                                {
                                   m_tMessageDisp = null;
                                   m_eAfterStateList.Remove(item);
                                   break;
                                }
                            }
                            m_tMessageDisp.Move();
                            if (m_tMessageDisp.IsEnd)
                            {
                                NGUI2D.UpdateDrawOff();
                                m_eAfterStateList.Remove(item);
                                m_tMessageDisp = null;
                                // Stealing can push the inventory past 7 items, so the same
                                // overflow step is queued at the front.
                                if (m_pMikata.PersonData.ItemList.Count > 7)
                                {
                                    m_eAfterStateList.Insert(0, new AfterEventItem(E_ATTACKAFTER.E_ITEM_OVER, String.Empty));
                                }
                            }
                        }
                        break;
                    case E_ATTACKAFTER.E_ITEM_OVER:
                        {
                            // OverYusoutai works on the ally's inventory. The event stays at the
                            // head of the queue until IsEnd() returns true.
                            if (m_tYusoutai == null)
                            {
                                m_tYusoutai = new OverYusoutai(m_pMikata);
                            }
                            m_tYusoutai.Move();
                            if (m_tYusoutai.IsEnd())
                            {
                                m_tYusoutai = null;
                                m_eAfterStateList.Remove(item);
                            }
                        }
                        break;
                    case E_ATTACKAFTER.E_BUKI_LEVELUP:
                        {

                            // The message reads the kind of the equipped item. BukiLevelUp runs
                            // only after the message ends.
                            if (m_tMessageDisp == null)
                            {
                                string strBuki = m_pMikata.ShortName + "の" +
                                   m_pMikata.PersonData.EquipItem.ItemKindStr + "の武器レベルがアップした。";
                            m_tMessageDisp = new MessageDisp(strBuki, false);
                            }

                            m_tMessageDisp.Move();
                            if (m_tMessageDisp.IsEnd)
                            {
                                m_pMikata.PersonData.BukiLevelUp();
                                m_eAfterStateList.Remove(item);
                                m_tMessageDisp = null;
                            }


                        }
                        break;
                

                }
            }
        }

        /// <summary>
        /// Draws the head event and returns true when the queue is empty or the head is a death
        /// line, the overflow screen or an active level-up. Plain messages, and experience displays
        /// with no level-up in progress, return false.
        /// </summary>
        public bool Draw()
        {
            bool flag = true;
            if (!IsEnd)
            {
                flag = false;
                AfterEventItem item = m_eAfterStateList.First();
                switch (item.EState)
                {
                    case E_ATTACKAFTER.E_EXP:
                        if (m_vtLevelUp.Count > 0)
                        {
                            if (m_vtLevelUp.Any(m => m.IsLeveUp))
                            {
                                // Only the first levelling display is drawn, and it is passed its
                                // own index in m_vtLevelUp.
                                m_vtLevelUp.First(m => m.IsLeveUp).Draw(m_vtLevelUp.IndexOf(m_vtLevelUp.First(m => m.IsLeveUp)));

                                flag = true;
                            }
                            else
                            {
                                // With no level-up in progress, every display is drawn with its
                                // own index.
                                m_vtLevelUp.ForEach(m => m.Draw(m_vtLevelUp.IndexOf(m)));
                            }
                        }

                        break;
                    case E_ATTACKAFTER.E_DEADTALK:
                        flag = true;
                        if (m_tMessageDisp != null)
                        {
                            m_tMessageDisp.Draw();
                        }
                        break;
                    case E_ATTACKAFTER.E_ITEM_BROKEN:
                    case E_ATTACKAFTER.E_ITEM_GET:
                    case E_ATTACKAFTER.E_BUKI_LEVELUP:
                    case E_ATTACKAFTER.E_ITEM_STEAL:
                    case E_ATTACKAFTER.E_ITEM_GET2:
                        if (m_tMessageDisp != null)
                        {
                            m_tMessageDisp.Draw();
                        }
                        break;                    
                    case E_ATTACKAFTER.E_ITEM_OVER:
                        flag = true;
                        if (m_tYusoutai != null)
                        {
                            m_tYusoutai.Draw();
                        }
                        break;
                                       
                }
            }
            return flag;
        }
        public bool IsEnd
        {
            get { return m_eAfterStateList.Count == 0; }
        }
    }
}
