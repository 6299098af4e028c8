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
		// The material property gives this renderer its own material copy, so fading one bolt
		// leaves the others unchanged.
		ourRenderer = (Renderer)((Component)this).GetComponent<Renderer>();
		StartCoroutine(RotateAlongYAxis());
	}

	/// <summary>
	/// Lowers alpha by 0.06 every 0.03 s, so a full bolt is gone after about 17 steps, roughly half
	/// a second. Alpha keeps going below zero.
	/// </summary>
	public IEnumerator RotateAlongYAxis()
	{
		while (true)
		{
			Color color = ourRenderer.material.color;
			color.a -= 0.06f;
			Renderer renderer = ourRenderer;
			Color color2 = ourRenderer.material.color;
			color2.a = color.a;
			renderer.material.color = color2;
			yield return new WaitForSeconds(0.03f);
		}
	}
}
