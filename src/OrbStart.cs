/*
 * Starts the linked boss the first time a Player enters this trigger; OnSceneExit rearms it for
 * the next visit.
 */
using System;
using UnityEngine;

[Serializable]
public class OrbStart : SceneBehaviour 
{
    public OrbBoss boss;

    private bool canTrigger = true;

	public void OnTriggerEnter(Collider c)
	{	if(canTrigger)
		{
			Player player = c.GetComponent<Player>();
			if(player)
			{
				canTrigger = false;
				boss.TryStart();
			}
		}
	}

    override public void OnSceneExit()
    {
        canTrigger = true;
    }
}
