// Stand-in for Spine's Unity modules (spine-unity Modules): src imports the namespace and uses nothing from it.
namespace Spine.Unity.Modules
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class ModulesPlaceholder
	{
	}
}
