/*
 * Runs the stage-clear sequence driven by player_controller.stageclearflag: at 1 it adds a time
 * bonus to the score and shows the sum, at 2 it waits, and at 3 it swaps the result texts for the
 * next-stage prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class addscore_controller : MonoBehaviour
{
	int AddScore;
	int OldScore;
	float Count;
	public static int Multiply;
	
	void Update ()
	{
		DrawScore ();
	}

	void DrawScore ()
	{
		if(player_controller.stageclearflag == 1){
			OldScore = player_controller.score;
			// Remaining seconds round up, so 12.3 s left gives 13 × Multiply (100, 200 or 400) bonus points.
			AddScore = (int)Mathf.Ceil (time_controller.NowTime) * Multiply;
			player_controller.score += AddScore;
			GameObject.Find ("AddScore_Text").GetComponent<Text> ().text = OldScore.ToString ("D") + " + " + AddScore.ToString ("D") + " = " + player_controller.score.ToString ("D");
			player_controller.stageclearflag = 2;
		} else if (player_controller.stageclearflag == 2) {
			Count += Time.deltaTime;

			// The result stays on screen for a little over 2 s of frames before the prompt
			// appears.
			if (Count > 2.0) {
				player_controller.stageclearflag = 3;
				GameObject.Find ("Finish_Text").GetComponent<Text> ().enabled = false;
				GameObject.Find ("AddScore_Text").GetComponent<Text> ().enabled = false;
				GameObject.Find ("Tap_NextStage").GetComponent<Text> ().enabled = true;
			}
		}
	}
}
