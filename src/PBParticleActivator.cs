/*
 * Starts playing the assigned particle system when the button is pushed.
 */
using UnityEngine;

[System.Serializable]
public class PBParticleActivator : MonoBehaviour, IPBListener
{
    public ParticleSystem remoteTarget;

    public virtual void OnPushButton()
    {
        remoteTarget.Play();
    }
}
