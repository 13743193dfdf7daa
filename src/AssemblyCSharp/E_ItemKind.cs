/*
 * Six item kinds valued 0 to 5, with E_OTHER last.
 */
namespace AssemblyCSharp
{
    public enum E_ItemKind : int
    {
        E_KOUSOKU,
        E_HOMING,
        E_OOGATA,
        E_FUDA,
        E_MAHOU,
        E_OTHER,
    }
}
