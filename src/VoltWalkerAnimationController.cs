/*
 * Adds a wait whose length matches the VoltWalker die clip, looked up by name.
 */
using UnityEngine;

[System.Serializable]
public class VoltWalkerAnimationController : MonsterAnimationController {
    public YieldInstruction WaitForDieAnimation ()
    {
        return new WaitForSeconds(animations.GetAnimation (VoltWalkerAnimations.die.name).length);
    }
}
