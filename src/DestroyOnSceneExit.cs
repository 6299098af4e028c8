/*
 * Deactivates its GameObject, not destroying it, when OnSceneExit is called.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyOnSceneExit : SceneBehaviour {
    public override void OnSceneExit() {
        gameObject.SetActive(false);
    }
}
