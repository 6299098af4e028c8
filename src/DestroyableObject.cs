/*
 * Component whose Start and Update are empty, so it adds no behaviour.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class DestroyableObject : MonoBehaviour
{
	public DestroyableObject()
	{
	}

	public void Start()
	{
	}

	public void Update()
	{
	}
}
