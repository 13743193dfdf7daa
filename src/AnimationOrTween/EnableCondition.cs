/*
 * Only two members, DoNothing at 0 and EnableThenPlay at 1.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
