using UnityEngine;

/// <summary>
/// FileName:BaseTool.cs
/// Time:2026/12/13
/// Base of the level tools; at most one tool is selected at a time.
/// </summary>
public class BaseTool : MonoBehaviour
{
	#region Protected Fields

	// The one selected tool, null when none.
	protected static BaseTool _currentTool = null;

	#endregion

	#region Public Func.

	/// <summary>
	/// Puts the tool back to its idle look; called on the selected tool when another one is picked.
	/// </summary>
	public virtual void ResetAnim ()
	{
	}

	#endregion
}
