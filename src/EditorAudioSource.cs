/*
 * Plays one clip, in edit mode as well as play mode, through an AudioSource added to a hidden
 * object that is not saved, then destroys that object once playback ends.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorAudioSource : MonoBehaviour
{
    protected bool isActive = false;
    protected AudioSource localAudio;

    public void Update()
    {
        // isActive stays false until Play has created localAudio, so Update never reads it before
        // then.
        if (isActive && !localAudio.isPlaying) DestroyImmediate(gameObject);
    }

    public void Play(AudioClip incClip)
    {
        gameObject.hideFlags = HideFlags.HideAndDontSave;
        localAudio = gameObject.AddComponent<AudioSource>();
        localAudio.playOnAwake = false;
        localAudio.clip = incClip;
        localAudio.Play();
        isActive = true;
    }
}
