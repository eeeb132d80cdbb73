// Stand-in for the GameObject LINQ library (Unity.Linq): src imports the namespace and uses nothing from it.
namespace Unity.Linq
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class UnityLinqPlaceholder
	{
	}
}
