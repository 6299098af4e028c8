/*
 * When a Nikolai enters this trigger, starts the boss lever-pull at animationPoint.
 */
using UnityEngine;

public class NicoLeverPuller : MonoBehaviour {
	public Transform animationPoint;
	
	public void OnTriggerEnter(Collider col){
		Nikolai n = col.GetComponent<Nikolai>();
		if(n)Nikolas.boss.StartLevelPulled(animationPoint);
	}
}
