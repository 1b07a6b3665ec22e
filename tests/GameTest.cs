using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time, each on a fresh engine and a fresh save folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Launch();
	}

	/// <summary>Starts the game on the save folder, as a new launch of the app does.</summary>
	protected void Launch()
	{
		Host.Start(saves);
		UnityEngine.Random.InitState(7);
	}

	/// <summary>Runs the start's commands one after another and returns what they print.</summary>
	protected static string Run(params string[] commands)
	{
		return string.Join("\n", commands.Select(Host.Run));
	}

	protected static bool Logged(string text)
	{
		return Debug.Lines.Any(line => line.Contains(text));
	}

	protected static T Find<T>(string tag) where T : Component
	{
		GameObject go = GameObject.FindGameObjectWithTag(tag);
		return go == null ? null : go.GetComponent<T>();
	}

	/// <summary>Keeps the pointer held where the bars near the balls' height hit the left and right ball as wanted,
	/// else where they miss both, for at most the given frames or until done.</summary>
	protected static void Drive(Func<bool, bool, bool> wanted, Func<bool> done, int frames = 3000)
	{
		float distance = 270;
		Engine.PointerDown(540 + distance, 500);
		for (int f = 0; f < frames && !done(); f++) {
			Bounds[] near = GameObject.FindGameObjectsWithTag("Line").Select(g => g.GetComponent<Renderer>().bounds)
				.Where(b => b.min.y < 250 && b.max.y > -70).ToArray();
			Func<float, float, bool> hit = (x, margin) => near.Any(b => b.max.x > x - margin && b.min.x < x + margin);
			float[] spots = Enumerable.Range(5, 45).Select(i => i * 10f).ToArray();
			float[] fit = spots.Where(c => wanted(hit(-c, 40), hit(c, 40))).ToArray();
			if (fit.Length == 0) fit = spots.Where(c => !hit(-c, 60) && !hit(c, 60)).ToArray();
			if (fit.Length > 0) distance = fit.OrderBy(c => Math.Abs(c - distance)).First();
			Engine.PointerMove(540 + distance, 500);
			Engine.Step();
		}
		Engine.PointerUp(540 + distance, 500);
		Engine.Step();
	}

	/// <summary>Keeps the balls clear of the bars until the score reaches the target or the run is over.</summary>
	protected static void Steer(int frames, int targetScore = int.MaxValue)
	{
		Drive((left, right) => false, () => Over() || Score() >= targetScore, frames);
	}

	protected static bool Over()
	{
		LineMovementScript release = Find<LineMovementScript>("ReleaseManager");
		return release == null || release.isGameOver;
	}

	protected static int Score()
	{
		UnityEngine.UI.Text label = Find<UnityEngine.UI.Text>("ScoreLabel");
		return label == null ? 0 : int.Parse(label.text);
	}

	public void Dispose()
	{
		try {
			Directory.Delete(saves, true);
		} catch (IOException) {
		}
	}
}
