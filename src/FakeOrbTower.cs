using UnityEngine;

/// <summary>
/// Root of the "FakeOrbTower" level. FakeTowerLoader loads it additively, then hangs it under the
/// scene that asked for it.
/// </summary>
[System.Serializable]
public class FakeOrbTower : MonoBehaviour {
    [System.NonSerialized]
    public static FakeOrbTower instance;

    public Transform parent {
        get { return transform.parent; }
        set { transform.parent = value; }
    }

    public void Awake() {
        instance = this;
    }
}
