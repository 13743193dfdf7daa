/*
 * Five fade states valued 0 to 4, E_NOTHING being the zero default.
 */
namespace AssemblyCSharp
{
	public enum FadeInOut : int
    {
        E_NOTHING,
        E_FADE_IN,
        E_FADE_OUT,
        E_FADE_OUT2,
        E_FADE_IN2,
    }
}
