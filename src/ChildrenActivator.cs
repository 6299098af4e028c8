/*
 * Activate and Deactivate set every GameObject in children active or inactive together; other
 * objects are left untouched.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class ChildrenActivator : MonoBehaviour
{
	public List<GameObject> children = new List<GameObject>();

	public void Deactivate()
	{
		foreach (GameObject child in children)
		{
			child.SetActive(false);
		}
	}

	public void Activate()
	{
		foreach (GameObject child in children)
		{
			child.SetActive(true);
		}
	}
}
