/*
 * Plays a one-shot sequence when a player first enters this watch area. Listeners are pushed at
 * once or after their own delays, and the area deactivates after the main clip's length plus 0.5
 * s. A second entry while spent only registers the area on the player. Scene enter and exit reset
 * the area through SetReady, which rewinds animations, stops pooled sounds and releases the
 * player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TheaterAreaListener {
    public float platformDelay {
        get {
            return delay;
        }
    }
    public MonoBehaviour listener;
    public float delay;

    public TheaterAreaListener(MonoBehaviour l, float d) {
        listener = l; delay = d;
    }
}

[Serializable] public class TheaterArea: WatchArea, ISceneBehaviour {
    public Animation mainAnimation;
    public List<TheaterAreaListener> listeners;
    public Animation[] resettableAnimations;
    public AudioSourcePool soundFXPool;

    private float duration;
    private float readyTime;
    private bool autoSpent;

    public TheaterArea() {}

    /// <summary>
    /// Collects every IPBListener on this object with zero delay, appending to whatever listeners
    /// already holds.
    /// </summary>
    public void Reset() {
        foreach(var listener in GetComponents<MonoBehaviour>()) {
            if(listener is IPBListener)
                listeners.Add(new TheaterAreaListener(listener, 0));
        }
    }
    
    public override void Awake() {
        duration = mainAnimation[mainAnimation.clip.name].length+0.5f;
    }

    public override void OnFirstPlayerEnter() {
        var player = Player.player;
        if(player) {
			if(autoSpent) {
                player.theaterArea = this;
			} else {
				autoSpent = true;
				Play();
			}
            base.OnFirstPlayerEnter();
        }
    }

    public IEnumerator Deactivate(float delay) {
        yield return new WaitForSeconds(delay);
        OnLastPlayerEscaped();
    }

    public bool Play() {
		// Example: a 3 s clip gives a duration of 3.5. Playing at time 10 sets readyTime to 13.5,
		// and any call before then returns false.
		if(Time.time > readyTime) {
			readyTime = Time.time+duration;
			PushButton();
			StartCoroutine(Deactivate(duration));
			return true;
		} 
		
		return false;
    }

    public void PushButton() {
        foreach(var item in listeners) {
            if(item.listener) {
                if(item.platformDelay <= 0)
                    (item.listener as IPBListener).OnPushButton();
                else
                    StartCoroutine(WaitAndPushButton(item.platformDelay, item.listener as IPBListener));
            }
        }
    }

    public IEnumerator WaitAndPushButton(float t, IPBListener l) {
        yield return new WaitForSeconds(t);
        l.OnPushButton();
    }

    public void OnSceneInit() { }
    
    public void OnSceneEnter() {
        foreach(var anim in resettableAnimations)
            anim.Play();
        SetReady();
    }

    public void OnSceneExit() {
        SetReady();
    }

    public void SetReady() {
		autoSpent = false;
        readyTime = 0;
        foreach(var anim in resettableAnimations) {
            // Enabling the state, setting normalizedTime to 0 and sampling applies the clip's
            // first frame before Stop, so each animation rests at its start pose.
            var clipName = anim.clip.name;
            anim[clipName].enabled = true;
            anim[clipName].normalizedTime = 0;
            anim.Sample();
            anim.Stop();
        }
        using(var playing = soundFXPool.EachPlaying()) {
            while(playing.MoveNext())
                playing.Current.Stop();
        }
        // Ending the watch zone here lets a reset release a player still held by the sequence.
        OnLastPlayerEscaped();
    }
}
