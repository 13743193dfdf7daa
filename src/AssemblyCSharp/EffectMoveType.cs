/*
 * Looping modes sit exactly 100 above their one-shot counterparts: 0 to 2 and 100 to 102.
 */
namespace AssemblyCSharp
{
	public enum EffectMoveType : int
    {
        E_ONCESAISEI,
        E_GYAKUSAISEI,
        E_PINGPONG,
        E_ONCESAISEI_LOOP = 100,
        E_GYAKUSAISEI_LOOP,
        E_PINGPONG_LOOP,
    }
}
