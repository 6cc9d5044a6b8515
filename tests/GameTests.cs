/*
 * Plays the host's own scenes under xUnit, one frame at a time, and checks the game through the
 * scene graph: names of objects, animator states, positions and the lines the sound stub prints.
 * Every test begins with Open, which clears the static Engine and rebuilds the scene, so no test
 * sees objects from another. The helpers find figures by the names Host gives them, and Field
 * reads the director's private lists by name. Movement is checked as steps per frame and waits as
 * frame counts at 60 frames a second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GamepadInput;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// each test plays the host's own scenes through the frame loop
public class GameTests
{
	/// <summary>
	/// Lets Field read private instance fields of the GameDirector.
	/// </summary>
	private const BindingFlags PRIVATE = BindingFlags.NonPublic | BindingFlags.Instance;
	private const float CAR_2_CENTRE = 34.5f;

	/// <summary>
	/// Reset also destroys objects kept by DontDestroyOnLoad, such as the GameManager; a destroyed
	/// object compares equal to null, so the next GetInstance builds a fresh one with fresh sound
	/// channels.
	/// </summary>
	private static void Open(string scene, int seed)
	{
		Engine.Reset();
		Host.RegisterScenes();
		// Seeded before the load, so the round is set up the same way each run.
		UnityEngine.Random.InitState(seed);
		GamePad.LeftStick = new Vector2(0f, 0f);
		Engine.LoadScene(scene);
		// One frame is played so that Engine has run each behaviour's Start before the test looks.
		Play.Frames(1);
	}

	private static Passenger[] Passengers()
	{
		// The Passengers object must be active for Find, but its enumerator also yields inactive
		// children, in child order.
		return GameObject.Find("Passengers").transform.Cast<Transform>().Select(figure => figure.GetComponent<Passenger>()).ToArray();
	}

	private static PlayerCharacter Player()
	{
		return GameObject.Find("PlayerCharacter").GetComponent<PlayerCharacter>();
	}

	private static string Animation(Component figure)
	{
		// The state last passed to Animator.Play, or null if none was.
		return figure.transform.GetChildByName("Model").GetComponent<Animator>().state;
	}

	private static GameObject Arrow(string side)
	{
		return Camera.main.transform.GetChildByName("speech-alert-" + side).gameObject;
	}

	private static string Said(Passenger passenger)
	{
		Transform bubble = passenger.transform.GetChildByName("SpeechBubble(Clone)");
		// Null while the bubble is hidden; Single throws unless exactly one trait icon is showing.
		return bubble.gameObject.activeSelf ? bubble.Cast<Transform>().Single(icon => icon.gameObject.activeSelf).name : null;
	}

	private static T Field<T>(string name)
	{
		// GetField gives null for a name that does not exist, so a renamed field fails here with
		// an exception.
		return (T) typeof(GameDirector).GetField(name, PRIVATE).GetValue(GameObject.Find("GameDirector").GetComponent<GameDirector>());
	}

	private static void Place(float x, params Passenger[] figures)
	{
		foreach (Passenger figure in figures)
		{
			figure.transform.position = new Vector3(x, 0f, 0f);
		}
	}

	private static void Press(GamePad.Button button)
	{
		// Release marks the button for FrameCount + 1, and Frame raises FrameCount first, so
		// GetButtonUp is true only in the one frame played here.
		GamePad.Release(button);
		Play.Frames(1);
	}

	[Fact]
	public void ReleasingStartOnTheTitleStartsARound()
	{
		Open("IntroScene", 1);
		// Five idle frames show that the title does not move on by itself.
		Play.Frames(5);
		Assert.Equal("IntroScene", Engine.SceneName);

		Press(GamePad.Button.Start);
		// The pending scene is loaded at the end of Frame, so the switch is seen after this one
		// frame.
		Assert.Equal("GameScene", Engine.SceneName);
		// Find searches only scene roots, and the intro's objects were destroyed by the load.
		Assert.Null(GameObject.Find("IntroDirector"));
	}

	[Fact]
	public void RoundStartMarksOneMurdererAndPlacesEveryone()
	{
		string output = Play.Output(() => Open("GameScene", 2));

		Assert.Single(Passengers(), passenger => passenger.IsMurderer);
		Assert.Equal(50, Field<List<StandingSpot>>("_allStandingSpots").Count);
		Assert.All(Passengers(), passenger => Assert.InRange(passenger.transform.position.x, -6f, 62f));
		Assert.All(Passengers(), passenger => Assert.Null(Said(passenger)));
		// The AudioSource stub prints this line when a clip starts playing.
		Assert.Contains("sound: bgm_chuggachugga (loop)", output);
	}

	[Fact]
	public void LeftStickWalksTheDetectiveAndTheCameraFollowsTheCar()
	{
		Open("GameScene", 3);
		PlayerCharacter player = Player();
		GamePad.LeftStick = new Vector2(1f, 0f);

		// one step inside car 0 changes no car
		Assert.Equal(string.Empty, Play.Output(() => Play.Frames(1)));
		// One frame at full stick moves the detective 0.13.
		Assert.Equal(0.13f, player.transform.position.x, 4);
		Assert.Equal("Walk1", Animation(player));

		// into car 1: one voice, and the camera pans to 17 over a second
		string output = Play.Output(() => Play.Frames(73));
		Assert.Equal(1, player.CurrentCarIndex);
		Assert.Matches("^sound: speech_(male|female)_[01]\\s*$", output);
		GamePad.LeftStick = new Vector2(0f, 0f);
		Play.Frames(30);
		Assert.InRange(Camera.main.transform.position.x, 5f, 12f);
		Play.Frames(32);
		Assert.Equal(17f, Camera.main.transform.position.x, 3);

		// back into car 0 and held at the train's left end, turned left
		GamePad.LeftStick = new Vector2(-1f, 0f);
		// 200 frames at 0.13 cover 26 units, far more than the way back from about x 9.6 after the
		// first 74 frames, so the detective is held at the left end of -6.5.
		Play.Frames(200);
		Assert.Equal((-6.5f, 0, 0f), (player.transform.position.x, player.CurrentCarIndex, Camera.main.transform.position.x));
		// Only the y component of the model's rotation is compared.
		Assert.Equal(Common.LEFT_ROTATION.y, player.transform.GetChildByName("Model").rotation.y, 3);
	}

	[Fact]
	public void PassengersStandThenWalkToFreeSpots()
	{
		Open("GameScene", 4);
		List<float> spots = Field<List<StandingSpot>>("_allStandingSpots").Select(spot => spot.Position.x).ToList();
		// the murderer is never killed, so it can be followed
		Passenger walker = Passengers().Single(passenger => passenger.IsMurderer);
		int frames = 0;
		// Capped at 300 frames so that a figure that never walks fails the range check instead of
		// looping forever.
		while (Animation(walker) != "Walk2" && frames < 300)
		{
			Play.Frames(1);
			frames ++;
		}
		// 59 to 241 frames is about 1 s to 4 s.
		Assert.InRange(frames, 59, 241);

		float x = walker.transform.position.x;
		Play.Frames(1);
		// One frame moves 0.12 toward the target; Math.Sign gives the direction, and a target at
		// the current x would expect no move.
		Assert.Equal(0.12f * Math.Sign(walker.TargetPos.x - x), walker.transform.position.x - x, 4);

		for (frames = 0; Animation(walker) != "Idle" && frames < 1000; frames ++)
		{
			Play.Frames(1);
			// A target x of 0 is taken as no target; every other target must be a standing spot,
			// and no two passengers may share one.
			List<float> taken = Passengers().Select(passenger => passenger.TargetPos.x).Where(target => target != 0f).ToList();
			Assert.All(taken, target => Assert.Contains(target, spots));
			Assert.Equal(taken.Count, taken.Distinct().Count());
		}
		// The walker stops within one step of its target.
		Assert.InRange(walker.transform.position.x - walker.TargetPos.x, -0.12f, 0.12f);

		// then it stands at least 7 s
		x = walker.transform.position.x;
		// 7 * 60 - 2 = 418 frames in which x must stay exactly the same.
		Play.Frames(7 * 60 - 2);
		Assert.Equal(x, walker.transform.position.x);
	}

	[Fact]
	public void MurdererKillsInAnotherCarAndAWitnessHints()
	{
		Open("GameScene", 5);
		Passenger[] passengers = Passengers();
		Passenger murderer = passengers.Single(passenger => passenger.IsMurderer);
		Passenger victim = passengers.First(passenger => !passenger.IsMurderer);
		Passenger witness = passengers.Last(passenger => !passenger.IsMurderer);

		// murderer, victim and a witness at car 2's centre, the detective in car 0
		string output = Play.Output(() =>
		{
			// The figures are placed again before every frame because they walk away; at most 1000
			// frames are tried.
			for (int i = 0; victim.IsAlive && i < 1000; i ++)
			{
				Place(CAR_2_CENTRE, murderer, victim, witness);
				Play.Frames(1);
			}
		});
		Assert.Equal("Death", Animation(victim));
		Assert.Contains("sound: murder_screams", output);
		// Car 2 lies to the right of the detective in car 0, so only the right arrow shows.
		Assert.True(Arrow("R").activeSelf);
		Assert.False(Arrow("L").activeSelf);

		// Relies on _allTraits being in the same order as the Passengers children.
		PassengerTraits.Traits traits = Field<List<PassengerTraits.Traits>>("_allTraits")[Array.IndexOf(passengers, murderer)];
		Passenger talker = passengers.Single(passenger => Said(passenger) != null);
		Assert.True(talker.IsAlive && talker.CurrentCarIndex == 2 && talker != murderer);
		Assert.Contains(Said(talker), new[] { traits.hat, traits.hair, traits.shirt, traits.pants, traits.gender });

		// the bubble keeps its height above a witness standing higher up
		talker.transform.position += new Vector3(0f, 1f, 0f);
		Play.Frames(2);
		// 2.5 is the height the SpeechBubble prefab was given in RegisterScenes.
		Assert.Equal(2.5f, talker.transform.GetChildByName("SpeechBubble(Clone)").position.y - talker.transform.position.y, 3);

		// the hint shows 16 s; the next murder waits 25 - 3 = 22 s
		int frames = 0;
		// The victim already counts as one dead, so the loop ends at the second death; the check
		// at frame 16 * 60 + 1 = 961 finds the hint hidden.
		for (; passengers.Count(passenger => !passenger.IsAlive) == 1 && frames < 2000; frames ++)
		{
			Place(CAR_2_CENTRE, murderer, witness);
			Play.Frames(1);
			if (frames == 16 * 60 + 1)
			{
				Assert.Null(Said(talker));
			}
		}
		// 22 * 60 = 1320 frames, with one frame of slack each way.
		Assert.InRange(frames, 22 * 60 - 1, 22 * 60 + 1);

		// the arrow stays until the detective reaches car 2
		GamePad.LeftStick = new Vector2(1f, 0f);
		// 80 frames at 0.13 take the detective from x 0 to 10.4 with the arrow still shown; after
		// 140 more it is at 28.6 and the arrow is gone.
		Play.Frames(80);
		Assert.True(Arrow("R").activeSelf);
		Play.Frames(140);
		Assert.False(Arrow("R").activeSelf);
	}

	[Fact]
	public void AccusingTheNearestPassengerWithinThreeUnits()
	{
		Open("GameScene", 6);
		PlayerCharacter player = Player();
		Passenger[] passengers = Passengers();
		Passenger murderer = passengers.Single(passenger => passenger.IsMurderer);
		Passenger innocent = passengers.First(passenger => !passenger.IsMurderer);
		Text text = GameObject.Find("Text").GetComponent<Text>();

		// nobody near: cancelled, and the detective moves again
		Place(60f, passengers);
		Place(3.1f, innocent);
		Press(GamePad.Button.A);
		Assert.False(player.IsAccusing);
		Assert.True(innocent.IsAlive);
		Assert.Equal(string.Empty, text.text);

		// an innocent dies; the detective stays put
		Place(2.9f, innocent);
		string output = Play.Output(() => Press(GamePad.Button.A));
		Assert.Equal(("Death", "You accused the wrong suspect!"), (Animation(innocent), text.text));
		Assert.Contains("sound: accuse_wrong", output);
		GamePad.LeftStick = new Vector2(1f, 0f);
		Play.Frames(5);
		// Still at x 0 after five frames of stick right, since after an accusation the detective
		// stays put.
		Assert.Equal(0f, player.transform.position.x);

		// 4 s later every sound stops and the title returns
		Play.Frames(4 * 60 - 8);
		Assert.Equal("GameScene", Engine.SceneName);
		output = Play.Output(() => Play.Frames(4));
		Assert.Equal("IntroScene", Engine.SceneName);
		// The stub prints a stop line only for a clip still playing, and the music loops.
		Assert.Contains("sound stopped: bgm_chuggachugga", output);

		// the murderer runs off to the end away from the detective
		Open("GameScene", 6);
		passengers = Passengers();
		murderer = passengers.Single(passenger => passenger.IsMurderer);
		Place(60f, passengers);
		Place(-1f, murderer);
		output = Play.Output(() => Press(GamePad.Button.A));
		Assert.Equal(("Run", "You caught the murderer!"), (Animation(murderer), GameObject.Find("Text").GetComponent<Text>().text));
		Assert.Contains("sound: accuse_success", output);
		Play.Frames(40);
		Assert.Equal(-6.5f, murderer.transform.position.x);
	}

	[Fact]
	public void SceneryScrollsLeftAndComesRound()
	{
		Open("GameScene", 7);
		Transform[] scenery = GameObject.Find("Background").transform.Cast<Transform>().ToArray();
		Assert.All(scenery, item => Assert.Contains(item.name, new[] { "Cloud(Clone)", "Hills(Clone)", "Tree1(Clone)", "Tree2(Clone)" }));
		// Keyed by the first letter of the name (C for Cloud, H for Hills, T for both trees):
		// count, step per frame, and the x range each item must stay in.
		Dictionary<string, (int count, float speed, float left, float right)> layers = new Dictionary<string, (int, float, float, float)>
		{
			{ "C", (9, 0.3f, -20f, 100f) }, { "H", (6, 0.6f, -48f, 120f) }, { "T", (8, 0.9f, -20f, 150f) }
		};

		float[] x = scenery.Select(item => item.position.x).ToArray();
		Play.Frames(1);
		for (int i = 0; i < scenery.Length; i ++)
		{
			// Each item moves left by its layer's step in one frame.
			Assert.Equal(-layers[scenery[i].name.Substring(0, 1)].speed, scenery[i].position.x - x[i], 4);
		}

		// In 400 frames clouds alone move 120 units, the whole width of their -20 to 100 range,
		// and hills and trees move 240 and 360, so staying in range shows that items are brought
		// round.
		Play.Frames(400);
		foreach (var layer in layers)
		{
			Transform[] items = scenery.Where(item => item.name.StartsWith(layer.Key)).ToArray();
			Assert.Equal(layer.Value.count, items.Length);
			Assert.All(items, item => Assert.InRange(item.position.x, layer.Value.left, layer.Value.right));
		}
	}

	[Fact]
	public void TrainBobsByThreeHundredthsAboutItsStart()
	{
		Open("GameScene", 8);
		Transform train = GameObject.Find("Train").transform;
		List<float> heights = new List<float>();
		// 60 frames give one second of heights.
		for (int i = 0; i < 60; i ++)
		{
			Play.Frames(1);
			heights.Add(train.position.y);
		}
		Assert.InRange(heights.Max(), 0.029f, 0.03f);
		Assert.InRange(heights.Min(), -0.03f, -0.029f);
	}
}
