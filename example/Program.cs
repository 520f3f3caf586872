/*
 * The start: does the host's part for the game on the engine's stand-in. It loads the title, reads
 * one command a line from standard input, plays frames and prints what the screen shows after each
 * command. It exits with the code that Application.Quit was given, else 0.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Start must run before Do, because Do uses the scenes that Start registers and the button table
/// that the loaded scene fills.
/// </summary>
public static class Host
{
	public static int Main()
	{
		Console.WriteLine(Start());
		string line;
		// The exit code is tested before reading, so no further line is read once a frame has
		// called Application.Quit. End of input also ends the loop.
		while (Application.exitCode == null && (line = Console.ReadLine()) != null) {
			Console.WriteLine(Do(line));
		}
		// When no quit code was recorded, for example when input simply runs out, the program
		// exits with 0.
		return Application.exitCode ?? 0;
	}

	public static string Start()
	{
		// Reset clears the objects, input, screen size and exit code left from any earlier game,
		// so the tests can call Start again within one process.
		Engine.Reset();
		Scenes.Register();
		Engine.Load("titlescreen");
		// Load has already run Awake. This one frame runs Start and the first Update, so the first
		// screen shows the title in its started state.
		Play(0);
		return Show();
	}

	// コマンドを 1 つ実行してフレームを進め、画面を返す
	public static string Do(string command)
	{
		// Repeated spaces give no empty words, so "  tilt  0 1 1 " still parses. A blank line
		// becomes zero words and shows the screen without playing a frame.
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return Show();
		}
		// A button is matched only when it is the whole command, so "easy x" falls through to the
		// other forms and ends as unknown.
		if (Scenes.buttons.TryGetValue(words[0], out Action button) && words.Length == 1) {
			button();
			Play(0);
		} else if (words[0] == "tilt" && words.Length == 4) {
			// The axes stay set for every frame of the span and are zeroed afterwards, so the next
			// command starts level. For example, "tilt 0 1 1" holds the board forward for 60
			// frames.
			Input.SetAxis("Horizontal", Number(words[1]));
			Input.SetAxis("Vertical", Number(words[2]));
			Play(Number(words[3]));
			Input.SetAxis("Horizontal", 0f);
			Input.SetAxis("Vertical", 0f);
		} else if (words[0] == "hold" && words.Length == 3 && words[1] == "q") {
			// The key counts as down only on the first frame, because Input.EndFrame clears it. It
			// counts as held until it is released after the span.
			Input.SetKey(KeyCode.Q, true);
			Play(Number(words[2]));
			Input.SetKey(KeyCode.Q, false);
		} else if (words[0] == "press" && words.Length == 2 && words[1] == "t") {
			Input.SetKey(KeyCode.T, true);
			Play(0);
			Input.SetKey(KeyCode.T, false);
		} else if (words[0] == "tap" && words.Length == 1) {
			// The click lasts exactly one frame, because Input.EndFrame clears it.
			Input.Click();
			Play(0);
		} else if (words[0] == "wait" && words.Length == 2) {
			Play(Number(words[1]));
		} else if (words[0] == "screen" && words.Length == 3) {
			// The cast truncates, so "screen 1920.9 1080" gives a width of 1920.
			Screen.width = (int)Number(words[1]);
			Screen.height = (int)Number(words[2]);
			Play(0);
		} else {
			// No frame is played. The message lists the buttons of the current scene to show what
			// can be typed.
			return "unknown command: " + command + " (buttons here: " + string.Join(", ", Scenes.buttons.Keys) + ")";
		}
		return Show();
	}

	static float Number(string word)
	{
		// The invariant culture makes "0.5" parse with a dot in any locale. A word that is not a
		// number throws a FormatException out of Do.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	// 少なくとも 1 フレーム。シーンを読み込んだら、その最初のフレームまで進める。
	// 終了コードが記録されたらそのフレームで止まる
	static void Play(float seconds)
	{
		// Seconds are rounded to 60 frames a second with at least one frame, so 0 gives 1 frame,
		// 0.8 gives 48 and 2.1 gives 126.
		int frames = Math.Max(1, (int)Math.Round(seconds * 60));
		for (int i = 0; i < frames && Application.exitCode == null; i++) {
			// Only a load on the last frame adds a frame. For example, "tap" plays one frame, that
			// frame loads the next stage, frames becomes 2, and the second pass runs the new
			// scene's Start and Update.
			if (Engine.Frame() && i == frames - 1) {
				frames++;
			}
		}
	}

	static string Show()
	{
		StringBuilder screen = new StringBuilder("scene " + Engine.sceneName + "\n");
		// Only enabled labels with non-empty text appear, so a hidden Miss_Text or a blank
		// AddScore_Text leaves no line.
		foreach (Text text in UnityEngine.Object.FindObjectsByType<Text>(FindObjectsSortMode.None).Where(t => t.enabled && t.text != "")) {
			screen.Append("  " + text.name + ": " + text.text + "\n");
		}
		foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Player")) {
			Vector3 p = ball.transform.position;
			// GetComponent<Renderer> also finds the ball's MeshRenderer, because MeshRenderer
			// derives from Renderer.
			Color c = ball.GetComponent<Renderer>().material.color;
			screen.Append(F("  {0} at ({1:0.00}, {2:0.00}, {3:0.00}) colour ({4:0.##}, {5:0.##}, {6:0.##})\n", ball.name, p.x, p.y, p.z, c.r, c.g, c.b));
		}
		GameObject countblock = GameObject.Find("countblock");
		if (countblock != null) {
			// With no texture set, the name is null and the line ends after "shows".
			screen.Append("  countblock shows " + countblock.GetComponent<MeshRenderer>().material.mainTexture?.name + "\n");
		}
		foreach (rotationblock_controller block in UnityEngine.Object.FindObjectsByType<rotationblock_controller>(FindObjectsSortMode.None)) {
			screen.Append(F("  {0} spins at {1:0.00} rad/s\n", block.name, block.GetComponent<Rigidbody>().angularVelocity.y));
		}
		foreach (Camera camera in UnityEngine.Object.FindObjectsByType<Camera>(FindObjectsSortMode.None)) {
			Rect r = camera.rect;
			screen.Append(F("  camera rect ({0:0.###}, {1:0.###}, {2:0.###}, {3:0.###})\n", r.x, r.y, r.width, r.height));
		}
		foreach (AudioClip clip in AudioSource.played) {
			screen.Append("  played " + clip.name + "\n");
		}
		// Clearing the list after printing means each screen lists only the sounds played since
		// the previous screen.
		AudioSource.played.Clear();
		if (Application.exitCode != null) {
			screen.Append("  quit with code " + Application.exitCode + "\n");
		}
		return screen.ToString().TrimEnd('\n');
	}

	/// <summary>
	/// The invariant culture prints decimals with a dot, which gives the "0.125" and "10.00" that
	/// the tests look for.
	/// </summary>
	static string F(string format, params object[] args)
	{
		return string.Format(CultureInfo.InvariantCulture, format, args);
	}
}
