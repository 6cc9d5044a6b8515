/*
 * Checks timers, color conversions, math and string helpers, random picks, child lookup and a
 * behaviour base class, with time advanced one Engine.Frame call at a time. Tests that build game
 * objects call Engine.Reset first. Play advances frames and captures what an action writes to the
 * console. Test parallelization is off because these tests change process-wide state: the console
 * writer, the current culture and Engine.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// shared by the tests: frames and the printed output
static class Play
{
	public static void Frames(int count)
	{
		for (int i = 0; i < count; i ++)
		{
			Engine.Frame();
		}
	}

	// what the action prints
	public static string Output(Action action)
	{
		// Console.Out is process-wide, so it is saved here and restored in finally; if the action
		// throws, later writes still reach the real console.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}
}

public class TimerTests
{
	[Fact]
	public void TimerManagerRunsItsTimersThroughTheFrameLoop()
	{
		Engine.Reset();
		TimerManager manager = new GameObject("Timers").AddComponent<TimerManager>();
		manager.Initialize();
		int updates = 0, ticks = 0, completes = 0;
		// The test expects one countdown to complete every 36 frames.
		manager.AddTimer(new CountdownTickTimer(0.59f, 1), (s, e) => updates ++, (s, e) => ticks ++, (s, e) => completes ++, true);

		// one loop more after the first countdown, then it removes itself
		Play.Frames(36);
		Assert.Equal(1, completes);
		Play.Frames(36);
		Assert.Equal(2, completes);
		Play.Frames(60);
		// 72 updates is 36 + 36 frames; the last 60 frames add none, so the timer must stop after
		// its second completion, having ticked once.
		Assert.Equal((72, 1, 2), (updates, ticks, completes));

		// a paused countdown does not run down
		CountdownTickTimer countdown = new CountdownTickTimer(1f, 0);
		manager.AddTimer(countdown, null, null, (s, e) => completes ++, false);
		countdown.Pause();
		// Completes stays 2 and TimeLeft ends just under 1, so only the one frame after Resume
		// counts down.
		Play.Frames(120);
		countdown.Resume();
		Play.Frames(1);
		Assert.Equal(2, completes);
		Assert.InRange(countdown.TimeLeft, 0.98f, 0.99f);

		// pause and resume of one timer and of all
		int tickerUpdates = 0;
		TickTimer ticker = manager.AddTimer(new TickTimer(), (s, e) => tickerUpdates ++, null, null, false);
		ticker.Pause();
		Play.Frames(5);
		Assert.Equal(0, tickerUpdates);
		// Resuming the manager also restarts the ticker that was paused on its own, which gives 5
		// updates in 5 frames.
		manager.Resume();
		Play.Frames(5);
		Assert.Equal(5, tickerUpdates);
		manager.Pause();
		Play.Frames(5);
		manager.Resume();
		manager.RemoveTimer(ticker);
		Play.Frames(5);
		// Still 5: neither the frames while the manager was paused nor the frames after removal
		// add updates.
		Assert.Equal(5, tickerUpdates);

		// a timer with no handlers is removed, by hand or with its manager
		TickTimer bare = manager.AddTimer(new TickTimer(), null, null, null, false);
		manager.RemoveTimer(bare);
		Play.Frames(1);
		// A removed timer's elapsed time stays 0 through a frame.
		Assert.Equal(0f, bare.TimeElapsed);
		manager.AddTimer(bare, null, null, null, false);
		Engine.Reset();
	}
}

public class ColorTests
{
	[Fact]
	public void ConvertsHsvHexAndKuler()
	{
		Color color = ColorUtil.HSVtoRGBColor(90f, 1f, 1f);
		Assert.Equal((0.5f, 1f, 0f, 1f), (color.r, color.g, color.b, color.a));
		Assert.Equal(ColorUtil.HSVtoRGBColor(0f, 1f, 1f), ColorUtil.HSVtoRGBColor(360f, 1f, 1f));
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1f), ColorUtil.HSVtoRGBColor(200f, 0f, 0.4f));
		// (255 << 16) | (128 << 8) | 0 = 0xFF8000.
		Assert.Equal(0xFF8000, ColorUtil.RGBtoHex(255, 128, 0));

		Assert.Equal(51, ColorUtil.HueToKuler(30));
		Assert.Equal(96, ColorUtil.HueToKuler(50));
		Assert.Equal(360, ColorUtil.kulerToHue(360));
		for (int hue = 0; hue <= 360; hue ++)
		{
			// Converting to Kuler and back must land within one degree for every whole hue from 0
			// to 360.
			Assert.InRange(ColorUtil.kulerToHue(ColorUtil.HueToKuler(hue)) - hue, -1, 1);
		}
	}
}

public class HelperTests
{
	private class Probe : ExtendedMonoBehaviour
	{
		public (GameObject, Transform, Rigidbody) Cached { get { return (_cachedGameObject, _cachedTransform, _cachedRigidBody); } }

		public void Trace(params object[] args) { trace(args); }
	}

	[Fact]
	public void MathAndStrings()
	{
		Assert.Equal(150f, MathUtil.Interpolate(5f, 0f, 10f, 100f, 200f));
		// 15 maps past 200 to 250, so values outside 0..10 are extrapolated, not clamped.
		Assert.Equal(250f, MathUtil.Interpolate(15f, 0f, 10f, 100f, 200f));
		Assert.Equal(5f, MathUtil.Distance(new Vector2(0f, 0f), new Vector2(3f, 4f)));
		// The z values differ by 18, yet the expected 5 comes from x and y alone.
		Assert.Equal(5f, MathUtil.Distance(new Vector3(0f, 0f, 9f), new Vector3(3f, 4f, -9f)));

		// The invariant culture fixes the comma group separator for the next check.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Assert.Equal("1,234,567", StringUtil.FormatNumberWithCommas(1234567.4f));
		Assert.Equal("01:02:05", StringUtil.FormatSecsToTime(3725));
		Assert.Equal("10:05", StringUtil.FormatSecsToTime(605));
		// Under ten minutes the minutes are not zero-padded, and hours appear only past an hour.
		Assert.Equal("1:05", StringUtil.FormatSecsToTime(65));
	}

	[Fact]
	public void RandomPicksReachEveryElement()
	{
		List<string> names = new List<string> { "a", "b", "c" };
		HashSet<object> seen = new HashSet<object>();
		for (int i = 0; i < 200; i ++)
		{
			seen.Add(DataUtil.GetRandomElement(names));
			seen.Add(DataUtil.GetRandomIndex(names));
			seen.Add(DataUtil.GetRandomElementFromEnum<DayOfWeek>());
		}
		// Boxed int 0 and DayOfWeek.Sunday are unequal, so 3 names, 3 indexes and 7 days stay
		// distinct.
		Assert.Equal(3 + 3 + 7, seen.Count);
	}

	[Fact]
	public void GetChildByNameSearchesDepthFirstBelowTheRoot()
	{
		Engine.Reset();
		Transform root = new GameObject("root").transform;
		Transform first = new GameObject("first").transform;
		Transform deep = new GameObject("twin").transform;
		Transform shallow = new GameObject("twin").transform;
		first.parent = root;
		deep.parent = first;
		shallow.parent = root;

		// The deeper "twin" under "first" wins over the shallower one added later.
		Assert.Same(deep, root.GetChildByName("twin"));
		// The root itself is never matched.
		Assert.Null(root.GetChildByName("root"));
		Assert.Null(root.GetChildByName("nothing"));
	}

	[Fact]
	public void ExtendedMonoBehaviourCachesAndTraces()
	{
		Engine.Reset();
		GameObject gameObject = new GameObject("probe");
		Probe probe = gameObject.AddComponent<Probe>();

		// No Rigidbody was added, so the cached one is null.
		Assert.Equal((gameObject, gameObject.transform, (Rigidbody) null), probe.Cached);
		Assert.Equal("1, a" + Environment.NewLine, Play.Output(() => probe.Trace(1, "a")));
	}
}
