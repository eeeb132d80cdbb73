/// <summary>
/// Which scene a GameSceneKit runs; set on the scene's manager in the Inspector. A level's value is
/// its level index (1..7, in MapScrollView's arrayLevelName order), so it compares directly with
/// MapData.PassedLevelIndex; the other scenes lie outside that range.
/// </summary>
public enum GameSceneType
{
	Home = 0,
	HairDesign = 1,
	Makeup = 2,
	NecklaceDesign = 3,
	ShoeDesign = 4,
	FittingRoom = 5,
	StageDesign = 6,
	Photographic = 7,
	OpenStory = 8,
	Map = 9,
}
