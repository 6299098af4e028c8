/*
 * Counts trigger entries and each frame reveals the activation bar that matches the count; at four
 * it shows the last bar and plays the "bridge" clip.
 */
using UnityEngine;

[System.Serializable]
public class AlternatingCurrent : MonoBehaviour {
	private float counter = 0;
	
	public GameObject AnimationContainer;
	public GameObject CollisionTarget;

	public GameObject ActivationBar1;
	public GameObject ActivationBar2;
	public GameObject ActivationBar3;
	public GameObject ActivationBar4;

	public void OnTriggerEnter(Collider CollisionTarget){
		// This check lets counter reach 5. At 5 no branch in Update matches, so the "bridge" clip
		// is no longer restarted every frame.
		if(counter <= 4){
		counter = counter + 1;
		}
	}
	
	public void Update () {
		if (counter == 1){
			ActivationBar1.renderer.enabled=true;
		}
		if (counter == 2){
			ActivationBar2.renderer.enabled=true;
		}
		if (counter == 3){
			ActivationBar3.renderer.enabled=true;
		}
		if (counter == 4){
			AnimationContainer.animation.Play("bridge");
			ActivationBar4.renderer.enabled=true;
		}
	}
}
