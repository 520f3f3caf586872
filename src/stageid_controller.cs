/*
 * Configures and runs one stage scene from the StageID set in the inspector, which takes the
 * values 1–3, 17–20 or 33–37. Start copies the ID into a static field, sets
 * time_controller.NowTime and addscore_controller.Multiply from it, then writes the stage label
 * into this object's Text. Each frame, Update waits for a mouse click once player_controller
 * reports a clear or a miss, then loads the next stage or reloads the current one. The last stage
 * of each group (3, 20 and 37) stores a higher score and returns to the title screen instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class stageid_controller : MonoBehaviour
{
    public int StageID;　//ステージ番号
    /// <summary>
    /// Static copy of StageID, set in Start, so code without a reference to this component can read
    /// the current stage; it keeps the previous scene's value until Start runs.
    /// </summary>
    public static int StageID_BC;
    /// <summary>
    /// Label built by DrawStageNumber; an ID outside the listed ones leaves it unchanged.
    /// </summary>
    private string StageText;

    void Start()
    {
        StageID_BC = StageID; //ステージ番号を別のスクリプトに渡す

        // Sets the shared countdown: 30 seconds for stages 1–3, 17 and 18, 60 for 19, 20 and
        // 33–36, and 100 for 37; time_controller decreases it each frame.
        if (StageID == 1)
        {
            time_controller.NowTime = 30f;
        }
        else if (StageID == 2)
        {
            time_controller.NowTime = 30f;
        }
        else if (StageID == 3)
        {
            time_controller.NowTime = 30f;
        }
        else if (StageID == 17)
        {
            time_controller.NowTime = 30f;
        }
        else if (StageID == 18)
        {
            time_controller.NowTime = 30f;
        }
        else if (StageID == 19)
        {
            time_controller.NowTime = 60f;
        }
        else if (StageID == 20)
        {
            time_controller.NowTime = 60f;
        }
        else if (StageID == 33) 
        {
            time_controller.NowTime = 60f;
        }
        else if (StageID == 34) 
        {
            time_controller.NowTime = 60f;
        }
        else if (StageID == 35) 
        {
            time_controller.NowTime = 60f;
        }
        else if (StageID == 36) 
        {
            time_controller.NowTime = 60f;
        }
        else if (StageID == 37) 
        {
            time_controller.NowTime = 100f;
        }
        else
        {
            time_controller.NowTime = 0f;
        }
        // Score multiplier by group: 100 for 1–3, 200 for 17–20 and 400 for 33–37; other IDs keep
        // whatever value Multiply already has. For example, a stage 19 scene gets 60 seconds and a
        // multiplier of 200.
        if (StageID >= 1 && StageID <= 3)
        {
            addscore_controller.Multiply = 100;
        }
        else if (StageID >= 17 && StageID <= 20)
        {
            addscore_controller.Multiply = 200;
        }
        else if (StageID >= 33 && StageID <= 37)
        {
            addscore_controller.Multiply = 400;
        }

        // Runs after the static and timer values are set, and reads only StageID.
        DrawStageNumber();
    }

    void Update()
    {
        //ステージクリア時の処理
        if (player_controller.stageclearflag == 3)
        {
            // GetMouseButtonDown(0) is true only in the frame the primary button goes down, so
            // holding it does not trigger repeated loads.
            if (Input.GetMouseButtonDown(0))
            {
                
                // A clear advances within the group, for example 17 goes to stage-2-2 and 19 to
                // stage-2-4.
                if (StageID == 1)
                {
                    SceneManager.LoadScene("stage-1-2");
                }
                else if (StageID == 2)
                {
                    SceneManager.LoadScene("stage-1-3");
                }
                else if (StageID == 3)
                {
                    // At the end of a group the score is saved only when it is strictly greater
                    // than the stored value for this difficulty, and SaveDataWrite persists it
                    // before the title scene loads; a tie writes nothing.
                    if (player_controller.score > SaveManager.GetInteger(SaveManager.Item.EASY_SCORE))
                    {
                        SaveManager.SetInteger(SaveManager.Item.EASY_SCORE, player_controller.score);
                        SaveManager.SaveDataWrite();
                    }
                    SceneManager.LoadScene("titlescreen");
                }
                else if (StageID == 17)
                {
                    SceneManager.LoadScene("stage-2-2");
                }
                else if (StageID == 18)
                {
                    SceneManager.LoadScene("stage-2-3");
                }
                else if (StageID == 19)
                {
                    SceneManager.LoadScene("stage-2-4");
                }
                else if (StageID == 20)
                {
                    // Same rule as stage 3, applied to NORMAL_SCORE.
                    if (player_controller.score > SaveManager.GetInteger(SaveManager.Item.NORMAL_SCORE))
                    {
                        SaveManager.SetInteger(SaveManager.Item.NORMAL_SCORE, player_controller.score);
                        SaveManager.SaveDataWrite();
                    }
                    SceneManager.LoadScene("titlescreen");
                }
                else if (StageID == 33)
                {
                    SceneManager.LoadScene("stage-3-2");
                }
                else if (StageID == 34)
                {
                    SceneManager.LoadScene("stage-3-3");
                }
                else if (StageID == 35)
                {
                    SceneManager.LoadScene("stage-3-4");
                }
                else if (StageID == 36)
                {
                    SceneManager.LoadScene("stage-3-5");
                }
                else if (StageID == 37)
                {
                    // Same rule, applied to HARD_SCORE.
                    if (player_controller.score > SaveManager.GetInteger(SaveManager.Item.HARD_SCORE))
                    {
                        SaveManager.SetInteger(SaveManager.Item.HARD_SCORE, player_controller.score);
                        SaveManager.SaveDataWrite();
                    }
                    SceneManager.LoadScene("titlescreen");
                }
            }
        }

        //ステージ失敗時の処理
        if (player_controller.missflag == 1)
        {
            // On a miss, each stage reloads its own scene (for example 35 reloads stage-3-3), so a
            // retry restarts only that stage, and Start resets its timer.
            if (Input.GetMouseButtonDown(0))
            {
                if (StageID == 1)
                {
                    SceneManager.LoadScene("stage-1-1");
                }
                else if (StageID == 2)
                {
                    SceneManager.LoadScene("stage-1-2");
                }
                else if (StageID == 3)
                {
                    SceneManager.LoadScene("stage-1-3");
                }
                else if (StageID == 17)
                {
                    SceneManager.LoadScene("stage-2-1");
                }
                else if (StageID == 18)
                {
                    SceneManager.LoadScene("stage-2-2");
                }
                else if (StageID == 19)
                {
                    SceneManager.LoadScene("stage-2-3");
                }
                else if (StageID == 20)
                {
                    SceneManager.LoadScene("stage-2-4");
                }
                else if (StageID == 33)
                {
                    SceneManager.LoadScene("stage-3-1");
                }
                else if (StageID == 34)
                {
                    SceneManager.LoadScene("stage-3-2");
                }
                else if (StageID == 35)
                {
                    SceneManager.LoadScene("stage-3-3");
                }
                else if (StageID == 36)
                {
                    SceneManager.LoadScene("stage-3-4");
                }
                else if (StageID == 37)
                {
                    SceneManager.LoadScene("stage-3-5");
                }
            }
        }
    }

    /// <summary>
    /// Maps StageID to a "Stage group-number" label: 1–3 are group 1, 17–20 group 2 and 33–37 group
    /// 3, numbered from 1 within the group, so 34 gives "Stage 3-2".
    /// </summary>
    public void DrawStageNumber()
    {

        if (StageID == 1)
        {
            StageText = "Stage 1-1";
        }
        else if(StageID == 2)
        {
            StageText = "Stage 1-2";
        }
        else if (StageID == 3)
        {
            StageText = "Stage 1-3";
        }
        else if (StageID == 17)
        {
            StageText = "Stage 2-1";
        }
        else if (StageID == 18)
        {
            StageText = "Stage 2-2";
        }
        else if (StageID == 19)
        {
            StageText = "Stage 2-3";
        }
        else if (StageID == 20)
        {
            StageText = "Stage 2-4";
        }
        else if (StageID == 33)
        {
            StageText = "Stage 3-1";
        }
        else if (StageID == 34)
        {
            StageText = "Stage 3-2";
        }
        else if (StageID == 35)
        {
            StageText = "Stage 3-3";
        }
        else if (StageID == 36)
        {
            StageText = "Stage 3-4";
        }
        else if (StageID == 37)
        {
            StageText = "Stage 3-5";
        }

        // Needs a Text component on the same GameObject, or this line throws.
        this.GetComponent<Text>().text = StageText; //ステージ番号をTextに反映

    }

}
