/*
 * Tracks a cog's total z rotation from its starting angle by counting full turns, and drives its
 * slave cogs by passing them how many teeth it has turned. Each time that total crosses into a new
 * sector, it plays a small, medium or large cog sound if a pooled source is free. The sound config
 * is retained and released only when usesAudioSources is set. On scene exit, slaves go back to
 * their initial rotation.
 */
using System;
using UnityEngine.Serialization;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(AudioSourcePool))]
public class Cog : SceneBehaviour {
	
    public Cog[] slaves;
	public int teeth = 6;
    public float cogSoundPerTeeth = 1;
	public CogSoundSize soundSize;
    public bool resets;
    public bool usesAudioSources;

    private Transform localTransform = null;
	private float teethLength = 0;
	private int sectorLength = 0;
    private float initialRotation = 0;
	
	private SceneSounds sceneSounds;
	
	private int revolutionCarry = 0, revolutions = 0;
	
	// 0 if cog is at initiate position
	// 1 if cog is +360 degrees from initial rotation
	// 2 if cog is +720 degress from initial rotation
	// -1 if cog is -360 degrees from initial rotation
	// ... and so forth.
	private int currentSector = 0;
	
	private CogSounds localSoundConfig;
	private AudioSourcePool audioSources;
	
	public void Awake(){
		if(usesAudioSources){
	        localSoundConfig = SoundConfig.config.cog;
	        localSoundConfig.Retain();
	        audioSources = GetComponent<AudioSourcePool>();
	        if(!audioSources) audioSources = gameObject.AddComponent<AudioSourcePool>();
		}
        localTransform = transform;
        teethLength = 360f / teeth;
		// Degrees between sounds, truncated to an int: 6 teeth at 1 sound per tooth gives 60, and
		// at 2 per tooth gives 30.
		sectorLength = (int)(360f/(teeth*cogSoundPerTeeth));
        initialRotation = localTransform.eulerAngles.z;
	}
	
	public void Start(){
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	public void OnDestroy(){
		if(usesAudioSources) localSoundConfig.Release();
	}

    public float teethToFollow {
        set {
			// The slave turns back by the same number of its own teeth, so a 12-tooth slave turns
			// -30 degrees when its master turns one tooth.
			localTransform.eulerAngles = new Vector3(localTransform.eulerAngles.x, localTransform.eulerAngles.y, initialRotation - value * teethLength);
        }
    }
	
	public void Update(){
		float zPosition = localTransform.eulerAngles.z;
		// A turn is counted only when consecutive frames jump straight between the top band (270
		// and up) and the bottom band (below 90). For example, 350 then 5 adds one turn, and the
		// reverse takes one away.
		if(zPosition < 90){
			if(revolutionCarry == 1) revolutions++;
			revolutionCarry = -1;
		}else if(zPosition < 270){
			revolutionCarry = 0;
		}else{
			if(revolutionCarry == -1) revolutions--;
			revolutionCarry = 1;
		}
		
		int previousSector = currentSector;
		// With a start angle of 0, one turn and z at 30, this gives 390/60, which is sector 6.
		currentSector = (int)((localTransform.eulerAngles.z + 360f * revolutions - initialRotation)/sectorLength);
		// If the pool is busy, this sector change plays nothing, and it is not retried.
		if(usesAudioSources && currentSector != previousSector && !audioSources.Busy()){
			if(soundSize == CogSoundSize.Small){
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.small, SoundPriority.Cog(localTransform.position), sceneSounds);
			}else if(soundSize == CogSoundSize.Medium){
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.medium, SoundPriority.Cog(localTransform.position), sceneSounds);
			}else{
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.large, SoundPriority.Cog(localTransform.position), sceneSounds);
			}
		}
		
		float childTeethToFollow = (localTransform.eulerAngles.z + 360f * revolutions - initialRotation)/teethLength;
		foreach(Cog cog in slaves){
			cog.teethToFollow = childTeethToFollow;
		}
	}
	
	public override void OnSceneExit() {
		// This cog's own rotation is left unchanged; only its count of turns is cleared.
		if(resets) revolutions = 0;
		foreach(Cog cog in slaves){
			cog.teethToFollow = 0;
		}
	}
}
