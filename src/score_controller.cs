/*
 * Shows the shared score as "Score N" in this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class score_controller : MonoBehaviour
{

	void Update ()
	{
		DrawScore ();
	}
	
	void DrawScore ()
	{
		GetComponent<Text>().text = "Score " + player_controller.score.ToString ("D");
	}
}
