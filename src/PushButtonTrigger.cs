/*
 * Trigger volume that fires when the player enters, or in name mode when an object with an exactly
 * matching name enters. Firing plays the optional button's PushDown animation and plays the named
 * animation on one random entry or on all of objectsThatMove. It then activates and deactivates
 * the listed objects. fireOnce blocks later entries through isAbleToPlay, and destroyAfterFireOnce
 * removes the whole GameObject after the first firing.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class PushButtonTrigger : MonoBehaviour
{
	public GameObject button;
	public GameObject[] objectsThatMove;
	public GameObject[] objectsThatActivate;
	public GameObject[] objectsThatDeactivate;
	public bool fireOnce;

	public bool triggerByNameInsteadOfByPlayer;
	public string nameToTriggerByIfTriggerByName = string.Empty;

	public string nameOfAnimationToPlay = "Move";

	public bool useEx2DAnimationInsteadOfUnityAnimation;

	public bool chooseRandomThingToMove;

	public bool destroyAfterFireOnce;

	private System.Random rand;
	private bool isAbleToPlay;

	public void Awake()
	{
		rand = new System.Random();
		isAbleToPlay = true;
	}

	public void OnTriggerEnter(Collider collider)
	{
		Player player = collider.GetComponent<Player>();
		GameObject other = collider.gameObject;
		// In name mode the Player check is ignored, so a player whose name doesn't match will not
		// fire it.
		if (isAbleToPlay && ((player && !triggerByNameInsteadOfByPlayer) || (triggerByNameInsteadOfByPlayer && other.name == nameToTriggerByIfTriggerByName)))
		{
			if (button)
			{
				button.animation.Play("PushDown");
			}

			if (chooseRandomThingToMove)
			{
				// The upper bound of Next is exclusive, so a length of 3 yields 0, 1 or 2.
				int i = rand.Next(0, objectsThatMove.Length);

				if (useEx2DAnimationInsteadOfUnityAnimation)
				{
					(objectsThatMove[i].GetComponent(typeof(exSpriteAnimation)) as exSpriteAnimation).Play(nameOfAnimationToPlay);
				}
				else
				{
					objectsThatMove[i].animation.Play(nameOfAnimationToPlay);
				}
			}
			else if (objectsThatMove != null)
			{
				for (int i = 0; i < objectsThatMove.Length; i++)
				{
					if (useEx2DAnimationInsteadOfUnityAnimation)
					{
						(objectsThatMove[i].GetComponent(typeof(exSpriteAnimation)) as exSpriteAnimation).Play(nameOfAnimationToPlay);
					}
					else
					{
						objectsThatMove[i].animation.Play(nameOfAnimationToPlay);
					}
				}
			}

			if (objectsThatActivate != null)
			{
				for (int i = 0; i < objectsThatActivate.Length; i++)
				{
					objectsThatActivate[i].SetActive(true);
				}
			}

			if (objectsThatDeactivate != null)
			{
				for (int i = 0; i < objectsThatDeactivate.Length; i++)
				{
					objectsThatDeactivate[i].SetActive(false);
				}
			}

			if (fireOnce)
			{
				isAbleToPlay = false;
			}

			if (destroyAfterFireOnce)
			{
				// Runs whether or not fireOnce is set, so this flag alone also limits the trigger
				// to a single firing.
				GameObject.Destroy(gameObject);
			}
		}
	}
}
