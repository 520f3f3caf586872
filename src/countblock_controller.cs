/*
 * Animates a hazard block's countdown on its own timer. Every 0.5 s CountTex advances,
 * showing Count4 down to Count0 at steps 1–5 and holding Count0 for steps 6–7. At step 8 it wraps
 * to 0 and shows Count5, so one cycle lasts 4 s.
 */
using UnityEngine;

public class countblock_controller : MonoBehaviour
{
	public Texture Count0;
	public Texture Count1;
	public Texture Count2;
	public Texture Count3;
	public Texture Count4;
	public Texture Count5;
	public float Count;
	public int CountTex;

	// Use this for initialization
	void Start ()
	{
		Count = 0f;
		CountTex = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
	Count += Time.deltaTime;
		if (Count >= 0.5f) {
			CountTex++;
			Count = 0f;
			if (CountTex == 1) {
				GetComponent<MeshRenderer>().material.mainTexture = Count4;
			} else if (CountTex == 2) {
				GetComponent<MeshRenderer>().material.mainTexture = Count3;
			} else if (CountTex == 3) {
				GetComponent<MeshRenderer>().material.mainTexture = Count2;
			} else if (CountTex == 4) {
				GetComponent<MeshRenderer>().material.mainTexture = Count1;
			} else if (CountTex == 5) {
				GetComponent<MeshRenderer>().material.mainTexture = Count0;
			} else if (CountTex > 7) {
				CountTex = 0;
				GetComponent<MeshRenderer>().material.mainTexture = Count5;
			}
		}
	}
}
