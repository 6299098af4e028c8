/*
 * Removes itself and its linked glove object at start when the saved game already records the
 * pickup named by thing. When a Player first enters the trigger, it blocks the player's walking in
 * walkDirection and destroys itself, so the block fires once.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]

[System.Serializable]
public class GlovePedestal : MonoBehaviour {
	public GameObject glove;
	public PickupThings thing;

	public PedestalWalkDirection walkDirection;
	
	public void Start() {
		SavedGame.Load(s => {
			if(thing == PickupThings.Glove && s.glove
			|| thing == PickupThings.Blink && s.blink
			|| thing == PickupThings.Suit && s.suit
			|| thing == PickupThings.Staff && s.staff) {
				Destroy(this.gameObject);
				Destroy(glove);
			}
		});
	}

	public void OnTriggerEnter(Collider other) {
		Player player = other.GetComponent<Player>();
		
		if(player) {
			if(walkDirection == PedestalWalkDirection.Right)
				player.WalkBlockedRight();
			else
				player.WalkBlockedLeft();
				
			Destroy(this.gameObject);
		}
	}
}
