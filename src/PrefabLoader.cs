/*
 * Spawns prefab at this object's position and rotation on Start, then destroys itself.
 */
using UnityEngine;

public class PrefabLoader : MonoBehaviour {
	public GameObject prefab;
	
	// Use this for initialization
	void Start () 
	{
		Instantiate(prefab, this.transform.position, this.transform.rotation);
		Destroy(this.gameObject);
	}
}
