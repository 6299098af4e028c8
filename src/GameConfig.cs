using UnityEngine;
using System;

/// <summary>
/// The prefabs the game makes at run time: the player, camera screens, popups and effects.
/// </summary>
[Serializable]
public class GameConfig : ScriptableObject {
    [NonSerialized] private static GameConfig gc;
    public Player player;
    public Fade fadeScreen;
    public CameraScreen deathScreen;
    public GameObject loadingSpinner;
    public ChargeImpact chargeImpact;
    public Popup popup;
    public OrbPopup orbPopup;
    public GameObject positiveRadioWave, negativeRadioWave;
    public GameObject soldierParticles;

    public static GameConfig config {
        get {
            if (!gc) gc = (GameConfig) Resources.Load("Standard/GameConfig", typeof(GameConfig));
            return gc;
        }
    }
}
