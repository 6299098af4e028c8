/*
 * Fades this object and its listed parts out, then destroys it. Awake starts a wait of
 * timeToWaitBeforeFading seconds (7 by default), after which Update lowers each alpha by fadeSpeed
 * per second. FadeOutNow starts fading at once. A wait of zero never starts fading on its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class Debris : MonoBehaviour
{
	public GameObject[] partsOfThisDebris = default(GameObject[]);

	public int timeToWaitBeforeFading = default(int);

	private bool fadeOut = default(bool);

	private float fadeSpeed = default(float);

	public Debris()
	{
		timeToWaitBeforeFading = 7;
	}

	public void Start()
	{
	}

	public void Awake()
	{
		fadeOut = false;
		StartCoroutine(FadeOutWait());
		fadeSpeed = 0.5f;
	}

	public void Update()
	{
		if (fadeOut)
		{
			GameObject[] parts = partsOfThisDebris;
			for (int i = 0; i < parts.Length; i++)
			{
				float partAlpha = parts[i].renderer.material.color.a - fadeSpeed * Time.deltaTime;
				Color partColor = parts[i].renderer.material.color;
				partColor.a = partAlpha;
				parts[i].renderer.material.color = partColor;
			}
			float ownAlpha = base.renderer.material.color.a - fadeSpeed * Time.deltaTime;
			Color ownColor = base.renderer.material.color;
			ownColor.a = ownAlpha;
			base.renderer.material.color = ownColor;
			// Only this object's own alpha is checked. From full alpha at 0.5 per second, it drops
			// past 0.01 after about 1.98 seconds.
			if (!(base.renderer.material.color.a > 0.01f))
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public IEnumerator FadeOutWait()
	{
		if (timeToWaitBeforeFading != 0)
		{
			yield return new WaitForSeconds((float)timeToWaitBeforeFading);
			fadeOut = true;
		}
	}

	public void FadeOutNow()
	{
		fadeOut = true;
	}
}
