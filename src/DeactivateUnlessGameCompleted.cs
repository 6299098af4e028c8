/*
 * Hides its object when the loaded saved game reports that the game is not yet complete.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class DeactivateUnlessGameCompleted : MonoBehaviour
{
	public DeactivateUnlessGameCompleted()
	{
	}

	public void Awake()
	{
		SavedGame.Load(delegate(SavedGameState s)
		{
			if (!s.gameComplete)
			{
				base.gameObject.SetActive(false);
			}
		});
	}
}
