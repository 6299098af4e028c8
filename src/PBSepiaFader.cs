using UnityEngine;

[System.Serializable]
public class PBSepiaFader : MonoBehaviour, IPBListener
{
    public bool fadeInn;

    /// <summary>
    /// Defaults to fading in, so a newly added fader uses FadeInn unless unchecked.
    /// </summary>
    public PBSepiaFader()
    {
        fadeInn = true;
    }

    public virtual void OnPushButton()
    {
        var cam = CameraController.controller.cam;
        var component1 = ((Component)cam).GetComponent<SepiaToneEffect>();
        ((Behaviour)component1).enabled = true;
        var component2 = ((Component)cam).GetComponent<SepiaFade>();
        ((Behaviour)component2).enabled = true;
        if (fadeInn)
            component2.FadeInn();
        else
            component2.FadeOut();
    }
}
