/*
 * Shows a beam renderer and arms its kill-zone collider. StartBeam arms the zone after
 * killZoneDelay and disarms it after fireTime, returning fireTime to the caller. The swipe variant
 * arms the zone at once and leaves it on until StopSwipeBeam. ResetFight hides the renderer and
 * disarms the zone.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CrownBeam : KingBossElement 
{
    public BeamExplosion beamExplosion;
    public float groundHeight = 147.4f;
	public Collider killZone;
	public Renderer beamRend;
    public float fireTime = 0.5f;
    public float killZoneDelay = 0.1f;
    
	public override void ResetFight()
	{
	    ResetAnimation();
        TurnOffBeam();
	}

    public float StartBeam()
    {
        beamRend.enabled = true;
        // Both timers start together, so killZoneDelay must stay below fireTime for the zone to
        // end disarmed.
        StartCoroutine(WaitForKillZone());
        StartCoroutine(FireTimer());
        return fireTime;
    }
    
    public void StartSwipeBeam()
    {
        // Points the exSprite at the main camera before showing the swipe beam.
        exSprite beamSprite = GetComponent(typeof(exSprite)) as exSprite;
        beamSprite.renderCamera = Camera.main;
        beamRend.enabled = true;
        ExplodeBeam();
    }
    
    public void StopSwipeBeam()
    {
        TurnOffBeam();
        ResetAnimation();
    }

    public IEnumerator WaitForKillZone() 
    {
    	yield return new WaitForSeconds(killZoneDelay);
        ExplodeBeam();
    }
    
    public IEnumerator FireTimer()
    {
        yield return new WaitForSeconds(fireTime);
        TurnOffBeam();
    }
    
    public void ExplodeBeam()
    {
        killZone.enabled = true;
    }
    
    public void TurnOffBeam()
    {
       killZone.enabled = false;
    }

    public void ResetAnimation()
    {
        beamRend.enabled = false;
    }
}
