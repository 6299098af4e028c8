/*
 * Scales the sibling AudioSource by the music volume setting, keeping the source's starting volume
 * in volume as the base level; the setting is reread once a second and applied every frame.
 */
using UnityEngine;

public class MusicVolumeProxy : MonoBehaviour
{
    public float volume;
    private float musicVolume;
    protected AudioSource localAudioSource;

    public MusicVolumeProxy()
    {
        // -1 marks the setting as not yet read, so Update loads it directly until the first value
        // arrives.
        musicVolume = -1f;
    }

    public void Awake()
    {
        localAudioSource = GetComponent<AudioSource>();

        volume = localAudioSource.volume;

        InvokeRepeating("ReadMusicVolume", 1f, 1f);
    }

    public void ReadMusicVolume()
    {
        SettingsConfig.Load((SettingsConfigState s) =>
        {
            // The setting is a percentage: 50 becomes 0.5, so a base volume of 0.8 plays at 0.4.
            musicVolume = s.musicVolume / 100f;
        });
    }

    public void Update()
    {
        if (musicVolume == -1f)
        {
            SettingsConfig.Load((SettingsConfigState s) =>
            {
                musicVolume = s.musicVolume / 100f;
                localAudioSource.volume = musicVolume * volume;
            });
        }
        else
        {
            localAudioSource.volume = musicVolume * volume;
        }
    }
}
