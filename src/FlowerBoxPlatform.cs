/*
 * Plays impact and break-loose sounds for a platform through a pool of audio sources. Awake
 * retains the shared flower box platform sound config and OnDestroy releases it, so the two calls
 * pair up. Start finds SceneSounds on the root transform. Collisions choose an impact sound tier
 * by relative speed.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSourcePool))]
[System.Serializable]
public class FlowerBoxPlatform : MonoBehaviour {
    private FlowerBoxPlatformSounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;
    
    public void Awake() {
        localSoundConfig = SoundConfig.config.flowerBoxPlatform;
        localSoundConfig.Retain();
    
        audioSources = GetComponent<AudioSourcePool>();
    }
    
    public void Start() {
        sceneSounds = transform.root.GetComponent<SceneSounds>();
    }
    
    public void OnDestroy() {
        localSoundConfig.Release();
    }
    
    public void OnCollisionEnter(Collision collision) {
        // When the pool reports busy, the collision makes no sound.
        if(!audioSources.Busy()) {
	        // Speed is checked against the global box thresholds in rising order: below noSpeed is
	        // silent, below lowSpeed is low, below mediumSpeed is medium, and anything faster is
	        // high.
	        if(collision.relativeVelocity.magnitude < SoundConfig.config.globalConfig.box.noSpeed) {
	            return;
	        } else if(collision.relativeVelocity.magnitude < SoundConfig.config.globalConfig.box.lowSpeed) {
	            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.impact, SoundConfig.config.globalConfig.box.impactLowSound, SoundPriority.Impact(transform.position), sceneSounds);
	        } else if(collision.relativeVelocity.magnitude < SoundConfig.config.globalConfig.box.mediumSpeed) {
	            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.impact, SoundConfig.config.globalConfig.box.impactMediumSound, SoundPriority.Impact(transform.position), sceneSounds);
	        } else {
	            SoundConfig.play(audioSources.GetIdle(), localSoundConfig.impact, SoundConfig.config.globalConfig.box.impactHighSound, SoundPriority.Impact(transform.position), sceneSounds);
	        }
	    }
    }
    
    public void OnJointBreak() {
        // Unlike impacts, this plays without checking Busy first.
        SoundConfig.play(audioSources.GetIdle(), localSoundConfig.break_loose, SoundPriority.Default, sceneSounds);
    }
}
