/*
 * Starts a difficulty from the title screen. Once the rules have been seen, it resets the score to
 * 0 and loads the first stage of easy, normal or hard; otherwise it loads the rule scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class scene_controller : MonoBehaviour {

	public void LoadEasyLevel()
	{
		if(SaveManager.GetInteger(SaveManager.Item.RULE) == 1){
			player_controller.score = 0;
			SceneManager.LoadScene("stage-1-1");
		}else{
			SceneManager.LoadScene("rule");
		}
	}

	public void LoadNormalLevel()
	{
		if(SaveManager.GetInteger(SaveManager.Item.RULE) == 1){
			player_controller.score = 0;
			SceneManager.LoadScene("stage-2-1");
		}else{
			SceneManager.LoadScene("rule");
		}
	}

	public void LoadHardLevel()
	{
		if(SaveManager.GetInteger(SaveManager.Item.RULE) == 1){
			player_controller.score = 0;
			SceneManager.LoadScene("stage-3-1");
		}else{
			SceneManager.LoadScene("rule");
		}
	}

	public void LoadRule()
	{
		SceneManager.LoadScene("rule");
	}

	/// <summary>
	/// Static, so other code can return to the title without an instance.
	/// </summary>
	public static void LoadTitleScene()
	{
		SceneManager.LoadScene("titlescreen");
	}
}
