/*
 * Simulates thunder flashes in cloud scenery. Awake hides every white spot, and OnSceneEnter
 * starts ThunderTimer. ThunderTimer waits a random time, calls BuildThunder, and then schedules
 * itself again. BuildThunder plays a thunder sound, lights one random spot for whiteSpotHoldTime
 * and sometimes lights its neighbour afterwards. All timing goes through Delay, which starts
 * coroutines. OnSceneExit calls Reset, which cancels these coroutines and hides the spots again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class CloudThunderController : SceneBehaviour
{
    public float maxWaitTime;

    public float minWaitTime;

    public float whiteSpotHoldTime;

    public Renderer[] whiteSpots;

    private NatureSounds localSoundConfig;

    private SceneSounds sceneSounds;

    private AudioSourcePool audioSources;

    public CloudThunderController()
    {
        maxWaitTime = 6f;
        minWaitTime = 2f;
        whiteSpotHoldTime = 0.2f;
    }

    public void Awake()
    {
        audioSources = GetComponent<AudioSourcePool>();
        localSoundConfig = SoundConfig.config.nature;
        {
            Renderer[] spots = whiteSpots;
            int index = 0;
            for (int count = spots.Length; index < count; index++) spots[index].enabled = false;
        }
    }

    public void Start()
    {
        sceneSounds = transform.root.GetComponent<SceneSounds>();
    }

    public override void OnSceneEnter()
    {
        // Covers OnSceneEnter arriving before Start has looked up SceneSounds.
        if (!sceneSounds) sceneSounds = transform.root.GetComponent<SceneSounds>();
        ThunderTimer();
    }

    public override void OnSceneExit()
    {
        Reset();
    }

    public void Reset()
    {
        // Stopping all coroutines cancels the pending ThunderTimer cycle and any pending spot-off
        // callbacks. A lit spot would therefore stay on, so every spot is hidden explicitly
        // afterwards.
        StopAllCoroutines();
        {
            Renderer[] spots = whiteSpots;
            int index = 0;
            for (int count = spots.Length; index < count; index++) spots[index].enabled = false;
        }
    }

    public void ThunderTimer()
    {
        // Picks a wait between minWaitTime and maxWaitTime. With the defaults 2 and 6, a
        // Random.value of 0.5 gives 0.5 * 4 + 2 = 4 seconds.
        float waitTime = UnityEngine.Random.value * (maxWaitTime - minWaitTime) + minWaitTime;
        
        Delay(
            waitTime,
            new CallableAction(() => {
                BuildThunder();
                // Rescheduling after each strike keeps thunder repeating until Reset stops all
                // coroutines.
                ThunderTimer();
            })
        );
        
    }

    /// <summary>
    /// Contains no yield, so calling it runs the whole body at once and returns null. The flash
    /// timing comes entirely from the Delay callbacks.
    /// </summary>
    public IEnumerator BuildThunder()
    {
        float chance;
        SoundConfig.play(audioSources.GetIdle(), localSoundConfig.thunderPitchVary, SoundPriority.Default, sceneSounds);
        int spotIndex = UnityEngine.Random.Range(0, whiteSpots.Length);
        whiteSpots[spotIndex].enabled = true;
        Delay(
            whiteSpotHoldTime,
            new CallableAction(() => {
                whiteSpots[spotIndex].enabled = false;
            })
        );
        chance = UnityEngine.Random.value;
        // About half of all strikes also light a neighbouring spot. It switches on when the first
        // spot's hold ends and stays on for another hold.
        if (!(chance >= 0.5f))
        {
            Delay(
                whiteSpotHoldTime,
                new CallableAction(() => {
                    int neighbourIndex = spotIndex + 1;
                    // Wraps to index 0, so the last spot's neighbour is the first one.
                    if (neighbourIndex >= whiteSpots.Length) {
                        neighbourIndex = 0;
                    }
                    whiteSpots[neighbourIndex].enabled = true;
                    Delay(
                        whiteSpotHoldTime,
                        new CallableAction(() => {
                            whiteSpots[neighbourIndex].enabled = false;
                        })
                    );
                })
            );
        }
        return null;
    }

    public void Delay(float waitFor, Boo.Lang.ICallable f)
    {
        StartCoroutine(Waiter(waitFor, f));
    }

    /// <summary>
    /// Waits for the given seconds, then invokes the callable with an empty argument array.
    /// </summary>
    public IEnumerator Waiter(float waitFor, Boo.Lang.ICallable f)
    {
        yield return new WaitForSeconds(waitFor);
        f.Call(new object[] {});
    }
}
