/*
 * Homes on the player each frame at speed units per second; on touching a collider with a
 * FixedJoint, removes only that joint component.
 */
using System;
using UnityEngine;

[Serializable]
public class PalaceBullet : MonoBehaviour 
{
	public int speed = 1;
	
	// Update is called once per frame
	public void Update () 
	{
        if (Player.player)
        {
            transform.LookAt(Player.player.transform);
		    transform.Translate(speed * Vector3.forward * Time.deltaTime);
        }
	}
	
	public void OnTriggerEnter(Collider other)
	{
		var hitObject = other.GetComponent<FixedJoint>();

		if(hitObject)
		{
			Destroy(hitObject);
		}
	}
}
