/*
 * Twelve stage states valued 0 to 11; E_STARTSCRIPT is 0, the unset default.
 */
namespace AssemblyCSharp
{
	public enum E_StageState : int
    {
        E_STARTSCRIPT,
        E_EVENTSCRIPT,
        E_JUNBI,
        E_NORMAL,
        E_STARTSCRIPT2,
        E_CLEARSCRIPT,
        E_GAMEOVER,
        E_SAVELOAD,
        E_GAMECLEAR,
        E_STAFFROLL,
        E_WAIT,
        E_RESET,
    }
}
