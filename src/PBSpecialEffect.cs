/*
 * Plays a camera shake animation on the controller camera when pushed, with the clip chosen by the
 * effect field.
 */
using UnityEngine;

[System.Serializable]
public class PBSpecialEffect : MonoBehaviour, IPBListener
{
    public effectType effect;

    public virtual void OnPushButton()
    {
        switch (effect)
        {
            case effectType.CameraShake:
                var animation1 = ((Component)CameraController.controller.cam).animation;
                // Stopping first makes the clip start again from the beginning even when a shake
                // is already playing.
                animation1.Stop();
                animation1.Play("Quake");
                break;

            case effectType.CameraBarrierShake:
                var animation2 = ((Component)CameraController.controller.cam).animation;
                animation2.Stop();
                animation2.Play("QuakeBarrier");
                break;
        }
    }

    [System.Serializable]
    public enum effectType
    {
        CameraShake,
        CameraBarrierShake
    }
}
