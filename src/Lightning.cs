/*
 * Fades a lightning piece out. Awake starts a coroutine that lowers the material's alpha by 0.06
 * every 0.03 s, so an opaque piece reaches zero after about 17 steps, or roughly half a second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class Lightning : MonoBehaviour
{
	public Transform startPointMiddle;

	private Renderer ourRenderer;

	public void Awake()
	{
		ourRenderer = (Renderer)((Component)this).GetComponent<Renderer>();
		StartCoroutine(RotateAlongYAxis());
	}

	public IEnumerator RotateAlongYAxis()
	{
		while (true)
		{
			// Reading renderer.material gives this renderer its own material instance, so pieces
			// sharing the prefab's material are not touched.
			Color fadedColor = ourRenderer.material.color;
			fadedColor.a -= 0.06f;
			Renderer boltRenderer = ourRenderer;
			Color newColor = ourRenderer.material.color;
			newColor.a = fadedColor.a;
			boltRenderer.material.color = newColor;
			yield return new WaitForSeconds(0.03f);
		}
	}
}
