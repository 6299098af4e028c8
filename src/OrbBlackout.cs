/*
 * Fades this renderer's material alpha over fadeInSeconds or fadeOutSeconds and plays the gate
 * animations for the orb fight. StartFight begins the fade from 0, and ResetFight snaps it back to
 * 0.
 */
using UnityEngine;
using System;

[System.Serializable]
public class OrbBlackout : MonoBehaviour 
{
	[System.NonSerialized]
	public static OrbBlackout instance;
	public float fadeInSeconds = 2;
	public float fadeOutSeconds = 2;
	
	public Animation gate;
	private Material currentMat;
	float currentAlpha = 1;
	bool fade = false;
	bool fadeOut = false;
	
	public void Awake ()
	{
		// Keeps the renderer's material instance, so alpha changes affect only this renderer.
		currentMat = GetComponent<Renderer>().material;
		instance = this;
	}

	public void OnDestroy()
	{
		if (instance == this)
		{instance = null;}
	}

	public void ResetFight()
	{
		fade = false;
		fadeOut = false;
		currentAlpha = 0;
		SetAlpha(0);
		gate.Play("GorbGateReset");
	}
	
	public void StartFight()
	{
		currentAlpha = 0;
		fade = true;
		fadeOut = false;
		gate.Play("GorbGateClose");
	}
	
	public void Update ()
	{
		if (fade)
		{
			// With fadeInSeconds 2, alpha gains 0.5 per second and reaches 1 after two seconds;
			// the value is not clamped.
			currentAlpha += Time.deltaTime / fadeInSeconds;
			SetAlpha(currentAlpha);
			if (currentAlpha >= 1)
				fade = false;
		}
		
		if (fadeOut)
		{
			currentAlpha -= Time.deltaTime / fadeOutSeconds;
			SetAlpha(currentAlpha);
			if (currentAlpha <= 0)
				fadeOut = false;
		}
	}

	public void SetAlpha(float val)
	{
		Color col = currentMat.color;
		col.a = val;
		currentMat.color = col;
	}
}
