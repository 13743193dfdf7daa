/*
 * Fourteen unit item states numbered 0 to 13 by order; appending new members at the end keeps
 * existing values stable.
 */
namespace AssemblyCSharp
{
    public enum E_UNITITEM_STATUS : int
    {
        E_UITEM_SELECT,
        E_UITEM_COMMAND,
        E_UITEM_ITEM,
        E_UITEM_YUSOUTAI,
        E_UITEM_EXCHANGETARGET,
        E_UITEM_EXCHANGE,
        E_UITEM_MERGE,
        E_UITEM_ITEM_ITEM,
        E_UITEM_ITEM_USE,
        E_UITEM_ITEM_DISPOSE,
        E_UITEM_SHOP,
        E_UITEM_MESSSAGE,
        E_UITEM_CC,
        E_UITEM_CC2,
    }
}
