using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

/// <summary>
/// SceneFittingRoom: the shop "View" that pans to the booth (the girl wearing the saved hair and outfit,
/// the saleswoman, the booth's cover, the bag, the particles), the outfit sidebar, the tip and the
/// like/dislike buttons.
/// </summary>
public static class FittingRoomScene
{
	public const int ClothCount = 6;

	public static void Register()
	{
		EngineHost.RegisterScene("SceneFittingRoom", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<FittingRoomManager, FittingRoomLogic>(GameSceneType.FittingRoom);
		FittingRoomLogic logic = (FittingRoomLogic)parts.Logic;
		Transform view = Build.Empty("View", null).transform;
		logic._view = view;
		logic._spineGirl = Model("Girl", view, -1.2f, -2.6f, 0.5f);
		logic._spineSales = SpineObject("Sales", view, 2.2f, -1.8f, 0.5f, "huxi", 2f, "animation", 1f);
		logic._spineSales.skeletonData.AddSlot("shopping-bag");
		logic._cover = Build.Sprite("Cover", view, -8.56f, -1.2f).transform;
		logic._cover.localScale = new Vector3(0.1f, 1f, 1f);
		logic._bag = Build.Sprite("Bag", view, 0f, -3.19f).transform;
		logic._bag.GetComponent<SpriteRenderer>().enabled = false;
		logic._changeParticle = Build.Empty("ChangeParticle", view).AddComponent<ParticleSystem>();
		logic._changeParticle.transform.localPosition = new Vector3(-8.56f, -1.5f, 0f);
		logic._likeParticle = Build.Empty("LikeParticle", logic._spineGirl.transform).AddComponent<ParticleSystem>();

		logic._sidebarController = Scaffold.Sidebar(parts.Canvas);
		logic._itemClothContainer = Scaffold.Items(logic._sidebarController, "ClothItems", ClothCount, 1, logic, "OnClickCloth");
		Image tip = Build.Image("Tip", parts.Canvas);
		tip.enabled = false;
		logic._tip = tip.rectTransform;
		logic._arrayBtnChoose = new RectTransform[]
		{
			(RectTransform)Build.Button("BtnLike", parts.Canvas, -150f, -300f, logic, "OnClickLike").transform,
			(RectTransform)Build.Button("BtnDislike", parts.Canvas, 150f, -300f, logic, "OnClickDisLike").transform,
		};

		logic._walkSoundEffect = Resources.Load<AudioClip>("FittingRoom/Walk");
		logic._coverSound = Resources.Load<AudioClip>("FittingRoom/Cover");
		logic._changeSoundEffect = Resources.Load<AudioClip>("FittingRoom/Change");
		logic._likeSound = Resources.Load<AudioClip>("FittingRoom/Like");
		logic._likeVO = Resources.Load<AudioClip>("FittingRoom/LikeVO");
		logic._dislikeVO = Resources.Load<AudioClip>("FittingRoom/DislikeVO");
		logic._uiController = Scaffold.End<FittingRoomUI>(parts);
	}

	/// <summary>
	/// The dressed model, shared with the photo shoot: a SkeletonAnimation whose placeholder data holds
	/// the slots ModelHandler swaps (hair parts, style hair, outfit parts), the bag slot and the model's
	/// animations, with SpineSkinHandler and ModelHandler on it.
	/// </summary>
	public static SkeletonAnimation Model(string name, Transform parent, float x, float y, float scale)
	{
		SkeletonAnimation model = SpineObject(name, parent, x, y, scale, "lv1_huxi", 2f, "lv1_0", 1.5f, "walk", 1f);
		SkeletonData data = model.skeletonData;
		for (int i = 1; i <= 8; i++) data.AddAnimation("lv2_pose" + i, 2f);
		foreach (string hair in new[] { "1_l", "2_l", "1_r", "2_r", "3" }) data.AddSlot("hair_" + hair, "ok/hair/" + hair + "/ok");
		data.AddSlot("ok/gd_hair/ok");
		data.AddSlot("ok/gd_hair_0/1");
		foreach (string part in new[] { "bottoms", "bottoms_l_1", "bottoms_l_2", "bottoms_r_1", "bottoms_r_2", "dress", "earrings", "shoe_l", "shoe_r" })
			data.AddSlot("ok/" + part, "ok/" + part + "/ok");
		foreach (string arm in new[] { "arml_1", "arml_2", "armr_1", "armr_2" }) data.AddSlot("ok/dress_" + arm + "/ok", "ok/dress_" + arm + "/ok");
		data.AddSlot("shopping-bag");
		ModelHandler handler = model.gameObject.AddComponent<ModelHandler>();
		handler._spineSkinHandler = model.gameObject.AddComponent<SpineSkinHandler>();
		return model;
	}

	/// <summary> A world skeleton with its own placeholder data: animations as name, seconds pairs. </summary>
	static SkeletonAnimation SpineObject(string name, Transform parent, float x, float y, float scale, params object[] animations)
	{
		GameObject go = Build.Empty(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.transform.localScale = new Vector3(scale, scale, 1f);
		SkeletonAnimation spine = go.AddComponent<SkeletonAnimation>();
		spine.skeletonData = new SkeletonData();
		for (int i = 0; i + 1 < animations.Length; i += 2) spine.skeletonData.AddAnimation((string)animations[i], (float)animations[i + 1]);
		return spine;
	}
}
