/*
 * One asset of sprite clip lists, loaded from Resources and cached in pac; each gear stage has a
 * list of clips, and the suit and staff stages also a list for the rim.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's sprite clips for each stage of equipment, and the suit rim's clips.
/// </summary>
[Serializable]
public class PlayerAnimationsConfig : ScriptableObject {
    [NonSerialized] private static PlayerAnimationsConfig pac;
    /// <summary>
    /// The lists start empty, not null, until the asset's serialized values replace them.
    /// </summary>
    public List<exSpriteAnimClip> noEquipmentAnimations = new List<exSpriteAnimClip>();
    public List<exSpriteAnimClip> gloveEquippedAnimations = new List<exSpriteAnimClip>();
    public List<exSpriteAnimClip> bootsEquippedAnimations = new List<exSpriteAnimClip>();
    public List<exSpriteAnimClip> suitEquippedAnimations = new List<exSpriteAnimClip>();
    public List<exSpriteAnimClip> suitRimAnimations = new List<exSpriteAnimClip>();
    public List<exSpriteAnimClip> staffEquippedAnimations = new List<exSpriteAnimClip>();
    public List<exSpriteAnimClip> staffRimAnimations = new List<exSpriteAnimClip>();

    /// <summary>
    /// Loads on first read and again whenever the cached reference is null or destroyed; if the
    /// asset is not found, Resources.Load gives null and so does this property.
    /// </summary>
    public static PlayerAnimationsConfig config {
        get {
            if (!pac) pac = (PlayerAnimationsConfig) Resources.Load("Standard/PlayerAnimationsConfig", typeof(PlayerAnimationsConfig));
            return pac;
        }
    }
}
