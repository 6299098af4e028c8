/*
 * Turns a collider volume into ambience or music commands. When a Player enters, Trig picks a
 * start or stop from activeVolume and then builds an AmbienceTriggerCommand. It sends that command
 * to AmbienceController.Command. activeVolume and the clip refresh both read the AmbienceSet,
 * which is fetched lazily by ambienceName from AmbienceConfig.config.database.
 */
using System;
using System.Text;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class AmbienceTrigger : MonoBehaviour
{
    /// <summary>
    /// Only OnTriggerEnter checks this flag, so calling Trig directly still sends commands while it
    /// is set.
    /// </summary>
    public bool disabled;
    
    public string ambienceName;
    
    public AmbienceControllerIndex controller;
    
    public AmbienceTriggerVolumeType volumeSource;
    
    public float volume;
    
    public AmbiencePriority priority;
    
    public float fadeInTime;
    
    /// <summary>
    /// Both TrigStart and TrigStop pass this value on unchanged, unlike the other timing fields,
    /// which a stop sends as zero.
    /// </summary>
    public float cancelFadeOutTime;
    
    public float duration;
    
    public bool restart;
    
    public bool onlyOnce;
    
    public AmbienceStopperAction stopperAction;
    
    public bool customDuration;
    
    public bool isMusic;
    
    public bool skipSaveCheck;
    
    [SerializeField]
    private AudioClip clip;
    
    [NonSerialized]
    private string _displayLabel;
    
    [NonSerialized]
    public Transform _localTransform;
    
    [NonSerialized]
    public Matrix4x4 appliedMat4x4 = default(Matrix4x4);
    
    [NonSerialized]
    public Vector2[] corners;
    
    [NonSerialized]
    public Vector3 boxSize;
    
    [NonSerialized]
    public Vector3 boxPosition;
    
    [NonSerialized]
    public BoxCollider boxCollider;
    
    [NonSerialized]
    public bool noBoxCollider;
    
    private AmbienceSet _ambienceSet;
    
    public string displayLabel
    {
        get
        {
            // The label is cached once it is non-empty. If Enum.GetName finds no name for
            // controller, the StringBuilder yields an empty string, so the lookup runs again on
            // every read.
            if (string.IsNullOrEmpty(_displayLabel))
                _displayLabel = new System.Text.StringBuilder().Append(System.Enum.GetName(typeof(AmbienceControllerIndex), controller)).ToString();
            return _displayLabel;
        }
    }
    
    public Transform localTransform
    {
        get
        {
            // Unity's object truth test also treats a destroyed Transform as missing, so the cache
            // refills from transform.
            if (!_localTransform)
                _localTransform = transform;
            return _localTransform;
        }
    }
    
    public float activeVolume
    {
        get
        {
            // DatabaseDefault uses the set's defaultVolume only when a name is given and the set
            // is found; otherwise the serialized volume is used. For example, an unknown name with
            // volume 0.5 yields 0.5.
            return volumeSource == AmbienceTriggerVolumeType.DatabaseDefault && !string.IsNullOrEmpty(ambienceName) && ambienceSet != null
                ? ambienceSet.defaultVolume
                : volume;
        }
    }
    
    public AmbienceSet ambienceSet
    {
        get
        {
            // A failed lookup leaves the cache null, so every read retries the dictionary until
            // the name matches.
            if (_ambienceSet == null)
                AmbienceConfig.config.database.TryGetValue(ambienceName, out _ambienceSet);
            return _ambienceSet;
        }
    }
    
    public void FindAmbienceSet()
    {
        // Re-runs the lookup even when a set is already cached, for example after ambienceName has
        // changed.
        AmbienceConfig.config.database.TryGetValue(ambienceName, out _ambienceSet);
    }
    
    public void OnDrawGizmos()
    {
    }
    
    public void TrigStop(bool as_volume_changer)
    {
        AmbiencePriority chosenPriority = default(AmbiencePriority);
        // A volume-changer stop or a KillBoth action targets Secondary; any other stop targets
        // Primary.
        if (as_volume_changer || stopperAction == AmbienceStopperAction.KillBoth)
        {
            chosenPriority = AmbiencePriority.Secondary;
        }
        else
        {
            chosenPriority = AmbiencePriority.Primary;
        }
        AmbiencePriority killPriority = chosenPriority;
        AmbienceTriggerCommand triggerCommand = new AmbienceTriggerCommand();
        AmbienceControllerIndex controllerIndex;
        triggerCommand.controllerIndex = controllerIndex = controller;
        string name;
        // The command carries no name, zero volume and zero fade-in and duration; only the
        // controller, the chosen priority and cancelFadeOutTime come from this trigger.
        triggerCommand.name = name = string.Empty;
        float volume;
        triggerCommand.volume = volume = 0;
        AmbiencePriority priority;
        triggerCommand.priority = priority = killPriority;
        float fadeInTime;
        triggerCommand.fadeInTime = fadeInTime = 0;
        float cancelFadeOutTime;
        triggerCommand.cancelFadeOutTime = cancelFadeOutTime = this.cancelFadeOutTime;
        float duration;
        triggerCommand.duration = duration = 0;
        bool onlyOnce;
        triggerCommand.onlyOnce = onlyOnce = false;
        AmbienceController.Command(triggerCommand);
    }
    
    public void TrigStart(bool as_volume_changer)
    {
        AmbienceTriggerCommand triggerCommand = new AmbienceTriggerCommand();
        AmbienceControllerIndex controllerIndex;
        triggerCommand.controllerIndex = controllerIndex = controller;
        bool restart;
        AmbienceTriggerCommand command = triggerCommand;
        // restart is true only when the call is not a volume change and this.restart is set. The
        // inner assignment gives the same value again, so (false, true) yields true and (true,
        // true) yields false.
        if (restart = !as_volume_changer && this.restart)
        {
            restart = !as_volume_changer;
        }
        command.restart = restart;
        string name;
        triggerCommand.name = name = ambienceName;
        AudioClip clip;
        triggerCommand.clip = clip = this.clip;
        float volume;
        triggerCommand.volume = volume = activeVolume;
        AmbiencePriority priority;
        triggerCommand.priority = priority = this.priority;
        // isMusic picks the Music sound priority instead of Ambience; the enum value is passed as
        // an int.
        int soundPriority = (int)(!isMusic ? SoundPriority.Ambience : SoundPriority.Music);
        int audioPriority;
        triggerCommand.audioPriority = audioPriority = soundPriority;
        float fadeInTime;
        triggerCommand.fadeInTime = fadeInTime = this.fadeInTime;
        float cancelFadeOutTime;
        triggerCommand.cancelFadeOutTime = cancelFadeOutTime = this.cancelFadeOutTime;
        float duration;
        triggerCommand.duration = duration = this.duration;
        bool onlyOnce;
        triggerCommand.onlyOnce = onlyOnce = this.onlyOnce;
        bool skipSaveCheck;
        triggerCommand.skipSaveCheck = skipSaveCheck = this.skipSaveCheck;
        AmbienceController.Command(triggerCommand);
    }
    
    public void Trig()
    {
        Trig(false);
    }
    
    public void Trig(bool as_volume_changer)
    {
        // A zero effective volume, whether from the serialized field or from the database default,
        // turns the trigger into a stopper.
        if (activeVolume == 0)
        {
            TrigStop(as_volume_changer);
        }
        else
        {
            TrigStart(as_volume_changer);
        }
    }
    
    public void OnTriggerEnter(Collider other)
    {
        if (disabled)
            return;
        // Only colliders that carry a Player component fire the trigger; entry from anything else
        // is ignored.
        if (other.GetComponent<Player>())
            Trig(false);
    }
    
    public void UpdateAudioClip()
    {
        try
        {
            // The clip is refreshed only for triggers with a nonzero effective volume, which are
            // the ones that would start playback.
            if (activeVolume != 0)
            {
                if (!ambienceSet.clipLink)
                    UnityEngine.Debug.Log(new System.Text.StringBuilder("Got empty cliplink for '").Append(ambienceSet.name).Append("'").ToString(), this);
                else
                    if (!ambienceSet.clipLink.clip)
                    UnityEngine.Debug.Log(new System.Text.StringBuilder("Got empty clip for '").Append(ambienceSet.name).Append("'").ToString(), this);
                // The field is assigned even after an empty-clip warning, so a missing clip
                // overwrites any clip stored earlier.
                clip = ambienceSet.clipLink.clip;
            }
        }
        catch (Exception exception)
        {
            // Any exception during the fetch, for example when the set cannot be resolved, is
            // logged with the GameObject's name and is not rethrown.
            UnityEngine.Debug.LogError(new System.Text.StringBuilder("Could not fetch clip '").Append(ambienceName).Append("' for ").Append(gameObject.name).Append("\n").Append(exception).ToString(), this);
        }
    }
}
