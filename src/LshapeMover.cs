using System;
using UnityEngine;

/// <summary>
/// Plays the RotateLshape animation when any collider with a Tag component enters; it can replay on
/// every entry.
/// </summary>
[Serializable]
public class LshapeMover : MonoBehaviour {
	
	public GameObject lshape;

	public LshapeMover(){}

	// Use this for initialization
	public void Start () {}
	
	// Update is called once per frame
	public void Update () {}

	public void OnTriggerEnter(Collider other){
		Tag tag = other.GetComponent(typeof(Tag)) as Tag;
		if (tag) {
			lshape.animation.Play("RotateLshape");
		}
	}
} 
