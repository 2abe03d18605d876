// A plain stand-in of the Unity engine (UnityEngine.UI.dll): the scripts name the namespace but use none of its types.
namespace UnityEngine.UI
{
	internal static class Namespace
	{
	}
}
