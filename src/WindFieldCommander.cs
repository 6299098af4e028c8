/*
 * Controls a set of WindFields together. GustOfWinds starts them all, and Update stops them once
 * more than the given seconds of game time have passed.
 */
using System;
using UnityEngine;
[Serializable]
public class WindFieldCommander : MonoBehaviour
{
	public WindField[] windArray;
	private bool gust;
	private float gustTimer;
	private float blowTime;
	
	public void Start() {
		gust = false;
	}
	
	public void Update() {
		if(gust) {
			// Example: GustOfWinds(2) at time 10 stops the winds on the first frame after 12.
			if( (Time.time - gustTimer) > blowTime ) { //Blew long enough
				gust = false;
				StopAllWinds();
			}
		}
	}
	
	public void StartAllWinds() {
		foreach(WindField wind in windArray) {
			wind.StartWind();
		}
	}

	public void GustOfWinds(float seconds) {
		StartAllWinds();
		blowTime = seconds;
		gust = true;
		gustTimer = Time.time;
	}
	
	public void StopAllWinds() {
		foreach(WindField wind in windArray) {
			wind.StopWind();
		}
	}

	public void ResetAllWinds() {
		foreach(WindField wind in windArray) {
			wind.ResetWindField();
		}
	}
}
