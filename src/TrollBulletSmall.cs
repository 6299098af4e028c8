/*
 * Bullet that is nudged toward a constant speed every physics step, kills any player it collides
 * with and destroys itself after liveTime seconds.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrollBulletSmall : MonoBehaviour {
	public float speed;
	public float liveTime;
	

	// Use this for initialization
	public void  Start (){
		StartCoroutine(LifeTimer());
	}
	
	public void FixedUpdate(){
		
		// Applies a fifth of the force needed to bring momentum to mass * speed along the current
		// heading.
		Vector3 prevVelocity = rigidbody.mass * rigidbody.velocity;
		Vector3 newVelocity = rigidbody.velocity;

		newVelocity.Normalize();

		Vector3 finalVelocity = newVelocity * speed;

		Vector3 force = (finalVelocity * rigidbody.mass - prevVelocity) / Time.fixedDeltaTime;

		Vector3 finalForce = force * .2f;
		
		rigidbody.AddForce(finalForce);
	}

	/// <summary>
	/// There is no yield here, so the whole body runs when called and null is returned.
	/// </summary>
	public IEnumerator OnCollisionEnter(Collision collisionInfo){

		Player player=collisionInfo.gameObject.GetComponent<Player>();
		if(player){
			Kill(player);
		}
		return null;
	}
	public void Kill (Player player){
		player.Die(CauseOfDeath.KillZone);
	}

	public IEnumerator LifeTimer(){
		yield return new WaitForSeconds(liveTime);
		Destroy(gameObject);
	}
}
