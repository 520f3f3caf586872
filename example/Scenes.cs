/*
 * The host's part of each scene: builds the objects that the engine would load for the title, the
 * rules and the twelve stages, sets their fields and names the buttons. Art is a blank placeholder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// 今のシーンのボタン (コマンド名 → 押したときの処理)
	public static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

	/// <summary>
	/// The two arrays run in parallel: ball i gets the name colours[i] + "ball" and the colour
	/// paints[i], and its goal is named colours[i] + "area".
	/// </summary>
	static readonly string[] colours = { "red", "green", "blue", "pink" };
	static readonly Color[] paints = { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(1f, 0.5f, 0.8f) };

	public static void Register()
	{
		Add("titlescreen", Title);
		Add("rule", Rule);
		// Level 1 holds stages 1 to 3, level 2 holds 17 to 20 and level 3 holds 33 to 37. They
		// become the scene names stage-1-1 to stage-3-5.
		int[][] stageIds = { new[] { 1, 2, 3 }, new[] { 17, 18, 19, 20 }, new[] { 33, 34, 35, 36, 37 } };
		for (int level = 0; level < stageIds.Length; level++) {
			for (int i = 0; i < stageIds[level].Length; i++) {
				// The copy inside the loop gives each lambda its own stage id. Capturing the loop
				// variables directly would make every scene see their values after the loop ended.
				int stageId = stageIds[level][i];
				Add("stage-" + (level + 1) + "-" + (i + 1), () => Stage(stageId));
			}
		}
	}

	static void Add(string name, Action builder)
	{
		// The table is emptied before each build, so a scene offers only its own buttons and none
		// that are left over from the previous scene.
		Engine.Register(name, () => {
			buttons.Clear();
			builder();
		});
	}

	static void Title()
	{
		Camera();
		new GameObject("SaveManager").AddComponent<SaveManager>();
		new GameObject("title_screen_controller").AddComponent<title_screen_controller>();
		// The high-score labels start blank and shown. Show lists each one only once its text has
		// been set.
		Label("easy_hiscore", "", true);
		Label("normal_hiscore", "", true);
		Label("hard_hiscore", "", true);
		scene_controller controller = new GameObject("scene_controller").AddComponent<scene_controller>();
		// The buttons are bound to this scene's controller instance, so they act on the objects
		// that were built with it.
		buttons["easy"] = controller.LoadEasyLevel;
		buttons["normal"] = controller.LoadNormalLevel;
		buttons["hard"] = controller.LoadHardLevel;
		buttons["rule"] = controller.LoadRule;
	}

	static void Rule()
	{
		Camera();
		// Only the first message starts enabled. The other two start hidden and are revealed by
		// pressing "next".
		Label("message01", "Tilt to roll every ball at once.", true);
		Label("message02", "Bring each ball into the goal of its own colour.", false);
		Label("message03", "Keep off a wrong goal, the edge and the countblock at 0.", false);
		buttons["next"] = new GameObject("rule_controller").AddComponent<rule_controller>().NextRule;
	}

	// ボールは z 0 の列 (x -3, -1, 1, 3)、ゴールはその北 (z 3)。南 (z -2) に countblock、
	// 南向きと北向きのベルトコンベア、回転ブロック。西の端に西向き、東の端に東向きのベルトコンベア
	static void Stage(int stageId)
	{
		// Ids below 17 give 2 balls, ids below 33 give 3 and the rest give 4. So the easy stages 1
		// to 3 have 2 balls, the normal stages 17 to 20 have 3 and the hard stages 33 to 37 have
		// 4.
		int balls = stageId < 17 ? 2 : stageId < 33 ? 3 : 4;
		// The floor spans x and z from -5 to 5, and its top is at y 0 (centre -0.5, height 1). A
		// ball of radius 0.5 rests there at y 0.5.
		Box("floor", 0f, -0.5f, 0f, 10f, 1f);
		for (int i = 0; i < balls; i++) {
			GameObject ball = new GameObject(colours[i] + "ball") { tag = "Player" };
			// With x = 2i - 3, balls 0 to 3 stand at x -3, -1, 1 and 3, each 3 units south of its
			// goal.
			ball.transform.position = new Vector3(2 * i - 3, 0.5f, 0f);
			ball.AddComponent<Rigidbody>();
			ball.AddComponent<MeshRenderer>().material.color = paints[i];
			// Each goal is a thin slab whose top is at y 0.05, directly north of its ball.
			Box(colours[i] + "area", 2 * i - 3, 0f, 3f, 1f, 0.1f);
		}
		Countblock(-3f, -2f);
		Box("belt-conveyor-s", -1f, 0f, -2f, 1f, 0.1f);
		Box("belt-conveyor-n", 1f, 0f, -2f, 1f, 0.1f);
		// The west and east belts sit on the floor's edges at x -5 and 5.
		Box("belt-conveyor-w", -5f, 0f, 0f, 1f, 0.1f);
		Box("belt-conveyor-e", 5f, 0f, 0f, 1f, 0.1f);
		GameObject rotationBlock = Box("rotationblock", 3f, 0.5f, -2f, 1f, 1f);
		rotationBlock.AddComponent<Rigidbody>();
		// The rotation block gets its own Rigidbody so that Show can read its angular velocity.
		rotationBlock.AddComponent<rotationblock_controller>().RotSpeed = 5f;

		// The player object carries the AudioSource. The clips are named so that Show can print
		// them as "played ac_hole" and "played ac_clear".
		GameObject player = new GameObject("player");
		player.AddComponent<AudioSource>();
		player_controller controller = player.AddComponent<player_controller>();
		controller.ac_hole = new AudioClip { name = "ac_hole" };
		controller.ac_clear = new AudioClip { name = "ac_clear" };
		new GameObject("addscore").AddComponent<addscore_controller>();
		// Label returns the Text, so each HUD script is added to the object of its own label.
		Label("Stage_Text", "", true).gameObject.AddComponent<stageid_controller>().StageID = stageId;
		Label("Time_Text", "", true).gameObject.AddComponent<time_controller>();
		Label("Score_Text", "", true).gameObject.AddComponent<score_controller>();
		Label("Miss_Text", "Miss!", false);
		Label("Tap_Retry", "Tap to retry", false);
		Label("Finish_Text", "Finish!", false);
		Label("AddScore_Text", "", true);
		Label("Tap_NextStage", "Tap to the next stage", false);
		Camera();
		// This button uses a static method, so it needs no controller instance.
		buttons["title"] = scene_controller.LoadTitleScene;
	}

	/// <summary>
	/// Public because GameTests also calls it to place a second countblock.
	/// </summary>
	public static countblock_controller Countblock(float x, float z)
	{
		countblock_controller countblock = Box("countblock", x, 0f, z, 1f, 0.1f).AddComponent<countblock_controller>();
		countblock.Count0 = new Texture { name = "Count0" };
		countblock.Count1 = new Texture { name = "Count1" };
		countblock.Count2 = new Texture { name = "Count2" };
		countblock.Count3 = new Texture { name = "Count3" };
		countblock.Count4 = new Texture { name = "Count4" };
		countblock.Count5 = new Texture { name = "Count5" };
		// The block starts showing Count5, which is the first screen that
		// CountblockCountsDownAndRepeats expects.
		countblock.GetComponent<MeshRenderer>().material.mainTexture = countblock.Count5;
		return countblock;
	}

	static void Camera()
	{
		// Every scene builds its own camera, because Load removes the objects that were not kept.
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraPortRect_Controller>();
	}

	static Text Label(string name, string text, bool shown)
	{
		Text label = new GameObject(name).AddComponent<Text>();
		label.text = text;
		// The shown flag maps to Text.enabled, which Show filters on.
		label.enabled = shown;
		return label;
	}

	// 上から見て正方形 (一辺 width)、高さ height の箱。見た目は白紙の MeshRenderer
	static GameObject Box(string name, float x, float y, float z, float width, float height)
	{
		GameObject box = new GameObject(name);
		box.transform.position = new Vector3(x, y, z);
		// The box is width by width when seen from above and height tall. Its half sizes set both
		// the top used for resting and the x/z reach used by SphereCast.
		box.AddComponent<Collider>().size = new Vector3(width, height, width);
		box.AddComponent<MeshRenderer>();
		return box;
	}
}
