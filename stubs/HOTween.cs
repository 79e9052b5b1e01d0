// Stand-in for the HOTween tweening library: the scripts name its namespace and use none of it.
namespace Holoville.HOTween
{
	internal static class HOTweenNamespace { }
}
