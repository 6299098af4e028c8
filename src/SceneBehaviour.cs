using UnityEngine;

/// <summary>
/// Base of the objects a Scene drives. Scene.Refresh lists every SceneBehaviour below the scene
/// root; Initialize, TurnOn and stopAndMoveObjects then call OnSceneInit, OnSceneEnter and
/// OnSceneExit on each. The other members are hooks that subclasses override, most of them on
/// behalf of an interface they implement (IVulnerable, IPBListener, IAttractorListener,
/// IContactAware, ISceneSoundsHolder); here they do nothing.
/// </summary>
[System.Serializable]
public class SceneBehaviour : MonoBehaviour
{
    public virtual void OnSceneInit() {}
    public virtual void OnSceneEnter() {}
    public virtual void OnSceneExit() {}

    public virtual void Awake() {}
    public virtual void Start() {}
    public virtual void FixedUpdate() {}

    public virtual bool Die(CauseOfDeath cod, bool force) { return Die(cod); }

    /// <summary>
    /// Without a death of its own the object is simply removed, and counts as dead.
    /// </summary>
    public virtual bool Die(CauseOfDeath cod)
    {
        Destroy(gameObject);
        return true;
    }

    public virtual void OnPushButton() {}

    public virtual void SetSceneSounds(SceneSounds ss) {}

    public virtual void OnChargeChange(Charge old_c, Charge new_c) {}
    public virtual void OnChargeReset(Charge c) {}
    public virtual void OnChargeableChange(bool chargeable) {}

    public virtual void OnFrontContact() {}
    public virtual void OnCeilingContact() {}
    public virtual void OnGroundContact() {}
    public virtual void OnGroundContactLost() {}
    public virtual void OnAirborne() {}
    public virtual void OnUnfolding() {}
    public virtual void OnTurning() {}
}
