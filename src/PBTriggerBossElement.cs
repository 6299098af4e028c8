/*
 * Boss element that turns one chosen fight event into a button press. Every override checks
 * whether its event equals condition and, if so, calls OnPushButton on each IPBListener component
 * on the same GameObject. All other events are ignored, so one instance relays exactly one kind of
 * event.
 */
using UnityEngine;
using System.Collections.Generic;
	
[System.Serializable]
public class PBTriggerBossElement : KingBossElement {
	
	public enum TriggerCondition {
		Reset,
		StartFight,
		StartStageOne,
		StartStageTwo,
		StartStageThree,
		CrownDead,
		KingDead,
		ChargeAttackStart,
		ChargeAttackFinnish,
		LargeEnergyAttackStart,
		CrownPickedUp
	}
	
	public TriggerCondition condition;


	private List<IPBListener> listeners;
	
	/// <summary>
	/// The list is created in the constructor so it exists before Awake fills it; a PushButton
	/// before Awake finds it empty and does nothing.
	/// </summary>
	public PBTriggerBossElement() {
		listeners = new List<IPBListener>();
	}
	
	
	/// <summary>
	/// Listeners are collected once, so components added later are not notified.
	/// </summary>
	public void Awake () {
		var behaviours = GetComponents<MonoBehaviour>();
		for (var i = 0; i < behaviours.Length; i++)
			if (behaviours[i] is IPBListener)
				listeners.Add (behaviours[i] as IPBListener);
	}
	
	
	public void PushButton () {
		foreach (IPBListener listener in listeners) listener.OnPushButton ();
	}
	
	public override void ResetFight () {
		if (condition == TriggerCondition.Reset)
			PushButton ();
	}

	public override void StartFight () {
		if (condition == TriggerCondition.StartFight)
			PushButton ();
	}
	
	public override void StartStageOne () {
		if (condition == TriggerCondition.StartStageOne)
			PushButton ();
	}
	
	public override void StartStageTwo () { 
		if (condition == TriggerCondition.StartStageTwo)
			PushButton ();
	}
	
	public override void StartStageThree () {
		if (condition == TriggerCondition.StartStageThree)
			PushButton ();
	}
	
	public override void CrownDead () {
		if (condition == TriggerCondition.CrownDead)
			PushButton ();
	}
	
	public override void KingDead () {
		if (condition == TriggerCondition.KingDead)
			PushButton ();
	}
	
	public override void ChargeAttackStart () {
		if (condition == TriggerCondition.ChargeAttackStart)
			PushButton ();
	}
	
	public override void ChargeAttackFinnish () {
		if (condition == TriggerCondition.ChargeAttackFinnish)
			PushButton ();
	}
	
	public override void LargeEnergyAttackStart () {
		if (condition == TriggerCondition.LargeEnergyAttackStart)
			PushButton ();
	}
	
	public override void CrownPickedUp () {
		if (condition == TriggerCondition.CrownPickedUp)
			PushButton ();
	}

}
