/*
 * Base for components that react to a Lethal kill. Lethal.Kill starts OnKill as a coroutine on the
 * listener, passing the killed GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public abstract class LethalListener : MonoBehaviour
{
	protected LethalListener()
	{
	}

	public abstract IEnumerator OnKill(GameObject gameObject);
}
