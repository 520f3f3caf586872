/*
 * Caps the frame rate at 60 when the title scene wakes, then shows the three saved high scores in
 * the Text objects named easy_hiscore, normal_hiscore and hard_hiscore.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class title_screen_controller : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    void Start()
    {
        GameObject.Find("easy_hiscore").GetComponent<Text>().text = SaveManager.GetInteger(SaveManager.Item.EASY_SCORE).ToString ("D");
        GameObject.Find("normal_hiscore").GetComponent<Text>().text = SaveManager.GetInteger(SaveManager.Item.NORMAL_SCORE).ToString ("D");
        GameObject.Find("hard_hiscore").GetComponent<Text>().text = SaveManager.GetInteger(SaveManager.Item.HARD_SCORE).ToString ("D");
    }
}
