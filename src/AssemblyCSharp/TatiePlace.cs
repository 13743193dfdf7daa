/*
 * Placement slots SUPERLEFT through CENTER, plus NULL as the final value 4.
 */
namespace AssemblyCSharp
{
	public enum TatiePlace : int
    {
        SUPERLEFT,
        LEFT,
        RIGHT,
        CENTER,
        NULL,//位置指定なし
    }
}
