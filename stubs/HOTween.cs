// Stand-in for the tween plug-in that the game's scripts name with a using directive and never call.
// An assembly holds a namespace only through a type, so the namespace holds one internal placeholder.
namespace Holoville.HOTween
{
	internal class Placeholder
	{
	}
}
