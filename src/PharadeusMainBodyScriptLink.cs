/*
 * Relays calls on this object to the linked Pharadeus one for one. Each method forwards to a
 * single boss method with no arguments and no checks, so calls made on the main body object reach
 * the boss.
 */
using System;
using UnityEngine;

[Serializable]
public class PharadeusMainBodyScriptLink : MonoBehaviour {
	public Pharadeus bird;
	
	public void SpawnEgg () {
		bird.EggBomb();
	}
	
	public void LayEggSound () {
		bird.EggLaySound();
	}
	
	public void Lightning () {
		bird.FireLightning();
	}
	
	public void Beam () {
		bird.SpawnBeam();
	}
	
	public void BeamSpawnSound () {
		bird.SpawnBeamSound();
	}
	
	public void OpenHatch () {
		bird.OpenBottomHatch();
	}
	
	public void PeckCage () {
		bird.PeckCage();
	}
	
	public void FootStomp () {
		bird.FootStomp();
	}

	public void PainedHowl () {
		bird.PainedHowl();
	}
	
	public void StartScream () {
		bird.StartScream();
	}
	
	public void ClawSound () {
		bird.ClawSound();
	}
	
	public void StartClankSound () {
		bird.StartClankSound();
	}
}
