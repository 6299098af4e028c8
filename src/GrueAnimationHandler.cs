/*
 * Forwards animation event callbacks from a child object to the Grue component on its parent.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class GrueAnimationHandler : MonoBehaviour
{
    protected Grue grue;

    public void Awake()
    {
        // The parent must hold a Grue, or every callback throws.
        grue = transform.parent.GetComponent<Grue>();
    }

    public void attack()
    {
        grue.endAttack();
    }

    public void launch()
    {
        grue.endLaunch();
    }

    public void footstepSound()
    {
        grue.footstepSound();
    }
}
