/*
 * When an object enters this box trigger, spawns a particle prefab at the point on the box bounds
 * nearest the object's position. It destroys the prefab after lengthOfParticleAnimation seconds.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class SpriteAtEntry : MonoBehaviour
{
	public GameObject particleToPlayAtEntryPoint;
	public float lengthOfParticleAnimation = 5;
	public string nameToTriggerBy = "None";
	public bool triggerOnlyByName;
	
	private BoxCollider boxCollider;

	public void Awake()
	{
		boxCollider = (BoxCollider)GetComponent(typeof(BoxCollider));	
	}

	public void Update()
	{
	
	}
	
	
	public void OnTriggerEnter(Collider collider)
	{
		// Because && binds tighter than ||, a Player triggers unless triggerOnlyByName is set. Any
		// object whose name equals a non-empty nameToTriggerBy triggers either way.
		if (((Player)collider.GetComponent(typeof(Player))) && !triggerOnlyByName || collider.gameObject.name == nameToTriggerBy && nameToTriggerBy != "")
		{
			Vector3 closestPoint = boxCollider.ClosestPointOnBounds(collider.gameObject.transform.position);	
			GameObject objectInScene = (GameObject) Instantiate(particleToPlayAtEntryPoint, closestPoint, transform.rotation);
			StartCoroutine(WaitAndDestroy(objectInScene));
		}
	}
	
	public IEnumerator WaitAndDestroy(GameObject activeObject)
	{
		yield return new WaitForSeconds(lengthOfParticleAnimation);
		Destroy(activeObject);
	}
}
