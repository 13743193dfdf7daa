/*
 * Seven JUNBI states valued 0 to 6, with E_JUNBI_NORMAL the zero default.
 */
namespace AssemblyCSharp
{
	public enum JunbiState : int
    {
        E_JUNBI_NORMAL,
        E_JUNBI_MAP,
        E_JUNBI_SAVE,
        E_JUNBI_UNITCHOICE,
        E_JUNBI_UNITITEM,
        E_JUNBI_SHOP,
        E_SHIEN_KAIWA,
    }
}
