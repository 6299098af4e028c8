using UnityEngine;

public class RotateObjectBoo : MonoBehaviour {
	/*------------WARNING----------------
	 * 
	 * Do not use this script for a ground enemy who has rotating speed.
	 * It'll look like they're sliding.
	 * 
	 */
	public float xspeed;
	public float yspeed;
	public float zspeed = 5;
	/// <summary>
	/// When true, rotation runs in FixedUpdate through the rigidbody, so one must be present.
	/// </summary>
	public bool isPhysics;
	
	private Rigidbody localRigi;
	
	public void Awake() 
	{
		if (rigidbody)
		{
			localRigi = rigidbody;
		}
	}
	
	// Update is called once per frame
	public void Update() 
	{
		if (!isPhysics)
		{
			// Speeds are degrees per second on each axis.
			transform.Rotate(xspeed * Time.deltaTime, yspeed * Time.deltaTime, zspeed * Time.deltaTime);
		}
	}
	
	public void FixedUpdate()
	{
		if (isPhysics)
		{
			// In FixedUpdate, deltaTime is the fixed step, so the rate matches Update mode.
			Quaternion deltaRotation = Quaternion.Euler(xspeed * Time.deltaTime, yspeed * Time.deltaTime, zspeed * Time.deltaTime);
        	localRigi.MoveRotation(localRigi.rotation * deltaRotation);
		}
	}
}
