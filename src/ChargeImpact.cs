/*
 * Plays the sprite's "impact" clip on start, then destroys the object once the clip's length has
 * passed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ChargeImpact : MonoBehaviour{
	public IEnumerator Start(){
		exSpriteAnimation animations = GetComponent<exSpriteAnimation>() as exSpriteAnimation;
		animations.Play("impact");
		yield return new WaitForSeconds(animations.GetAnimation("impact").length);
		Destroy(this.gameObject);
	}
}
