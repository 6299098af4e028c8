/*
 * Switches a kill zone collider on and off: Explode enables killZone and TurnOffKillzone disables
 * it, and callers decide when each happens. Awake caches an audio pool, the king sound settings
 * and a sphere collider from this object.
 */
using System;
using UnityEngine;

[Serializable]
public class BeamExplosion : MonoBehaviour
{
    public ParticleSystem explodeParticles;
    public exSpriteAnimation explodeAnimForward;
    public Collider killZone;
    private KingSounds localSoundConfig;
    private AudioSourcePool audioSources;
    private bool exploding;
    private SphereCollider expSphereCol;

    public void Awake()
    {
        this.audioSources = this.GetComponent<AudioSourcePool>();
        this.localSoundConfig = SoundConfig.config.king;
        this.expSphereCol = this.GetComponent<SphereCollider>();
    }
    
    public void Explode()
    {
        this.killZone.enabled = true;
    }
    
    public void TurnOffKillzone()
    {
        this.killZone.enabled = false;
    }
}
