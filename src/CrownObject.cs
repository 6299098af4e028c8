using UnityEngine;

[System.Serializable]
public class CrownObject : MonoBehaviour {
	
	[System.NonSerialized]
	protected static CrownObject crown;
	
	public Transform otherCrownObject;
	
	/*
	Problem: Each crown is placed in the scene.
	we only want one to be picked, so the first one
	to notify that the crown has been caught becomes
	the crown.
	
	A crown is only picked when the trigger is on
	the appropriated side
	*/
	
	public void OnTriggerStay(Collider collider) {
		Player player = collider.GetComponent<Player>();
		
		// Picked only when the player faces the crown from the correct side relative to the other
		// crown; the first crown to fire becomes the static crown.
		if(!crown && player && (player._turnedLeft() == (this.transform.position.x > otherCrownObject.transform.position.x))) {
			crown = this;
			// The picked object is two levels up, so the crown must sit two levels under the
			// object to carry.
			player.PickUpCrown(this.transform.parent.parent.gameObject);
			KingBossFightManager.manager.CrownPickedUp();
		}
		
	}
}
