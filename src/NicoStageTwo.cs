/*
 * Toggles pairs of left/right kill fields one pair at a time, playing an on or off sound for each
 * pair. Awake takes the sound config and the audio source pool. Start finds the scene's
 * SceneSounds on the root and clears all fields. The activators and deactivators differ only in
 * the target state and the delay per pair.
 */
using UnityEngine;
using System.Collections;

public class NicoStageTwo : SceneBehaviour
{
	public NikolaiSounds localSoundConfig;
	SceneSounds sceneSounds;
	
	public AudioSourcePool audioSources;
	
	public GameObject[] killFieldsLeft;
	public GameObject[] killFieldsRight;

	public void Awake() {
		localSoundConfig = SoundConfig.config.nikolai;
		audioSources = gameObject.GetComponent<AudioSourcePool>();
	}
	public void Start()
	{
		sceneSounds = transform.root.GetComponent<SceneSounds>();
		
		ResetFields();
	}
	
	public override void OnSceneExit () {
		StopAllCoroutines();
		ResetFields();
	}
	
	public void ResetFields(){
		// Loops over the left array's length and indexes the right array the same way, so
		// killFieldsRight needs at least as many entries.
		for(int i = 0; i < killFieldsLeft.Length; i++){
			
			killFieldsLeft[i].SetActive(false);
			killFieldsRight[i].SetActive(false);
		}
	}
	
	public void StageActivator(){
		StartCoroutine(SetStageState(true, 0.5f));
	}
	
	public IEnumerator SetStageState(bool state, float delayPerField){
		// cachedState is always true, so turning fields on plays killfieldOn and turning them off
		// plays killfieldOff.
		var cachedState = true;
		for(int i = 0; i < killFieldsLeft.Length; ++i)
		{
			killFieldsLeft[i].SetActive(state);
			killFieldsRight[i].SetActive(state);
			
			if (state == cachedState)
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.killfieldOn, SoundPriority.Default, sceneSounds);
			else 
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.killfieldOff, SoundPriority.Default, sceneSounds);
			// With four pairs at 0.5 s, the last pair switches at 1.5 s and the coroutine ends at
			// 2 s.
			yield return new WaitForSeconds(delayPerField);
		}
	}
	public void StageDeactivator(){
		StartCoroutine(SetStageState(false, 0.5f));
	}
	public void StageQuickDeactivator(){
		StartCoroutine(SetStageState(false, 0.2f));
	}
}
