/*
 * Shows one of three rule messages per NextRule call; after the third it marks the rules as seen,
 * writes the save file and returns to the title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class rule_controller : MonoBehaviour {

	int page;

	void Start () {
		//ページ数の初期化
		page = 0;
	}

	public void NextRule () {
		//ルールを順番に表示する
		if(page == 0){
			GameObject.Find("message01").GetComponent<Text>().enabled = false;
			GameObject.Find("message02").GetComponent<Text>().enabled = true;
		}else if(page == 1){
			GameObject.Find("message02").GetComponent<Text>().enabled = false;
			GameObject.Find("message03").GetComponent<Text>().enabled = true;
		}else if(page == 2){
			//ルールの終了時にフラグを立て、保存する
			SaveManager.SetInteger(SaveManager.Item.RULE , 1);
			SaveManager.SaveDataWrite();
			SceneManager.LoadScene("titlescreen");
		}
		page++;
	}
}
