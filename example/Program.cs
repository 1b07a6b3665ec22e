// The start: does the engine's part for the game. It registers the scenes, loads the loading scene, runs
// frames at 60 a second and reads commands from standard input, one a line (`help` lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using QUADETRA.QUADETRANative;
using QUADETRA.QUADETRAExtendedPlayerPrefs;

/// <summary>
/// Drives the game from text: Start builds the world once, Run turns each command into engine input
/// followed by frame steps, and Show and PlayField read the current state back as text.
/// </summary>
public static class Host
{
	/// <summary>
	/// Returned unchanged by the help command. The pixel coordinates it describes are the same ones
	/// PlayField reports, so positions read from show can be passed straight back to touch or drag.
	/// </summary>
	const string Help = "commands:\n" +
		"  wait <n> | wait <x>s          run n frames, or x seconds (60 frames a second)\n" +
		"  touch <x> <y> | release <x> <y>  press or lift the pointer (screen pixels, origin bottom-left); touch again\n" +
		"                                while held moves it: in a run the balls follow its x\n" +
		"  drag <x1> <y1> <x2> <y2> [n]  press, move over n frames (default 20), lift\n" +
		"  tap <x> <y>                   press and lift\n" +
		"  back                          the back key (Escape)\n" +
		"  click <ButtonName>            click the active button of that name\n" +
		"  answer 0|1                    press a button of the open dialog\n" +
		"  offline | online              the device's connectivity\n" +
		"  show                          the scene, its texts and buttons, diamonds, best score, open dialog; in a run\n" +
		"                                also the balls, bars, diamonds and collectibles (screen pixels), the music,\n" +
		"                                the new-record banner and a progress message\n" +
		"  quit";

	public static void Start(string saveFolder)
	{
		// The engine is reset to the save folder first, so stored preferences such as the diamond
		// count are read from there. Scenes are registered before LoadScene, which looks up
		// LoadingScene by that registered name.
		Engine.Reset(saveFolder);
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
		// One frame runs here, so the loading scene's objects have had a frame before the first
		// command is read.
		Engine.Step();
	}

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Run(string command)
	{
		// Splits on spaces and tabs and drops empty pieces, so "touch  10   20" still gives three
		// tokens. A blank command gives no tokens and prints nothing.
		string[] a = command.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		try {
			switch (a[0]) {
			case "wait":
				// With no argument, one frame runs. A trailing s selects seconds, so "wait 1.5s"
				// runs 1.5 seconds and "wait 90" runs 90 frames. The int cast truncates, so "wait
				// 2.9" runs 2 frames.
				if (a.Length < 2) Engine.Step();
				else if (a[1].EndsWith("s")) Engine.RunSeconds(Num(a[1].TrimEnd('s')));
				else Engine.RunFrames((int)Num(a[1]));
				return "";
			case "touch":
				// A missing coordinate throws IndexOutOfRangeException and text that is not a
				// number throws FormatException; both are reported below as bad arguments. The
				// frame step lets the press be handled before the next command.
				Engine.PointerDown(Num(a[1]), Num(a[2]));
				Engine.Step();
				return "";
			case "release":
				Engine.PointerUp(Num(a[1]), Num(a[2]));
				Engine.Step();
				return "";
			case "tap":
				// Made of two commands, so a tap takes two frames: one held, one released.
				return Run("touch " + a[1] + " " + a[2]) + Run("release " + a[1] + " " + a[2]);
			case "drag":
				float x1 = Num(a[1]), y1 = Num(a[2]), x2 = Num(a[3]), y2 = Num(a[4]);
				// A frame count of 0 or less skips the move loop, so the drag is a press at the
				// start point and a release at the end point.
				int frames = a.Length > 5 ? (int)Num(a[5]) : 20;
				Engine.PointerDown(x1, y1);
				Engine.Step();
				for (int i = 1; i <= frames; i++) {
					// Step i of n moves the pointer i/n of the way. For example, "drag 0 0 100 0
					// 4" moves it to x 25, 50, 75 and 100, so the last move lands exactly on the
					// end point.
					Engine.PointerMove(x1 + (x2 - x1) * i / frames, y1 + (y2 - y1) * i / frames);
					Engine.Step();
				}
				// Releases at the end point exactly as typed, reusing the original strings.
				return Run("release " + a[3] + " " + a[4]);
			case "back":
				Engine.PressKey(KeyCode.Escape);
				Engine.RunFrames(2);
				return "";
			case "click":
				return Click(a[1]);
			case "answer":
				// The argument goes to the dialog as a string and is not checked here.
				if (!DialogManager.Instance.IsOpen) return "no dialog is open";
				DialogManager.Instance.Answer(a[1]);
				Engine.Step();
				return "";
			case "offline":
			case "online":
				// Only sets the flag, without stepping a frame, so scripts see the change the next
				// time they read it.
				QUADETRA.QUADETRAUtils.Utils.IsOnline = a[0] == "online";
				return "the device is " + a[0];
			case "show":
				return Show();
			case "help":
				return Help;
			}
			return "unknown command '" + a[0] + "' (help lists them)";
		} catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
			return "bad arguments: " + command + " (help lists the commands)";
		}
	}

	/// <summary>
	/// Invariant culture, so the decimal separator is always '.' whatever the machine's locale.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static IEnumerable<Button> ActiveButtons()
	{
		// Keeps objects that are active in the hierarchy and have a Button. Whether a button is
		// enabled and interactable is left to the callers.
		return Engine.SceneObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Button>()).Where(b => b != null);
	}

	static string Click(string name)
	{
		// With duplicate names, only the first match in SceneObjects order is used. If that one is
		// disabled, it is reported rather than falling back to a later match.
		Button button = ActiveButtons().FirstOrDefault(b => b.name == name);
		if (button == null) return "no active button named " + name;
		if (!button.enabled || !button.interactable) return name + " is disabled";
		// Calls the listeners directly, with no pointer hit test, then runs one frame.
		button.onClick.Invoke();
		Engine.Step();
		return "";
	}

	static string Show()
	{
		List<string> lines = new List<string> { "scene: " + Engine.ActiveScene };
		foreach (GameObject go in Engine.SceneObjects()) {
			Text text = go.GetComponent<Text>();
			// Newlines become " / " so each label stays on one output line.
			if (text != null && Visible(text)) lines.Add("  " + go.name + ": " + text.text.Replace("\n", " / "));
		}
		if (Engine.ActiveScene == "GamePlayScene") lines.AddRange(PlayField());
		// Lists only enabled, interactable buttons, while click also finds disabled ones in order
		// to say so.
		lines.Add("buttons: " + string.Join(", ", ActiveButtons().Where(b => b.enabled && b.interactable).Select(b => b.name)));
		// Both stored ints read as 0 when the key is absent.
		lines.Add("diamonds: " + ExtendedPlayerPrefs.GetInt("SkrillexRules", 0) + ", best score: " + ExtendedPlayerPrefs.GetInt("HighScore", 0));
		if (DialogManager.Instance.IsOpen) lines.Add("dialog: " + DialogManager.Instance.Title + " - " + DialogManager.Instance.Message + " (answer 0|1)");
		return string.Join("\n", lines);
	}

	/// <summary>What a player sees of a run, in the screen pixels that touch takes: one line a kind of object.</summary>
	static IEnumerable<string> PlayField()
	{
		// The world point under the screen's bottom-left corner. The scenes' camera is
		// orthographic with a size of half the screen height, so one world unit is one pixel.
		// Subtracting this origin turns world positions into the screen pixels that touch takes:
		// on a 1080×1920 screen the origin is (-540, -960), so world x 0 prints as 540.
		Vector3 origin = Camera.main.ScreenToWorldPoint(Vector3.zero);
		// Math.Round rounds halves to even, so 12.5 prints 12 and 13.5 prints 14.
		Func<float, string> x = v => Math.Round(v - origin.x).ToString(), y = v => Math.Round(v - origin.y).ToString();
		Func<Transform, string> at = t => x(t.position.x) + " " + y(t.position.y);
		// Child 0 is the left ball and child 1 the right one, in the order Scenes creates them. A
		// popped ball is one that is inactive itself.
		GameObject player = GameObject.FindGameObjectWithTag("MyBall");
		if (player != null) {
			Func<Transform, string> ball = t => t.gameObject.activeSelf ? at(t) : "popped";
			yield return "  balls (x y): left " + ball(player.transform.GetChild(0)) + ", right " + ball(player.transform.GetChild(1));
		}
		// The camera is centred on 0, so -origin is the top-right corner. Only bars whose bounds
		// overlap the screen are listed, from bottom to top.
		IEnumerable<Bounds> bars = GameObject.FindGameObjectsWithTag("Line").Select(l => l.GetComponent<Renderer>().bounds)
			.Where(b => b.max.y > origin.y && b.min.y < -origin.y && b.max.x > origin.x && b.min.x < -origin.x).OrderBy(b => b.center.y);
		yield return "  bars (left x-right x y): " + string.Join(", ", bars.Select(b => x(b.min.x) + "-" + x(b.max.x) + " " + y(b.center.y)));
		foreach (string kind in new[] { "CollectibleDiamond", "CollectibleBall" }) {
			// Collectibles are filtered only by the top edge, so ones that have already fallen
			// below the screen are still listed.
			IEnumerable<Transform> items = GameObject.FindGameObjectsWithTag(kind).Select(d => d.transform).Where(t => t.position.y < -origin.y);
			yield return "  " + (kind == "CollectibleBall" ? "ball collectibles" : "diamonds") + " (x y): " + string.Join(", ", items.Select(at));
		}
		// Expects the music, banner and progress-message objects that the loading and game play
		// scenes create. The infinity track is checked first, so it is reported when both tracks
		// play.
		MusicScript music = GameObject.FindGameObjectWithTag("MusicObject").GetComponent<MusicScript>();
		yield return "  music: " + (music.infinityMusic.isPlaying ? "infinity" : music.regularMusic.isPlaying ? "regular" : "none");
		if (GameObject.FindGameObjectWithTag("NewRecordSprite").GetComponent<SpriteRenderer>().color.a > 0) yield return "  NEW RECORD";
		SpriteRenderer message = GameObject.FindGameObjectWithTag("ProgeressMessage").GetComponent<SpriteRenderer>();
		if (message.color.a > 0) yield return "  message: " + message.sprite.name;
	}

	// Shown: active, enabled, not transparent, and in no transparent canvas group.
	static bool Visible(Text text)
	{
		if (!text.isActiveAndEnabled || text.color.a <= 0) return false;
		// Walks from the text up to the root. Any ancestor's canvas group with alpha 0 hides the
		// text, even when the text's own colour is opaque.
		for (Transform t = text.transform; t != null; t = t.parent) {
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.alpha <= 0) return false;
		}
		return true;
	}

	public static void Main(string[] args)
	{
		// Engine log lines go to standard output, mixed in with the command output.
		Debug.Logged += Console.WriteLine;
		// The save folder is the first argument, or else the current directory.
		Start(args.Length > 0 ? args[0] : Environment.CurrentDirectory);
		string line;
		// Stops at end of input or at "quit", with surrounding spaces ignored. Blank lines are
		// skipped without being echoed.
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
			if (line.Trim().Length == 0) continue;
			// Echoes the trimmed command so a transcript shows each input above its output.
			Console.WriteLine("> " + line.Trim());
			string output = Run(line);
			if (output.Length > 0) Console.WriteLine(output);
			// Stops after the command during which the game asked to quit.
			if (Application.QuitCalled) break;
		}
	}
}
