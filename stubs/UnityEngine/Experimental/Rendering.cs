// Stand-in for the Unity engine (UnityEngine.Experimental.Rendering): the namespace only, which src imports and does not use.
namespace UnityEngine.Experimental.Rendering
{
    /// <summary>Keeps the namespace in existence; nothing outside this assembly can see it.</summary>
    internal static class RenderingNamespace
    {
    }
}
