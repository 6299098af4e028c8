/*
 * On a push, enables the sepia effect and fade components on the controller camera, then starts a
 * fade in or out.
 */
using UnityEngine;

[System.Serializable]
public class PBSepiaFader : MonoBehaviour, IPBListener
{
    /// <summary>
    /// Defaults to true; false makes a push call FadeOut.
    /// </summary>
    public bool fadeInn;

    public PBSepiaFader()
    {
        fadeInn = true;
    }

    public virtual void OnPushButton()
    {
        var cam = CameraController.controller.cam;
        var sepiaEffect = ((Component)cam).GetComponent<SepiaToneEffect>();
        ((Behaviour)sepiaEffect).enabled = true;
        var sepiaFade = ((Component)cam).GetComponent<SepiaFade>();
        ((Behaviour)sepiaFade).enabled = true;
        if (fadeInn)
            sepiaFade.FadeInn();
        else
            sepiaFade.FadeOut();
    }
}
