/*
 * Hides its object once the saved game lists this barrier among the open ones; otherwise it is
 * left as it is.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class DeactivateIfBarrierOpen : MonoBehaviour
{
	public Barrier barrier = default(Barrier);

	public DeactivateIfBarrierOpen()
	{
	}

	public void Awake()
	{
		SavedGame.Load(delegate(SavedGameState s)
		{
			if ((s.openBarriers & barrier) != 0)
			{
				base.gameObject.SetActive(false);
			}
		});
	}
}
