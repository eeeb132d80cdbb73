/// <summary>
/// Shared input state the game's scripts read.
/// </summary>
public static class InputUtil
{
	/// <summary>
	/// True while input should count as being on UI (the loading view sets it while it lives).
	/// </summary>
	public static bool isOnUI = false;
}
