/*
 * Each frame compares baseAspect with the screen's height-to-width ratio and shrinks the
 * viewport's width or height by their quotient, centring it on that axis; equal ratios keep the
 * full view.
 */
using UnityEngine;

public class CameraPortRect_Controller : MonoBehaviour
{
	private readonly float baseAspect = 9f / 16f; // 基準とする画面比率 横/縦
	private Camera cam;
	private Rect rect;
	
	void Start ()
	{
		cam = GetComponent<Camera> ();
	}
	void LateUpdate ()
	{
		// 画面比率 = 縦/横
		float screenAspect = ((float)Screen.height) / ((float)Screen.width);
		
		rect.Set (0f, 0f, 1f, 1f);
		if (baseAspect > screenAspect) { // 基準の方が横長
			float ratio = screenAspect / baseAspect;
			rect.Set ((1f - ratio) * 0.5f, 0f, ratio, 1f);
		} else if (baseAspect < screenAspect) { // 基準の方が縦長
			float ratio = baseAspect / screenAspect;
			rect.Set (0f, (1f - ratio) * 0.5f, 1f, ratio);
		}
		cam.rect = rect;
	}
}
