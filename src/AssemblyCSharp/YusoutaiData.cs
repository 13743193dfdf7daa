/*
 * Keeps stored items in six lists, one per item kind, so the storage screen can show one kind at a
 * time or all kinds together. AddItem and RemoveItem route an item to its list by ItemKind, and
 * GetItems builds a new list from one list or all six according to a one-character key.
 */
using System.Collections.Generic;

namespace AssemblyCSharp
{
    /// <summary>
    /// Marked serializable, with its lists exposed as public fields.
    /// </summary>
    [System.Serializable]
	public class YusoutaiData
    {
        public List<Item> m_vtTuibiList;
        public List<Item> m_vtKousokuList;
        public List<Item> m_vtOogataList;
        public List<Item> m_vtFudaList;
        public List<Item> m_vtMahouList;
        public List<Item> m_vtOtherList;

        /// <summary>
        /// All six lists start empty, so AddItem and GetItems never meet a null list on a fresh
        /// instance.
        /// </summary>
        public YusoutaiData()
        {
            this.m_vtTuibiList = new List<Item>();
            this.m_vtFudaList = new List<Item>();
            this.m_vtOogataList = new List<Item>();
            this.m_vtKousokuList = new List<Item>();
            this.m_vtMahouList = new List<Item>();
            this.m_vtOtherList = new List<Item>();
        }

        /// <summary>
        /// 追加
        /// </summary>
        public void AddItem(Item item)
        {
            // An ItemKind outside the six cases is not stored, and the call does nothing.
            switch (item.ItemKind)
            {
                case E_ItemKind.E_KOUSOKU:
                    this.m_vtKousokuList.Add(item);
                    break;
                case E_ItemKind.E_HOMING:
                    this.m_vtTuibiList.Add(item);
                    break;
                case E_ItemKind.E_OOGATA:
                    this.m_vtOogataList.Add(item);
                    break;
                case E_ItemKind.E_FUDA:
                    this.m_vtFudaList.Add(item);
                    break;
                case E_ItemKind.E_MAHOU:
                    this.m_vtMahouList.Add(item);
                    break;
                case E_ItemKind.E_OTHER:
                    this.m_vtOtherList.Add(item);
                    break;
            }
        }

        /// <summary>
        /// 削除
        /// </summary>
        public void RemoveItem(Item item)
        {
            // Looks only in the list matching the item's current ItemKind, so an item whose kind
            // changed after it was added stays where it was put.
            switch (item.ItemKind)
            {
                case E_ItemKind.E_KOUSOKU:
                    this.m_vtKousokuList.Remove(item);
                    break;
                case E_ItemKind.E_HOMING:
                    this.m_vtTuibiList.Remove(item);
                    break;
                case E_ItemKind.E_OOGATA:
                    this.m_vtOogataList.Remove(item);
                    break;
                case E_ItemKind.E_FUDA:
                    this.m_vtFudaList.Remove(item);
                    break;
                case E_ItemKind.E_MAHOU:
                    this.m_vtMahouList.Remove(item);
                    break;
                case E_ItemKind.E_OTHER:
                    this.m_vtOtherList.Remove(item);
                    break;
            }
        }

        /// <summary>
        /// Returns a new list each time, so callers may remove items through RemoveItem while
        /// looping over the result. The keys are the storage tab captions. The all-kinds key joins
        /// the lists in a fixed kind order rather than the order items were added, and any other
        /// key gives an empty list.
        /// </summary>
        public virtual List<Item> GetItems(string sItemKind)
        {
            var vt = new List<Item>();
            switch (sItemKind)
            {
                case "全":
                    vt.AddRange(this.m_vtTuibiList);
                    vt.AddRange(this.m_vtKousokuList);
                    vt.AddRange(this.m_vtOogataList);
                    vt.AddRange(this.m_vtFudaList);
                    vt.AddRange(this.m_vtMahouList);
                    vt.AddRange(this.m_vtOtherList);
                    break;
                case "速":
                    vt.AddRange(this.m_vtKousokuList);
                    break;
                case "追":
                    vt.AddRange(this.m_vtTuibiList);
                    break;
                case "大":
                    vt.AddRange(this.m_vtOogataList);
                    break;
                case "札":
                    vt.AddRange(this.m_vtFudaList);
                    break;
                case "魔":
                    vt.AddRange(this.m_vtMahouList);
                    break;
                case "他":
                    vt.AddRange(this.m_vtOtherList);
                    break;
            }
            return vt;
        }
    }
}
