/*
 * Acts as a trigger hand that hands any Ledge it touches to the parent's Player through ledgeLand.
 * Like ChargeHand, it adds a kinematic Rigidbody if needed so trigger events fire. It expects a
 * Player on its parent.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]

[System.Serializable]
public class GrabHand : MonoBehaviour {

	private Player player; 
	
	public void Awake() {
		this.collider.isTrigger = true;
		
		if (!this.GetComponent<Rigidbody>()) {
			Rigidbody rb = (Rigidbody)this.gameObject.AddComponent(typeof(Rigidbody));
			rb.useGravity = false;
			rb.isKinematic = true;
		}
		
		if(!player) player = this.transform.parent.GetComponent<Player>();
	}
	
	public void OnTriggerEnter(Collider collider) {
		var ledge = collider.GetComponent<Ledge>();
		if(ledge) player.ledgeLand(ledge);
	}
}
