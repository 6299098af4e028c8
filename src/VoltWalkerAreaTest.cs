/*
 * Three trigger areas typed to VoltWalker. One adds nothing to BasicGenericTriggerArea, while the
 * compound and basic variants log a Debug.Log message for each enter, escape and death callback,
 * passing the walker as context where one is given. FootstepDummy only offers an empty
 * footstepSound method.
 */
using System;
using UnityEngine;

[Serializable] public class VoltWalkerAreaBasicTest: BasicGenericTriggerArea<VoltWalker> {
    public VoltWalkerAreaBasicTest() {}
}

[Serializable] public class VoltWalkerAreaCompoundTest: GenericTriggerAreaCompound<VoltWalker> {
    public VoltWalkerAreaCompoundTest() {}

    public override void OnFirstEnter() {
        Debug.Log("first voltwalker enter");
    }

    public override void OnEnter(VoltWalker v) {
        // Passing v as the context object makes the console highlight that walker when the entry
        // is clicked.
        Debug.Log("standard voltwalker enter "+v, v);
    }

    public override void OnEscape(VoltWalker v) {
        Debug.Log("standard voltwalker escaped "+v, v);
    }

    public override void OnDead() {
        Debug.Log("standard voltwalker dead");
    }

    public override void OnLastEscape() {
        Debug.Log("last voltwalker escaped");
    }

    public override void OnLastDead() {
        Debug.Log("last voltwalker dead");
    }
}

[Serializable] public class VoltWalkerAreaTest: BasicGenericTriggerArea<VoltWalker> {
    public VoltWalkerAreaTest() {}

    /// <summary>
    /// Unlike VoltWalkerAreaBasicTest, this basic area overrides every callback with logging.
    /// </summary>
    public override void OnFirstEnter() {
        Debug.Log("first voltwalker enter");
    }

    public override void OnEnter(VoltWalker v) {
        Debug.Log("standard voltwalker enter "+v, v);
    }

    public override void OnEscape(VoltWalker v) {
        Debug.Log("standard voltwalker escaped "+v, v);
    }

    public override void OnDead() {
        Debug.Log("standard voltwalker dead");
    }

    public override void OnLastEscape() {
Debug.Log("last voltwalker escaped");
    }

    public override void OnLastDead() {
        Debug.Log("last voltwalker dead");
    }
}

[Serializable] public class FootstepDummy: MonoBehaviour {
    public FootstepDummy() {}
    public void footstepSound() {}
}
