/*
 * Sets target.disabled on the first-player-enter callback, and clears it on both the last-escape
 * and last-death callbacks.
 */
using System;

[Serializable]
public class AmbienceTriggerDisablerArea : BasicPlayerArea {
	public AmbienceTrigger target;
	
	public override
	void OnFirstPlayerEnter()
	{
		target.disabled = true;	
	}
	public override
	void OnLastPlayerEscaped()
	{
		target.disabled = false;
	}
	public override
	void OnLastPlayerDead()
	{
		target.disabled = false;
	}
}
