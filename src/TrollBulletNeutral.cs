/*
 * Bullet that is nudged toward a constant speed every physics step, grows on each wall hit and
 * explodes after enough of them; touching a player kills them.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TrollBulletNeutral : MonoBehaviour {
	public float speed;
	public float impact;
	private bool ready;

	// Use this for initialization
	public void  Start (){
		ready = true;
	}
	
	public void FixedUpdate(){
		

		Vector3 prevVelocity = rigidbody.mass * rigidbody.velocity;
		Vector3 newVelocity = rigidbody.velocity;

		newVelocity.Normalize();

		Vector3 finalVelocity = newVelocity * speed;

		// This is the force that would bring momentum to mass * speed along the current heading in
		// one step, and only a fifth of it is applied. Example: mass 1, speed 10 and velocity 5 at
		// a 0.02 s step give 250, so 50 is applied.
		Vector3 force = (finalVelocity * rigidbody.mass - prevVelocity) / Time.fixedDeltaTime;

		Vector3 finalForce = force * .2f;
		
		rigidbody.AddForce(finalForce);
	
	}
	public IEnumerator OnCollisionEnter(Collision collisionInfo){
		Autotile wall = collisionInfo.gameObject.GetComponent < Autotile > ();
		if(wall && ready){

			// ready ignores wall hits for 0.2 s after each one. With impact starting at 0, hits
			// one to five each add 0.7 to the x and y scale, and the sixth explodes the bullet.
			impact++;
			
			if(impact<=5){
				transform.localScale = transform.localScale + new Vector3(.7f, .7f, 0);
			}

			if(impact>5){
				Impact();
			}

			ready = false;
			yield return new WaitForSeconds(.2f);
			ready = true;
		}
		Player player=collisionInfo.gameObject.GetComponent<Player>();
		if(player){
			Kill(player);
		}
	}
	public void Kill (Player player){
		player.Die(CauseOfDeath.KillZone);
	}

	public void Impact(){
		StartCoroutine (Exploder());
	}

	public void Explode(){
		StartCoroutine (Exploder());
	}

	public IEnumerator Exploder(){
		rigidbody.isKinematic=true;
		yield return new WaitForSeconds(.4f);
		Destroy(gameObject);
	}
}
