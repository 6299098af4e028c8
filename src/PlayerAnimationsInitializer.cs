using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives the player of a scene the sprite clips for the gear the save records. The scene holds
/// its own reference to the clips, refreshed from the shared config by Scene.Refresh.
/// </summary>
[System.Serializable]
public class PlayerAnimationsInitializer : MonoBehaviour
{
    public PlayerAnimationsConfig animationsConfig;

    public void UpdateExAnimClips()
    {
        animationsConfig = PlayerAnimationsConfig.config;
    }

    public void Start()
    {
        if (!Player.player)
            return;
        PlayerAnimationsConfig c = animationsConfig ? animationsConfig : PlayerAnimationsConfig.config;
        // The best gear owned picks the set: staff, suit, boots, glove.
        SavedGame.Load(delegate(SavedGameState s)
        {
            if (s.staff)
                Player.SetAnimations(c.staffEquippedAnimations, c.staffRimAnimations);
            else if (s.suit)
                Player.SetAnimations(c.suitEquippedAnimations, c.suitRimAnimations);
            else if (s.blink)
                Player.SetAnimations(c.bootsEquippedAnimations, new List<exSpriteAnimClip>());
            else if (s.glove)
                Player.SetAnimations(c.gloveEquippedAnimations, new List<exSpriteAnimClip>());
            else
                Player.SetAnimations(c.noEquipmentAnimations, new List<exSpriteAnimClip>());
        });
    }
}
