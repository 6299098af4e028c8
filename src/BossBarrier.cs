/*
 * Shows or hides this object once the saved game is loaded: defeadedMode applies if the saved
 * defeated-boss flags include this boss, undefeadedMode otherwise.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class BossBarrier : MonoBehaviour
{
	public Boss boss = default(Boss);

	public bool undefeadedMode;

	public bool defeadedMode;

	public BossBarrier()
	{
	}

	public void Awake()
	{
		SavedGame.Load(delegate(SavedGameState s)
		{
			if ((s.defeatedBosses & boss) != 0)
			{
				base.gameObject.SetActive(defeadedMode);
			}
			else
			{
				base.gameObject.SetActive(undefeadedMode);
			}
		});
	}
}
