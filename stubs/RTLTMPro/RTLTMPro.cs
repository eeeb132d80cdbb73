// Stand-in for the RTL text library (RTLTMPro): src imports the namespace and uses nothing from it.
namespace RTLTMPro
{
	/// <summary>Placeholder so the namespace exists.</summary>
	internal static class RTLTMProPlaceholder
	{
	}
}
