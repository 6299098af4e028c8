/*
 * Sets the light's intensity from how far this object turned about z since the last frame, times
 * 100, deltaTime and multiplier (5 by default).
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class Dynamo : MonoBehaviour
{
	public Light lightToChange = default(Light);

	public float multiplier = default(float);

	private float lastZRot = default(float);

	public Dynamo()
	{
		multiplier = 5f;
	}

	public void Start()
	{
	}

	public void Update()
	{
		float intensity = System.Math.Abs(base.transform.eulerAngles.z - lastZRot) * 100 * Time.deltaTime * multiplier;
		lightToChange.intensity = intensity;
		lastZRot = base.transform.eulerAngles.z;
	}
}
