/*
 * Raises and spins a flame stick during the king fight. Activate resets the spin angle to
 * startingAngle, plays the raise clip and sets the spin speed, negated when negativeRotation is
 * set. The spinner hooks map to speeds 50 and 75. isUp records a raise since the last lower or
 * reset, so DeActivate plays the lowering clip only when raised and otherwise falls back to a full
 * reset.
 */
using UnityEngine;

[System.Serializable]
public class FlameStick : KingBossElement 
{
	public float startingAngle;
	public Animation anim;
	public RotateObjectBoo spin;
	public bool negativeRotation;
	public Position position;
	
	[System.Serializable]
	public enum Position
	{
		Left,
		Right
	}
	
	private bool isUp;

	public void Activate(float speed) 
	{
		isUp = true;
	    Vector3 angles = spin.transform.eulerAngles;
	    angles.z = startingAngle;
	    spin.transform.eulerAngles = angles;
    	anim.Play("FlameStickUp");
    	spin.zspeed = speed;
    	if (negativeRotation)
    		spin.zspeed *= -1f;
	}
	
	public void DeActivate()
	{
	    if (isUp) {
			isUp = false;
	    	anim.Play("FlameStickDown");
			spin.zspeed = 0;
	    } else {
	    	ResetFight();
	    }
	}
	
	public override void ResetFight()
	{
    	isUp = false;
    	Vector3 angles = spin.transform.eulerAngles;
    	angles.z = startingAngle;
    	spin.transform.eulerAngles = angles;
    	spin.zspeed = 0;
    	anim.Play("FlameStickReset");	
	}
	
	public override void SpinnersOn() 
	{
	    Activate(50f);
	}
	
	public override void SpinnersDoubleSpeed() 
	{
		Activate(75f);
	}
	
	public override void SpinnersOff() 
	{
		DeActivate();
	}
}
