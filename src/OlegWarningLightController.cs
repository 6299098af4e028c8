/*
 * Warning light built from a sprite animation and a lens-flare animation whose renderers are shown
 * and hidden together. Reset runs on scene init and exit: it stops coroutines, restarts the
 * default playback and hides both renderers. PlayBlue and PlayBoth switch both parts to a matching
 * clip pair.
 */
using UnityEngine;

[System.Serializable]
public class OlegWarningLightController : SceneBehaviour {
    public exSpriteAnimation exAnim;
    public Animation lensFlare;
    
    private Renderer exSpriteRend;
    private Renderer lensRend;

    /// <summary>
    /// The renderers are cached here, so TurnOn and TurnOff depend on Awake having run.
    /// </summary>
    public void Awake() {
        exSpriteRend = exAnim.renderer;
        lensRend = lensFlare.renderer;
    }

    public override void OnSceneExit() {
        Reset();
    }

    public override void OnSceneInit() {
        Reset();
    }

    public override void OnSceneEnter() {
    }

    public void Reset() {
        StopAllCoroutines();
        exAnim.PlayDefault();
        lensFlare.Play();

        TurnOff();
    }

    public void PlayBlue() {
        lensFlare.Play();
        exAnim.Play("warning_lightBlue");
        lensFlare.Play("warning_light_nikolaiBlue");
    }

    public void PlayBoth() {
        lensFlare.Play();
        exAnim.Play("warning_light");
        lensFlare.Play("warning_light_nikolai");
    }

    public void TurnOff() {
        exSpriteRend.enabled = false;
        lensRend.enabled = false;
    }

    public void TurnOn() {
        exSpriteRend.enabled = true;
        lensRend.enabled = true;
    }
}
