/*
 * Switches on every light of the attached LightManager when a player first enters any child area,
 * and off when the last player leaves or dies in all of them.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof(LightManager))]
public class LightAreaCompound : PlayerAreaCompound
{
	LightManager lm;
	
	public override void Awake ()
	{
		base.Awake();
		
		lm = GetComponent<LightManager>();
	}
	
	public void LightsOff ()
	{
		foreach (var dl in lm.lights)
			dl.TurnOff();
	}
	
	public override void OnFirstPlayerEnter ()
	{
		foreach (var dl in lm.lights)
			dl.TurnOn();
	}
	
	public override void OnLastPlayerEscaped ()
	{
		LightsOff();
	}
	
	public override void OnLastPlayerDead ()
	{
		LightsOff();
	}
}
