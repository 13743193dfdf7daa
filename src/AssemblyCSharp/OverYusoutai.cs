/*
 * Lets the player mark items from a person's item list to send to m_tYusouTaidata, asking for
 * confirmation once enough are marked. Move drives either the confirm dialog or the item list,
 * never both in one call, and Draw makes the same choice. When the dialog ends with IsNo at 0,
 * every marked item moves to storage and the screen ends; any other answer drops the marks and
 * returns to the list.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
    public class OverYusoutai : Yusoutai
    {
        private Confirm m_tConfirm;
        private ItemCommandBox m_tItemCommand;
        /// <summary>
        /// Marked items, kept unique by the Contains check and cleared on a declined dialog.
        /// </summary>
        private List<Item> m_vtItems;

        public OverYusoutai(PersonScript p) : base(p)
        {
            var vtCommandItem = new List<CommandItem>();
            p.PersonData.ItemList.ForEach(it =>
                vtCommandItem.Add(new ItemCommandItem(it, E_NormalState.E_DUMMY)));

            m_tItemCommand = new ItemCommandBox(p, vtCommandItem);
            m_vtItems = new List<Item>();
        }

        public override void Move()
        {
            if (m_tConfirm != null)
            {
                m_tConfirm.Move();

                if (m_tConfirm.IsEnd)
                {
                    if (m_tConfirm.IsNo == 0)
                    {
                        m_vtItems.ForEach(it =>
                        {
                            m_tYusouTaidata.AddItem(it);
                            m_pPerson.PersonData.ItemList.Remove(it);

                            // A sent item that was equipped leaves the slot empty, so EquipDefault
                            // runs after clearing it.
                            if (m_pPerson.PersonData.EquipItem == it)
                            {
                                m_pPerson.PersonData.EquipItem = null;
                                m_pPerson.EquipDefault();
                            }
                        });

                        m_tConfirm = null;
                        m_isEnd = true;
                    }
                    else
                    {
                        m_tConfirm = null;
                        m_vtItems.Clear();
                    }
                }

                // While the dialog is open the item list gets no input.
                return;
            }

            m_tItemCommand.Move();

            if (InputKey.IsButton0Down)
            {
                var item = m_tItemCommand.SelectedItem;

                if (!m_vtItems.Contains(item))
                    m_vtItems.Add(item);

                // The dialog opens only once at most 7 items would remain; with 10 items, two
                // marks leave 8 so marking goes on, and a third mark opens it.
                if (m_pPerson.PersonData.ItemList.Count - m_vtItems.Count <= 7)
                {
                    var sr = new System.Text.StringBuilder();

                    m_vtItems.ForEach(it =>
                        sr.AppendLine(it.DispName));

                    sr.AppendLine("を" + Global.YusoutaiName + "に送ります。");
                    m_tConfirm = new Confirm(sr.ToString());
                    m_tConfirm.SetPanel(3);
                }
            }
        }

        public override void Draw()
        {
            if (m_tConfirm != null)
                m_tConfirm.Draw();
            else
                m_tItemCommand.Draw();
        }

        public override bool IsEnd()
        {
            return m_isEnd;
        }
    }
}
