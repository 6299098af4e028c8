/*
 * Predator that retains the shared grue sound settings in Awake and releases them in OnDestroy.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class Grue : Predator
{
    public override void Awake()
    {
        base.Awake();
        localSoundConfig = SoundConfig.config.grue;
        localSoundConfig.Retain();
    }

    public void OnDestroy()
    {
        localSoundConfig.Release();
    }
}
