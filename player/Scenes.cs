/// <summary> Every scene and prefab the host can build, registered with the engine stand-in. </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
	}
}
