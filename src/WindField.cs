/*
 * Pushes rigidbodies inside its box trigger along its local up axis with acceleration
 * currentStrength, but only those carrying a component of one of the listed types. The enabled
 * collider is the on switch. StartWind enables it, optionally fading in from half strength.
 * StopWind disables it at once, or after fading back toward half.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
[RequireComponent (typeof (BoxCollider))]
public class WindField : MonoBehaviour
{
	public float strength = 30.0f;
	public List<string> triggingTypes = new List<string>();
	public bool fadeInn;
	public bool fadeOut;
	public bool startsOn;
	private bool fadeInnNow;
	private bool fadeOutNow;
	private float currentStrength;
	private Type[] _triggingTypes;
	
	public void Awake() {
		if(startsOn)
			collider.enabled = true;
		else
			collider.enabled = false;
		
		currentStrength = strength;
		_triggingTypes = this.triggingTypes.Select(
                delegate(string typeName) {
                    // Resolved once here; a name that Type.GetType cannot find gives null.
                    return Type.GetType(typeName);
                }).ToArray();
    }
	
	public void Update() {
			
		if(fadeInnNow && !(currentStrength >= this.strength)) {
			// Example: strength 30 adds 15 per second, taking 15 to 30 in one second. It can
			// overshoot slightly before the flag clears.
			currentStrength += this.strength * Time.deltaTime/2; //One second from 50% to 100%
			if(!(currentStrength <= this.strength)) { //Have reached 100%
				fadeInnNow = false;
			}
		}

		if(fadeOutNow && !(currentStrength <= (this.strength/2))) {
			currentStrength -= this.strength * Time.deltaTime/2; //One second from 100% to 50%
			// With strength 30, the fade stops below 17, two units above half.
			if(!(currentStrength >= this.strength/2+2)) { //Have (almost) reached 50%
				collider.enabled = false;
				fadeOutNow = false;
			}
		}
	}
	
	public void StartWind() {
		if(fadeInn) {
			currentStrength = strength/2;
			fadeInnNow = true;
		}else{
			currentStrength = this.strength;
			fadeInnNow = false;
		}
		fadeOutNow = false;
		collider.enabled = true;
	}
	
	public void StopWind() {
		if(fadeOut)
			fadeOutNow = true;
		else {
			collider.enabled = false;
			fadeOutNow = false;
		}
	}
		
    public void OnTriggerStay(Collider other) {
        foreach (Type triggeringType in this._triggingTypes) {
            if (other.gameObject.GetComponent(triggeringType)) {
                Vector3 force = this.transform.TransformDirection(Vector3.up);
                other.gameObject.rigidbody.AddForce(force * currentStrength, ForceMode.Acceleration);
                break;
            }
        }
    }
	
	public void ResetWindField () {
		collider.enabled = false;
		currentStrength = strength;
	}
}
