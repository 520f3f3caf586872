// The jobs played from the start through the example's scenes, as typed commands.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameTests
{
	// ルール確認済みのセーブで始める
	static void StartWithRulesSeen()
	{
		SaveTests.WriteSave(new SaveData { rule = 1 });
		Host.Start();
	}

	/// <summary>
	/// Single throws unless exactly one line begins with the prefix, so a missing label or a
	/// duplicated label fails the test.
	/// </summary>
	static string Line(string screen, string start)
	{
		return screen.Split('\n').Single(l => l.TrimStart().StartsWith(start));
	}

	[Fact]
	public void RulesPageThreeMessagesThenMarkThemSeen()
	{
		// With no save file, the rules count as unseen, so "easy" opens the rule page instead of a
		// stage. The rule flag stays 0 until the last "next" returns to the title.
		File.Delete("save.dat");
		Host.Start();
		Assert.Contains("scene rule", Host.Do("rule"));
		Host.Start();
		Assert.Contains("message01:", Host.Do("easy"));
		Assert.Contains("message02:", Host.Do("next"));
		Assert.Contains("message03:", Host.Do("next"));
		Assert.Equal(0, SaveTests.ReadSave().rule);
		Assert.Contains("scene titlescreen", Host.Do("next"));
		Assert.Equal(1, SaveTests.ReadSave().rule);
	}

	[Fact]
	public void DifficultiesStartTheirFirstStageWithScoreZero()
	{
		StartWithRulesSeen();
		// Setting the static score beforehand shows that each difficulty button resets it to 0.
		player_controller.score = 500;
		Assert.Contains("scene stage-1-1", Host.Do("easy"));
		Assert.Equal(0, player_controller.score);
		Host.Do("title");
		player_controller.score = 500;
		Assert.Contains("scene stage-2-1", Host.Do("normal"));
		Assert.Equal(0, player_controller.score);
		Host.Do("title");
		player_controller.score = 500;
		Assert.Contains("scene stage-3-1", Host.Do("hard"));
		Assert.Equal(0, player_controller.score);
	}

	[Fact]
	public void CameraKeepsSixteenByNine()
	{
		StartWithRulesSeen();
		Assert.Contains("camera rect (0, 0, 1, 1)", Host.Do("screen 1920 1080"));
		// A 2560x1080 screen is wider than 16:9, so the view keeps 1920/2560 = 0.75 of the width
		// and centres it at x (1 - 0.75) / 2 = 0.125. A 1920x1440 screen keeps 1080/1440 = 0.75 of
		// the height in the same way.
		Assert.Contains("camera rect (0.125, 0, 0.75, 1)", Host.Do("screen 2560 1080"));
		Assert.Contains("camera rect (0, 0.125, 1, 0.75)", Host.Do("screen 1920 1440"));
	}

	[Fact]
	public void HudShowsStageTimeAndScore()
	{
		StartWithRulesSeen();
		string screen = Host.Do("easy");
		Assert.Contains("Stage_Text: Stage 1-1", screen);
		Assert.Contains("Time_Text: Time 30", screen);
		Assert.Contains("Score_Text: Score 0", screen);
		Assert.Contains("Time_Text: Time 20", Host.Do("wait 10"));
		// After 35 seconds on a 30-second clock, the time stops at 0 rather than going negative.
		Assert.Contains("Time_Text: Time 0", Host.Do("wait 25"));
		Host.Do("title");
		screen = Host.Do("hard");
		Assert.Contains("Stage_Text: Stage 3-1", screen);
		Assert.Contains("Time_Text: Time 60", screen);
	}

	[Fact]
	public void BallsInTheirGoalsClearTheStageWithTheBonus()
	{
		StartWithRulesSeen();
		Host.Do("hard");
		// Tilting forward for one second rolls all four hard-stage balls 3 units north into their
		// own goals.
		string screen = Host.Do("tilt 0 1 1");
		Assert.Equal(4, Regex.Matches(screen, "played ac_hole").Count);
		Assert.Contains("played ac_clear", screen);
		Assert.Contains("Finish_Text", screen);
		// 4 個 x 800 に、残り時間 (切り上げ 60 秒) x 400
		Assert.Contains("AddScore_Text: 3200 + 24000 = 27200", screen);
		string cleared = screen;
		screen = Host.Do("wait 1.5");
		// After the clear, the clock and the balls are frozen, so their lines stay identical.
		Assert.Equal(Line(cleared, "Time_Text"), Line(screen, "Time_Text"));
		Assert.Equal(Line(cleared, "pinkball"), Line(screen, "pinkball"));
		Assert.DoesNotContain("Tap_NextStage", screen);
		// The next-stage prompt appears between 1.5 and 2.1 seconds after the clear, and the bonus
		// line is gone by then.
		screen = Host.Do("wait 0.6");
		Assert.Contains("Tap_NextStage", screen);
		Assert.DoesNotContain("AddScore_Text", screen);
		Assert.Contains("Score 27200", screen);
		Assert.Contains("scene stage-3-2", Host.Do("tap"));
	}

	/// <summary>
	/// Waiting 2.1 seconds after each clear is enough for the tap prompt. The third clear returns
	/// to the title.
	/// </summary>
	static void ClearEasyStages()
	{
		foreach (string next in new[] { "stage-1-2", "stage-1-3", "titlescreen" }) {
			Host.Do("tilt 0 1 1");
			Host.Do("wait 2.1");
			Assert.Contains("scene " + next, Host.Do("tap"));
		}
	}

	[Fact]
	public void EasyThroughStageOneThreeSavesOnlyAHigherScore()
	{
		StartWithRulesSeen();
		Host.Do("easy");
		ClearEasyStages();
		int best = player_controller.score;
		Assert.True(best > 2000);
		Assert.Equal(best, SaveTests.ReadSave().easyScore);
		Assert.Contains("easy_hiscore: " + best, Host.Do("wait 0"));

		Host.Do("easy");
		// Holding Q for 2.1 seconds costs a miss, as MissesCostPointsAndTapRetries also shows. The
		// tap then retries, so this run ends below the saved best.
		Host.Do("hold q 2.1");
		Host.Do("tap");
		ClearEasyStages();
		Assert.True(player_controller.score < best);
		Assert.Equal(best, SaveTests.ReadSave().easyScore);
		Assert.Contains("easy_hiscore: " + best, Host.Do("wait 0"));
	}

	[Fact]
	public void MissesCostPointsAndTapRetries()
	{
		StartWithRulesSeen();
		Host.Do("easy");
		// 西の端から落ちる
		string screen = Host.Do("tilt -1 0 2");
		Assert.Contains("Miss_Text", screen);
		Assert.Contains("Tap_Retry", screen);
		Assert.Contains("Score -300", screen);
		Assert.Contains("colour (0, 0, 0)", Line(screen, "redball"));
		// After a miss, the clock stops.
		Assert.Equal(Line(screen, "Time_Text"), Line(Host.Do("wait 1"), "Time_Text"));
		screen = Host.Do("tap");
		Assert.Contains("scene stage-1-1", screen);
		Assert.DoesNotContain("Miss_Text", screen);
		// The retry reloads the stage, which restores the ball's place and colour.
		Assert.Contains("redball at (-3.00, 0.50, 0.00) colour (1, 0, 0)", screen);
		// 赤いボールが緑のゴールに入る
		screen = Host.Do("tilt 1 1 1.1");
		Assert.Contains("Score -600", screen);
		Assert.Contains("colour (0, 0, 0)", Line(screen, "redball"));
		Host.Do("tap");
		// countblock が 0 を出している間に乗る
		Host.Do("wait 2");
		screen = Host.Do("tilt 0 -1 0.8");
		Assert.Contains("Score -900", screen);
		Assert.Contains("colour (0, 0, 0)", Line(screen, "redball"));
		Host.Do("tap");
		// Holding Q alone is charged as a miss, and the screen blackens the green ball.
		screen = Host.Do("hold q 2.1");
		Assert.Contains("Score -1200", screen);
		Assert.Contains("Miss_Text", screen);
		Assert.Contains("colour (0, 0, 0)", Line(screen, "greenball"));
		Host.Do("tap");
		Assert.Contains("scene titlescreen", Host.Do("press t"));
		Host.Do("easy");
		Assert.Contains("scene titlescreen", Host.Do("title"));
	}

	[Fact]
	public void CountblockCountsDownAndRepeats()
	{
		StartWithRulesSeen();
		Assert.Contains("countblock shows Count5", Host.Do("easy"));
		// 2 つ目の countblock も同じ速さで数える
		MeshRenderer second = Scenes.Countblock(3f, 2f).GetComponent<MeshRenderer>();
		Host.Do("wait 0.25");
		// Each sample comes half a second after the one before. The block reads 0 for three
		// samples, about 1.5 seconds, before it starts again at 5.
		foreach (string count in new[] { "Count4", "Count3", "Count2", "Count1", "Count0", "Count0", "Count0", "Count5", "Count4" }) {
			Assert.Contains("countblock shows " + count, Host.Do("wait 0.5"));
			Assert.Equal(count, second.material.mainTexture.name);
		}
	}

	[Fact]
	public void ConveyorsPushBallsTheirWay()
	{
		StartWithRulesSeen();
		Host.Do("hard");
		// 南の列: 赤は Count4 の countblock、緑は南向き、青は北向きのコンベア
		Assert.DoesNotContain("Miss_Text", Host.Do("tilt 0 -1 0.7"));
		Assert.True(GameObject.Find("greenball").GetComponent<Rigidbody>().velocity.z < -6f);
		Assert.True(GameObject.Find("blueball").GetComponent<Rigidbody>().velocity.z > 0f);
		// Going back to the title and choosing hard again rebuilds the stage, so each check starts
		// from the initial layout.
		Host.Do("title");
		Host.Do("hard");
		Host.Do("tilt 1 0 0.7");
		// Pink starts at x 3, the nearest ball to the east belt at x 5.
		Assert.True(GameObject.Find("pinkball").GetComponent<Rigidbody>().velocity.x > 6f);
		Host.Do("title");
		Host.Do("hard");
		Host.Do("tilt -1 0 0.7");
		Assert.True(GameObject.Find("redball").GetComponent<Rigidbody>().velocity.x < -6f);
	}

	[Fact]
	public void RotationBlockSpinsUpToTenRadiansASecond()
	{
		StartWithRulesSeen();
		Host.Do("easy");
		float spin = GameObject.Find("rotationblock").GetComponent<Rigidbody>().angularVelocity.y;
		Host.Do("wait 1");
		// After one second, the spin has grown by at least 1 rad/s but is still below 10. Three
		// seconds later it holds at 10.
		Assert.InRange(GameObject.Find("rotationblock").GetComponent<Rigidbody>().angularVelocity.y, spin + 1f, 9.9f);
		Assert.Contains("rotationblock spins at 10.00 rad/s", Host.Do("wait 3"));
	}
}
