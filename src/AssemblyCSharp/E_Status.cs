/*
 * Nine top-level states valued 0 to 8, starting with E_TITLE.
 */
namespace AssemblyCSharp
{
	public enum E_Status : int
    {
        E_TITLE,
        E_LOAD,
        E_OPTION,
        E_STAGE,
        E_LOGO,
        E_NANIDO,
        E_SAIKAI,
        E_STAGELOAD,
        E_SAVE,

    }
}
