using UnityEngine;

[System.Serializable]
public class NoWooshSoundArea : BasicPlayerArea
{
	public override void OnFirstPlayerEnter ()
	{
		// Mutes the global player only; death inside the area leaves sounds muted.
		Player p = Player.player;
		if (p)
			p.wooshSoundsMuted = true;
	}
	
	public override void OnLastPlayerEscaped ()
	{
		Player p = Player.player;
		if (p)
			p.wooshSoundsMuted = false;
	}
}
