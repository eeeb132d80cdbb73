using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// SceneOpenStory: the phone sliding in with its ringing message (→ OnClickPhoneMsg); Mia with her icon,
/// name, typed speech, talk box and next button (→ OnClickMiaNext); the replies "1", "2", "3" under
/// "CheckBox" (→ OnClickCheckBox with the reply itself); Jessica's answer ("JessicaCheck") and line
/// ("Jessica"); the next and skip buttons (→ OnClickSkip); _storyDone → the manager's GoToNextScene.
/// </summary>
public static class OpenStoryScene
{
	static readonly string[] Replies = { "I'd love to! But I have nothing to wear.", "Sure! But my hair is a mess.", "Yes! What should I wear?" };
	static readonly string[] Voices = { "_phoneRingEffect", "_miaVO1", "_miaVO2", "_jessicaVO1", "_jessicaVO2", "_jessicaVO3", "_jessicaVO4" };

	public static void Register()
	{
		EngineHost.RegisterScene("SceneOpenStory", Create);
	}

	static void Create()
	{
		SceneParts parts = Scaffold.Begin<OpenStoryManager, OpenStoryLogic>(GameSceneType.OpenStory);
		OpenStoryLogic logic = (OpenStoryLogic)parts.Logic;
		Transform root = logic.transform;
		logic._canvasScaler = parts.Canvas.GetComponent<CanvasScaler>();
		foreach (string voice in Voices) Build.Set(logic, voice, Resources.Load<AudioClip>("OpenStory/" + voice.Substring(1)));
		logic._phoneBar = Build.Image("PhoneBar", root, 0f, 470f, Screen.width, 80f).gameObject;
		logic._phone = Build.Image("Phone", root, 800f, 0f, 400f, 700f).rectTransform;
		logic._phoneMsg = (RectTransform)Build.Button("PhoneMsg", logic._phone, 0f, 120f, logic, "OnClickPhoneMsg").transform;

		logic._mia = Build.UI("Mia", root, 0f, 0f, Screen.width, Screen.height);
		logic._miaIcon = Build.Image("Icon", logic._mia, -180f, 150f, 300f, 300f).rectTransform;
		logic._miaName = Build.Image("Name", logic._mia, -180f, -30f, 200f, 50f).rectTransform;
		logic._miaText = Talk("Speech", logic._mia, 0f, -180f);
		logic._miaTalkBox = Talk("TalkBox", logic._mia, 0f, 337f);
		logic._miaBtnNext = (RectTransform)Build.Button("BtnNext", logic._mia, 250f, -350f, logic, "OnClickMiaNext").transform;

		logic._jessicaCheck = Person("JessicaCheck", root, 200f, out logic._jessicaTalkBoxCheck);
		logic._jessica = Person("Jessica", root, -260f, out logic._jessicaTalkBox);
		logic._checkBox = Build.UI("CheckBox", root, 0f, -250f, 600f, 400f).gameObject;
		for (int i = 0; i < Replies.Length; i++)
		{
			Button reply = Build.Button((i + 1).ToString(), logic._checkBox.transform, 0f, 130f - 130f * i, null, null);
			((RectTransform)reply.transform).sizeDelta = new Vector2(600f, 110f);
			reply.onClick.AddPersistentListener(logic, "OnClickCheckBox", reply.gameObject);
			Build.Text("Text", reply.transform).text = Replies[i];
		}
		logic._btnNext = Build.Button("BtnNext", root, 300f, -430f, logic, "OnClickSkip").gameObject;
		logic._btnNext.SetActive(false);
		Build.Button("BtnSkip", root, 320f, 400f, logic, "OnClickSkip");
		Build.Wire(logic, "_storyDone", parts.Manager, "GoToNextScene");
		logic._uiController = Scaffold.End<OpenStoryUI>(parts, false);
	}

	/// <summary> A speech bubble: its own RectTransform grows in, the "Text" child is typed. </summary>
	static TalkBox Talk(string name, Transform parent, float x, float y)
	{
		Image box = Build.Image(name, parent, x, y, 460f, 160f);
		TalkBox talk = box.gameObject.AddComponent<TalkBox>();
		talk._talkBox = box.rectTransform;
		talk._text = Build.Text("Text", box.transform);
		return talk;
	}

	/// <summary> Jessica's row, hidden until she speaks: "Icon" and "TalkBox" (x set by the logic). </summary>
	static RectTransform Person(string name, Transform parent, float y, out TalkBox talk)
	{
		RectTransform person = Build.UI(name, parent, 0f, y, Screen.width, 200f);
		Build.Image("Icon", person, 271f, 0f, 135f, 135f);
		talk = Talk("TalkBox", person, -86f, 0f);
		person.gameObject.SetActive(false);
		return person;
	}
}
