/*
 * Six CPU actions valued 0 to 5; E_CPU_TAIKI is the zero default.
 */
namespace AssemblyCSharp
{
	public enum E_CPUACTION : int
    {
        E_CPU_TAIKI,
        E_CPU_MOVE,
        E_CPU_ATTACK,
        E_CPU_CHIRYOU,
        E_CPU_SELFITEM,
        E_CPU_KEMONO,
    }
}
