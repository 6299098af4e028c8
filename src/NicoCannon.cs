/*
 * Spawns bullets from a spawn point at a fixed rate while firing is enabled. When lookAtPlayer is
 * set, it also turns to face the player.
 */
using UnityEngine;
using System.Collections;

public class NicoCannon : MonoBehaviour {
	public GameObject bullet;	
	public float bulletSpeed = 10;
	public Transform bulletSpawnPoint;
	public float bulletFrequency;
	
	public bool lookAtPlayer;
	
	
	bool canFire;
	public bool debugStartsOn = true;
	public void Awake(){
		if(debugStartsOn){
			canFire = true;
			// Each call to BulletLoop starts its own chain, so calling StartFiring while already
			// firing adds a second chain.
			StartCoroutine(BulletLoop());
		}
	}
	
	public void StartFiring(){
		canFire = true;
		StartCoroutine(BulletLoop());
	}
	
	public void StopFiring(){
		canFire = false;
	}
	
	public IEnumerator BulletLoop () {
		// Waits 1/bulletFrequency seconds first; a frequency of 2 gives one bullet every 0.5 s.
		yield return new WaitForSeconds(1/bulletFrequency);
		// canFire is checked only after the wait, so StopFiring ends the chain at its next tick.
		if(canFire){
			
			var newBullet = (GameObject)GameObject.Instantiate(bullet, bulletSpawnPoint.position, bulletSpawnPoint.rotation);
			// Pushes the bullet along the spawn point's local right axis.
			newBullet.rigidbody.AddForce(bulletSpawnPoint.TransformDirection(Vector3.right) * bulletSpeed);
			StartCoroutine(BulletLoop());
		}
	}
	
	
	public void Update(){
		if(lookAtPlayer && canFire)
			if(Player.player)transform.LookAt(Player.player.transform, Vector3.up);
	}
}
