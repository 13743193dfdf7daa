/*
 * Seven CPU types valued 0 to 6, with E_TYPE_Z last.
 */
namespace AssemblyCSharp
{
	public enum E_CPUTYPE : int
    {
        E_TYPE_A,
        E_TYPE_B,
        E_TYPE_C,
        E_TYPE_D,
        E_TYPE_E,
        E_TYPE_F,
        E_TYPE_Z,
    }
}
