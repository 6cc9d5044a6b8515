// The start: a short host in place of the Unity player. It builds IntroScene and GameScene in code
// (art is blank placeholders: empty GameObjects with the names the scripts look up), plays frames
// from typed commands and prints the screen as text after each.
using System;
using System.Reflection;
using System.Text;
using GamepadInput;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	private const int NUM_PASSENGERS = 20;
	private static readonly string[] SOUNDS = { "bgm_chuggachugga", "murder_screams", "accuse_success", "accuse_wrong", "speech_male_0", "speech_male_1", "speech_female_0", "speech_female_1" };

	// an optional argument seeds Random
	public static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			UnityEngine.Random.InitState(int.Parse(args[0]));
		}
		RegisterScenes();
		Engine.LoadScene("IntroScene");
		Console.WriteLine(Screen());

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Run(line))
			{
				Console.WriteLine(Screen());
			}
			else
			{
				Console.WriteLine("cannot read: " + line);
			}
		}
	}

	// registers both scenes, the prefabs and placeholder clips
	public static void RegisterScenes()
	{
		Engine.RegisterScene("IntroScene", () => new GameObject("IntroDirector").AddComponent<IntroDirector>());
		Engine.RegisterScene("GameScene", BuildGameScene);

		// the speech bubble sits above a figure's head, with an inactive icon for each trait
		GameObject bubble = new GameObject("SpeechBubble");
		bubble.transform.position = new Vector3(0f, 2.5f, 0f);
		foreach (FieldInfo trait in typeof(PassengerTraits).GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			AddChild(bubble, (string) trait.GetValue(null)).SetActive(false);
		}
		Engine.RegisterAsset("Entities/SpeechBubble", bubble);
		foreach (string prefab in new[] { "Cloud", "Hills", "Tree1", "Tree2" })
		{
			Engine.RegisterAsset("Entities/" + prefab, new GameObject(prefab));
		}
		foreach (string sound in SOUNDS)
		{
			// Every clip here lasts 2 s whatever its name, whereas a Unity clip lasts as long as
			// its audio.
			Engine.RegisterAsset("Sounds/" + sound, new AudioClip(sound, 2f));
		}
	}

	private static void BuildGameScene()
	{
		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.AddComponent<Camera>();
		mainCamera.transform.position = new Vector3(0f, 3f, -10f);
		AddChild(mainCamera, "speech-alert-L").SetActive(false);
		AddChild(mainCamera, "speech-alert-R").SetActive(false);

		new GameObject("Text").AddComponent<Text>();

		GameObject director = new GameObject("GameDirector");
		director.AddComponent<GameDirector>();
		director.AddComponent<CameraDirector>();
		AddFigure(director, "PlayerCharacter").AddComponent<PlayerCharacter>();
		GameObject passengers = AddChild(director, "Passengers");
		for (int i = 0; i < NUM_PASSENGERS; i ++)
		{
			AddFigure(passengers, "Passenger" + i).AddComponent<Passenger>();
		}

		new GameObject("Train").AddComponent<TrainDirector>();
		new GameObject("Background").AddComponent<BackgroundDirector>();
	}

	private static GameObject AddChild(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// a figure at y 0 and z 0 with an animated "Model"
	private static GameObject AddFigure(GameObject parent, string name)
	{
		GameObject figure = AddChild(parent, name);
		AddChild(figure, "Model").AddComponent<Animator>();
		return figure;
	}

	// runs one command; false when the line cannot be read
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		if (words.Length == 1 && (words[0] == "start" || words[0] == "a"))
		{
			GamePad.Release(words[0] == "a" ? GamePad.Button.A : GamePad.Button.Start);
		}
		else if (words.Length == 2 && int.TryParse(words[1], out frames) && frames >= 0 && (words[0] == "left" || words[0] == "right" || words[0] == "wait"))
		{
			GamePad.LeftStick = new Vector2(words[0] == "left" ? -1f : words[0] == "right" ? 1f : 0f, 0f);
		}
		else
		{
			return false;
		}

		for (int i = 0; i < frames; i ++)
		{
			// Frames run back to back with no wait, unlike the Unity player, which paces them in
			// real time; game time still advances 1/60 s per frame.
			Engine.Frame();
		}
		// The stick returns to rest after each command, so a direction holds only for the frames
		// that command names.
		GamePad.LeftStick = new Vector2(0f, 0f);
		return true;
	}

	// the scene as text
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder(string.Format("{0}  time {1:0.00}", Engine.SceneName, Time.time));
		GameObject director = GameObject.Find("GameDirector");
		if (director != null)
		{
			Transform mainCamera = Camera.main.transform;
			string arrow = mainCamera.GetChildByName("speech-alert-L").gameObject.activeSelf ? "left" : mainCamera.GetChildByName("speech-alert-R").gameObject.activeSelf ? "right" : "none";
			screen.AppendFormat("  camera x {0:0.00}  murder arrow {1}  text \"{2}\"", mainCamera.position.x, arrow, GameObject.Find("Text").GetComponent<Text>().text);

			PlayerCharacter player = director.GetComponentInChildren<PlayerCharacter>();
			AppendFigure(screen, player.transform, player.CurrentCarIndex);
			foreach (Transform passenger in director.transform.GetChildByName("Passengers"))
			{
				AppendFigure(screen, passenger, passenger.GetComponent<Passenger>().CurrentCarIndex);
			}
		}
		return screen.ToString();
	}

	private static void AppendFigure(StringBuilder screen, Transform figure, int carIndex)
	{
		screen.AppendFormat("\n  {0,-15} x {1,6:0.00}  car {2}  {3,-11}", figure.name, figure.position.x, carIndex, figure.GetChildByName("Model").GetComponent<Animator>().state ?? "-");
		Transform bubble = figure.GetChildByName("SpeechBubble(Clone)");
		if (bubble != null && bubble.gameObject.activeSelf)
		{
			foreach (Transform icon in bubble)
			{
				if (icon.gameObject.activeSelf)
				{
					screen.Append(" says " + icon.name);
				}
			}
		}
	}
}
