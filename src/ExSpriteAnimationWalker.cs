/*
 * Steps a hidden sprite across the screen a limited number of times. A button push makes the
 * sprite visible. Each WalkRight call then moves it by delta and shows the current frame of the
 * named animation, and once the count runs out the sprite is hidden again. The first step forwards
 * a button push to the listeners found on startTarget, and entering the scene restores the
 * starting position and count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class ExSpriteAnimationWalker : SceneBehaviour, IPBListener
{
    public string animationName;
    public int cycles;
    public Vector2 delta;
    public GameObject startTarget;

    List<IPBListener> listeners = new List<IPBListener>();

    exSpriteAnimation animations;

    exSprite sprite;

    Vector3 originalPosition;

    int originalCycles;

    public void Awake()
    {
        var behaviours = startTarget.GetComponents<MonoBehaviour>();
        for (int index = 0; index < behaviours.Length; index++)
        {
            if (behaviours[index] is IPBListener)
            {
                listeners.Add(behaviours[index] as IPBListener);
            }
        }
        animations = GetComponent(typeof(exSpriteAnimation)) as exSpriteAnimation;
        sprite = GetComponent(typeof(exSprite)) as exSprite;
        sprite.enabled = false;
        originalPosition = transform.position;
        originalCycles = cycles;
    }

    public override void OnPushButton()
    {
        sprite.enabled = true;
    }

    public override void OnSceneEnter()
    {
        base.OnSceneEnter();
        transform.position = originalPosition;
        cycles = originalCycles;
    }

    public void WalkRight()
    {
        // The count still being at its starting value marks the first step since scene entry. Only
        // that step notifies the listeners.
        if (cycles == originalCycles)
        {
            foreach (var item in listeners)
            {
                if (item != null)
                    item.OnPushButton();
            }
        }
        else if (cycles < 1)
        {
            sprite.enabled = false;
            return;
        }
        transform.position += (Vector3)delta;
        animations.Play(animationName);
        var info = animations.GetCurFrameInfo();
        sprite.SetSprite(info.atlas, info.index, false);
        sprite.Commit();
        cycles--;
    }
}
