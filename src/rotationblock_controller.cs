/*
 * Adds RotSpeed torque about the vertical axis each physics step, capping spin at 10 rad/s.
 */
using UnityEngine;

public class rotationblock_controller : MonoBehaviour
{
	public float RotSpeed;

	void Start ()
	{
		GetComponent<Rigidbody> ().maxAngularVelocity = 10;
	}
	
	void FixedUpdate ()
	{
		GetComponent<Rigidbody> ().AddTorque (new Vector3 (0, RotSpeed, 0));
	}
}
