/*
 * Eases this object toward one of several indexed target transforms and steps the chosen target up
 * or down from held keys while no menu is active. Update handles key auto-repeat, then calls
 * IncreaseIndex or DecreaseIndex, which play a sound and pick the neighbouring target by its index
 * field. Each frame the position blends toward the current target using real elapsed time. Lock
 * blocks index changes until Unlock.
 */
using System;
using UnityEngine;
[Serializable]
public class EaseInMovement : MonoBehaviour
{
	[Serializable]
	public class MovementTarget
	{
		public Transform target;

		public int index;
	}

	[Serializable]
	public enum MovementState
	{
		MovingToTarget,
		AtTarget
	}

	private float updateTime;

	private MovementTarget curTarget;

	private bool locked;

	public InputType increaseIndexMovementKey;

	public InputType decreaseIndexMovementKey;

	public MovementTarget[] targets;

	public MovementTarget[] targetsWiiU;

	private MovementTarget[] _targets;

	public PBTrigger increaseSound;

	public PBTrigger decreaseSound;

	public PBTrigger increaseSoundTooFar;

	public PBTrigger decreaseSoundTooFar;

	private bool holdingKey;

	private float holdingTime;

	private bool repeating;

	private bool repeating_fast;

	private readonly float shortRepeatTime = 0.25f;
	private readonly float longRepeatTime = 0.7f;

	public void Awake()
	{
		_targets = targets;
		// The first array element is the starting target, whatever its index field says.
		curTarget = _targets[0];
	}

	public void Start()
	{
	}

	public void Update()
	{
		if (MenuPrefabLoader.loader == null || !MenuPrefabLoader.loader.activeMenu)
		{
			bool key = TeslagradInput.GetKey(increaseIndexMovementKey);
			bool key2 = TeslagradInput.GetKey(decreaseIndexMovementKey);
			if (key && !key2)
			{
				// The first press fires at once; holding fires again after 0.7 s, then every 0.25
				// s.
				repeating = (holdingTime + ( repeating_fast ? shortRepeatTime : longRepeatTime) < Time.realtimeSinceStartup);
				
				if (!holdingKey || repeating)
				{
					repeating_fast = holdingKey;
					holdingKey = true;
					holdingTime = Time.realtimeSinceStartup;
					
					IncreaseIndex();
				}
			}
			else if (key2)
			{
				repeating = (holdingTime + ( repeating_fast ? shortRepeatTime : longRepeatTime) < Time.realtimeSinceStartup);
				if (!holdingKey || repeating)
				{
					repeating_fast = holdingKey;
					holdingKey = true;
					holdingTime = Time.realtimeSinceStartup;
					DecreaseIndex();
				}
			}
			else
			{
				// Releasing both keys resets repeat, so the next press fires immediately.
				holdingKey = repeating = repeating_fast = false;
			}
		}
		// The share of the gap kept is 0.0008 per second, independent of frame rate: with 0.5 s
		// elapsed, t is about 0.028.
		base.transform.position = Vector3.Lerp(curTarget.target.position, base.transform.position, Mathf.Pow(0.0008f, Time.realtimeSinceStartup - updateTime));
		updateTime = Time.realtimeSinceStartup;
	}

	private MovementTarget GetTargetWithIndex(int index)
	{
		MovementTarget[] array = _targets;
		foreach (MovementTarget movementTarget in array)
		{
			if (movementTarget.index == index)
			{
				return movementTarget;
			}
		}
		return null;
	}

	public int GetCurrentIndex()
	{
		return curTarget.index;
	}

	public void IncreaseIndex()
	{
		if (!locked)
		{
			// Indices are assumed to run from 0 to Length-1; a missing index makes the lookup
			// return null.
			if (curTarget.index == _targets.Length - 1)
			{
				increaseSoundTooFar.PushButton();
			}
			else
			{
				increaseSound.PushButton();
				curTarget = GetTargetWithIndex(curTarget.index + 1);
			}
		}
	}

	public void DecreaseIndex()
	{
		if (!locked)
		{
			if (curTarget.index == 0)
			{
				decreaseSoundTooFar.PushButton();
			}
			else
			{
				decreaseSound.PushButton();
				curTarget = GetTargetWithIndex(curTarget.index - 1);
			}
		}
	}

	public void Lock()
	{
		locked = true;
	}

	public void Unlock()
	{
		locked = false;
	}
}
