using System;

using UnityEngine;

/**
 * Antingen trigger detta objekt knappen när nyckeln träffar det, eller så
 * laddar det om knappen (Recharge).
 */
[Serializable]
public class SpringButtonLimit : MonoBehaviour {
	
	public SpringButtonLimitMode mode;

	SpringButton parent;
	
	public void Awake() {
		parent = transform.parent.GetComponent<SpringButton>();
	}

	/// <summary>
	/// Only collisions with a SpringButtonKey count; Recharge reloads the button, any other mode
	/// triggers it.
	/// </summary>
	public void OnCollisionEnter(Collision collision) {
		if (parent && collision.gameObject.GetComponent<SpringButtonKey> ()) {
			if (mode == SpringButtonLimitMode.Recharge)
				parent.Reload();
			else
				parent.Trig();
		}
	}
	
}
