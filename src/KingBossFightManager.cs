/*
 * Coordinates the king fight by broadcasting fight events to every element in bossFightElements,
 * in array order. A static field holds the live instance. The first Player to enter the required
 * box collider starts the fight once. ResetFight runs on scene init and exit, clears that latch
 * and resets each element, so entering the scene again allows a new start. The other event methods
 * are plain broadcasts, and StartMusic switches the ambience.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[Serializable]
public class KingBossFightManager : SceneBehaviour
{
	public bool startAtEnd;

	public AmbienceTrigger musicTrigger;

	public AmbienceTrigger[] musicStoppers;

	public KingBossElement[] bossFightElements;

	/// <summary>
	/// The last instance to wake becomes manager; OnDestroy clears it only while it still points
	/// here, so a newer manager survives the destruction of an older one.
	/// </summary>
	[NonSerialized]
	public static KingBossFightManager manager;

	/// <summary>
	/// Latches after the first player entry, so later trigger contacts don't restart the fight.
	/// </summary>
	private bool fightStarted;

	public virtual void Awake()
	{
		KingBossFightManager.manager = this;
	}

	public virtual void OnDestroy()
	{
		if (KingBossFightManager.manager == this)
		{
			KingBossFightManager.manager = null;
		}
	}

	/// <summary>
	/// Resets the elements in array order; for example, box detectors clear hasStaff, blackouts
	/// jump to alpha 0, and the large energy attack rewinds and cancels its waves.
	/// </summary>
	public virtual void ResetFight()
	{
		this.fightStarted = false;
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].ResetFight();
			i = i + 1;
		}
	}

	/// <summary>
	/// Entering the scene does nothing; the fight starts only through the trigger.
	/// </summary>
	public override void OnSceneEnter()
	{
	}

	public override void OnSceneExit()
	{
		this.ResetFight();
	}

	public override void OnSceneInit()
	{
		this.ResetFight();
	}

	public virtual void OnTriggerEnter(Collider col)
	{
		// GetComponent checks only the entering collider's own object, so the Player component
		// must sit on that same object; other colliders are ignored.
		Player player = col.GetComponent<Player>();
		if (player && !this.fightStarted)
		{
			this.fightStarted = true;
			// The startAtEnd shortcut works only in the editor: it skips StartFight on every
			// element and calls QuickDeath on the elements that carry a King component.
			if (this.startAtEnd && Application.isEditor)
			{
				int i = 0;
				KingBossElement[] bossFightElements = this.bossFightElements;
				while (i < bossFightElements.Length)
				{
					King king = bossFightElements[i].GetComponent<King>();
					if (king)
					{
						king.QuickDeath();
					}
					i = i + 1;
				}
			}
			else
			{
				int j = 0;
				KingBossElement[] bossFightElements2 = this.bossFightElements;
				while (j < bossFightElements2.Length)
				{
					bossFightElements2[j].StartFight();
					j = j + 1;
				}
			}
		}
	}

	public virtual void StartMusic()
	{
		this.musicTrigger.TrigStart(false);
		int i = 0;
		AmbienceTrigger[] musicStoppers = this.musicStoppers;
		while (i < musicStoppers.Length)
		{
			musicStoppers[i].TrigStop(false);
			i = i + 1;
		}
	}

	public virtual void StartStageOne()
	{
	}

	/// <summary>
	/// Like each broadcast below, this calls the hook on every element synchronously and in array
	/// order; elements that don't override the hook do nothing.
	/// </summary>
	public virtual void StartStageTwo()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].StartStageTwo();
			i = i + 1;
		}
	}

	public virtual void StartStageThree()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].StartStageThree();
			i = i + 1;
		}
	}

	public virtual void CrownDead()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].CrownDead();
			i = i + 1;
		}
	}

	/// <summary>
	/// KingBossBlackout fades out its non-treasure instances on this event.
	/// </summary>
	public virtual void KingDead()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].KingDead();
			i = i + 1;
		}
	}

	public virtual void ChargeAttackStart()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].ChargeAttackStart();
			i = i + 1;
		}
	}

	public virtual void ChargeAttackFinnish()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].ChargeAttackFinnish();
			i = i + 1;
		}
	}

	public virtual void LargeEnergyAttackStart()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].LargeEnergyAttackStart();
			i = i + 1;
		}
	}

	public virtual void SpinnersOn()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].SpinnersOn();
			i = i + 1;
		}
	}

	public virtual void SpinnersDoubleSpeed()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].SpinnersDoubleSpeed();
			i = i + 1;
		}
	}

	public virtual void SpinnersOff()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].SpinnersOff();
			i = i + 1;
		}
	}

	public virtual void KingEscalateLeft1()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].KingEscalateLeft1();
			i = i + 1;
		}
	}

	public virtual void KingEscalateLeft2()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].KingEscalateLeft2();
			i = i + 1;
		}
	}

	public virtual void KingEscalateRight1()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].KingEscalateRight1();
			i = i + 1;
		}
	}

	public virtual void KingEscalateRight2()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].KingEscalateRight2();
			i = i + 1;
		}
	}

	public virtual void KingEscalationReset()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].KingEscalationReset();
			i = i + 1;
		}
	}

	/// <summary>
	/// KingBossBlackout fades out only its treasure instance on this event.
	/// </summary>
	public virtual void CrownPickedUp()
	{
		int i = 0;
		KingBossElement[] bossFightElements = this.bossFightElements;
		while (i < bossFightElements.Length)
		{
			bossFightElements[i].CrownPickedUp();
			i = i + 1;
		}
	}
}
