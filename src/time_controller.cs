/*
 * Counts the shared stage timer down each frame while neither a clear nor a miss is flagged,
 * clamps it at zero and shows it rounded to whole seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class time_controller : MonoBehaviour
{
    public static float NowTime;

    void Update()
    {
        if (player_controller.stageclearflag == 0 && player_controller.missflag == 0)
        {
            NowTime -= Time.deltaTime;
        }

        if (NowTime < 0)
        {
            NowTime = 0;
        }

        DrawStageTime();
    }

    public void DrawStageTime()
    {
        // "F0" rounds, so 12.6 shows as "Time 13".
        this.GetComponent<Text>().text = "Time " + NowTime.ToString("F0");
    }

}
