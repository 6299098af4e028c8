/*
 * Exposes public parameterless methods that each either call nico.NewShot or play one fixed clip
 * name on a referenced Animation or exSpriteAnimation. Each method takes no arguments, so it can
 * be wired up by name. The clip names are hard-coded, so each must exist on its target component,
 * or that call will not play it.
 */
using UnityEngine;

public class NicoAnimEventLink : MonoBehaviour
{
	public Nikolas nico;
	public Animation locker;
	
	public Animation gun;
	
	public exSpriteAnimation[] switches;
	
	public Animation[] curcuitlamps;
	
	public Animation gunpickupfloor;
	public Animation gundropfloor;
	
	public exSpriteAnimation powerchord;
	
	public void FireShotRed()
	{
		// Red shots pass true to NewShot, and blue shots pass false.
		nico.NewShot(true);
	}
	public void FireShotBlue()
	{
		nico.NewShot(false);
	}
	public void OpenLocker()
	{
		locker.Play("locker open");
	}
	public void GunPickup()
	{
		gun.Play("gunpickup");
	}
	
	public void Switch(){
		// Plays the same clip on every switch at once.
		foreach(exSpriteAnimation s in switches)
			s.Play("flipswitch");
	}
	public void CurcuitLamp(){
		foreach(Animation l in curcuitlamps)
			l.Play("lightson");
	}
	public void GunPickUpFloor(){	
		gunpickupfloor.Play("gunpickupfloor");
	}
	public void GunDropFloor(){
		gundropfloor.Play("gundropfloor");
	}
	
	/// <summary>
	/// The same powerchord sprite animation plays each pickup, firing, drop, grab and idle clip, so
	/// each call replaces whatever clip it was playing.
	/// </summary>
	public void PowerChordPickup(){
		powerchord.Play("Pickup");
	}
	public void FireBlueA(){
		powerchord.Play("fireABlue");
	}
	public void FireBlueB(){
		powerchord.Play("fireBBlue");
	}
	public void FireBlueC(){
		powerchord.Play("fireCBlue");
	}
	public void FireRedA(){
		powerchord.Play("fireARed");
	}
	public void FireRedB(){
		powerchord.Play("fireBRed");
	}
	public void FireRedC(){
		powerchord.Play("fireCRed");
	}
	public void GunDrop(){
		powerchord.Play("Drop");
	}
	public void GunGrab(){
		powerchord.Play("Grab");
	}
	public void GunIdle(){
		powerchord.Play("Idle");
	}
}
