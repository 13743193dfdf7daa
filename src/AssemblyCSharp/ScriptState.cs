/*
 * Twelve script states numbered 0 to 11; E_SCRIPT_NORMAL is 0, the value an unset field holds.
 */
namespace AssemblyCSharp
{
    public enum ScriptState : int
    {
        E_SCRIPT_NORMAL,
        E_SCRIPT_CMD,
        E_SCRIPT_MVG,
        E_SCRIPT_MOVE,
        E_SCRIPT_SLP,
        E_SCRIPT_STOP,
        E_TITLEMESSAGE,
        E_TITLEMESSAGE2,
        E_SCRIPT_SENTAKUSHI,
        E_SCRIPT_ATK,
        E_SCRIPT_HPMOVE,
        E_SCRIPT_SENSEKI,
    }
}
