// Stand-in for the namespaces of the Simple Waypoint System (SWS) and of an effects package
// (Effect): the game only names them in using-directives, so they only need to exist.
namespace SWS
{
	internal class _SwsNs
	{
	}
}

namespace Effect
{
	internal class _EffectNs
	{
	}
}
