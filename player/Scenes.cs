/// <summary> Every scene and prefab the host can build, registered with the engine stand-in. </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		LaunchScene.Register();
		HomeScene.Register();
		OpenStoryScene.Register();
		MapScene.Register();
		Prefabs.Register();
		HairDesignScene.Register();
		MakeupScene.Register();
		NecklaceDesignScene.Register();
		ShoeDesignScene.Register();
		FittingRoomScene.Register();
		StageDesignScene.Register();
		PhotographicScene.Register();
	}
}
