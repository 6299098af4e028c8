/*
 * Starts the boss fight on the first player entry into either of two linked triggers. Each trigger
 * disables itself and its partner, and scene exit re-arms it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class NicoStartTrigger : SceneBehaviour {
	public NicoStartTrigger otherTrigger;
	
	bool isActive = true;	
	public Nikolas nico;
	
	public void OnTriggerEnter(Collider other){
		if(isActive){
			Player player = other.GetComponent<Player>();
			if(player)
			{
				isActive = false;
				// Disarms the partner trigger so that entering it later cannot start a second
				// fight.
				otherTrigger.OtherTriggerActive();
				nico.StartBossFight();
			}
		}
	}
	
	public override void OnSceneExit () {
		isActive = true;
	}
	
	public void OtherTriggerActive(){
		isActive = false;
	}
}
