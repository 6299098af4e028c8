/*
 * Moves the target to this object's position plus offset when a BoxBaseButton activates it. After
 * waitSeconds it runs a callback that resets that button so it can be pressed again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class BoxBase : MonoBehaviour, CustomDepth
{
	public GameObject target = default(GameObject);

	public Vector3 offset = new Vector3((float)0, (float)0, (float)0);

	public float waitSeconds = 2.5f;

	protected bool resting = default(bool);

	public BoxBase()
	{
	}

	public IEnumerator moveAndDeactivateAndWaitAndActivate(ICallable andThen)
	{
		// resting stays true for the whole wait and is cleared only after the callback has run.
		resting = true;
		target.transform.position = base.transform.position + offset;
		yield return new WaitForSeconds(waitSeconds);
		andThen.Call(new object[0]);
		resting = false;
	}

	public void activate(BoxBaseButton button)
	{
		StartCoroutine(moveAndDeactivateAndWaitAndActivate(new ButtonResetCallable(button)));
	}

	public float Depth()
	{
		// Fixed depth value returned for the CustomDepth interface.
		return -0.501f;
	}

	private class ButtonResetCallable : ICallable
	{
		private readonly BoxBaseButton button;

		public ButtonResetCallable(BoxBaseButton button)
		{
			this.button = button;
		}

		public object Call(object[] args)
		{
			button.reset();
			return null;
		}
	}
}
