/*
 * Runs a cutscene from a list of actor steps. PlayAll starts a coroutine for every step at once,
 * and each step, after its wait, applies its type's action to the step's object: it plays a named
 * sprite or Unity animation, sets the object's active state, fades it, or pushes its button.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Plays a cutscene: every actor step starts after its own delay, all counted from PlayAll.
/// </summary>
[System.Serializable]
public class ActorManager : MonoBehaviour {
    public Actor[] actors = new Actor[0];

    public void PlayAll() {
        // The coroutines belong to this component, so deactivating its object cancels any steps
        // still waiting.
        foreach (Actor a in actors)
            StartCoroutine(Play(a));
    }

    public IEnumerator Play(Actor a) {
        yield return new WaitForSeconds(a.delay);
        GameObject o = a.actor;
        switch (a.type) {
            case Actor.ActorAnimType.ex2dAnimation:
                o.GetComponent<exSpriteAnimation>().Play(a.name);
                break;
            case Actor.ActorAnimType.UnityAnimation:
                o.animation.Play(a.name);
                break;
            case Actor.ActorAnimType.EnableObject:
                o.SetActive(true);
                break;
            case Actor.ActorAnimType.DisableObject:
                o.SetActive(false);
                break;
            case Actor.ActorAnimType.ToggleObject:
                // Flips activeSelf, so a child that is active but under an inactive parent gets
                // switched off.
                o.SetActive(!o.activeSelf);
                break;
            case Actor.ActorAnimType.FadeInn:
                o.GetComponent<Fade>().FadeInn();
                break;
            case Actor.ActorAnimType.FadeOut:
                o.GetComponent<Fade>().FadeOut();
                break;
            case Actor.ActorAnimType.PushButton:
                o.GetComponent<PBTrigger>().PushButton();
                break;
        }
    }
}
