/*
 * Makes the sibling Spawner wait for a push and then starts it once; entering a scene re-arms it
 * unless the spawner ignores scene state.
 */
using UnityEngine;

[System.Serializable]
public class PBSpawnerStarter : MonoBehaviour, IPBListener, ISceneBehaviour
{
    private Spawner spawner;
    private bool spent;

    public void Awake()
    {
        // Needs a Spawner on the same GameObject before manualStart is set.
        this.spawner = ((Component)this).GetComponent<Spawner>();
        this.spawner.manualStart = true;
    }

    public virtual void OnPushButton()
    {
        if (this.spent)
            return;
        this.spent = true;
        this.spawner.SpawnerStart();
    }

    public virtual void OnSceneInit()
    {
    }

    public virtual void OnSceneEnter()
    {
        if (this.spawner.ignoreSceneState)
            return;
        this.spent = false;
    }

    public virtual void OnSceneExit()
    {
    }
}
