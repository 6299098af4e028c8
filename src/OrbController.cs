/*
 * Trigger for collecting one orb. When enabled, it destroys its own object if the saved game
 * already marks that orb as found. When a Player enters, it reports an achievement, saves the orb,
 * plays a pickup sound, presses the inherited button and disables itself. It then loads settings
 * and the save to decide which map hints to flash before showing the orb popup.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(AudioSourcePool))]
public class OrbController : PBTrigger
{
    public Orb orb;
    [SerializeField]
    private Texture2D orbTexture;
    
    private OrbPickupSounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;
    private bool disabled = false;
    public override void Awake()
    {
        
        base.Awake();
        localSoundConfig = SoundConfig.config.orbPickup;

        audioSources = GetComponent<AudioSourcePool>();
        // Usually RequireComponent supplies the pool, but this adds one if GetComponent still
        // finds none, so later playback has a pool.
        if (!audioSources)
            audioSources = gameObject.AddComponent<AudioSourcePool>();
        
       
    }
    
    public void Start()
    {
        // Scene sound settings come from the SceneSounds on the hierarchy root, and this is null
        // when the root has none.
        sceneSounds = transform.root.GetComponent<SceneSounds>();
       
    }
    
    public void OnEnable() 
    {
        
        SavedGame.Load(delegate(SavedGameState s)
        {
            // The orb value cast to int is the index into the found flags, so each orb checks its
            // own slot.
            if (s.orbsFound[(System.Int32)orb])
                UnityEngine.Object.Destroy(gameObject);
        });
    }

    public void OnTriggerEnter(Collider other)
    {
        // Set after the first pickup so that further trigger entries never re-save, replay the
        // sound or repeat the popups.
        if (disabled)
        {
            return;

        }
        Player p = other.GetComponent<Player>();
        if (p)
		{
			Steam.Achievement(OrbRegister.GetAchievement(orb));
            SavedGame.SaveOrbFound(orb);
            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.orbPickup, SoundPriority.NearbyObject(transform.position), sceneSounds);
            PushButton();
            disabled = true;
            
			SettingsConfig.Load(delegate (SettingsConfigState cks)
			{
				SavedGame.Load(delegate (SavedGameState sg)
				{
				// Map hints flash only while the save records three or fewer orbs found and the
				// map has never been shown.
				if (BK.Container.NumTrue(sg.orbsFound) <= 3 && !TeslaTowerMap.everShown)
				{
					Popup.FlashMap(PopupTest.Time);
					// The extra key hint is limited to the three listed controller sets.
					if (BK.Container.Includes(cks.controllerChoice, new System.Object[]
					{
						ControllerSet.Standard,
						ControllerSet.CustomSecond,
						ControllerSet.StandardAlt
					}))
					{
						Popup.FlashMapKeys(PopupTest.Time);
					}
				}
					// The orb popup shows whether or not the hint conditions held.
					OrbPopup.Show(orbTexture);
			});
		});
        }
		
    }
	public void UpdateOrbTexture(){
		
	}
}
