using UnityEngine;

/// <summary>
/// An object of a spawner's pool. The spawner hands it out again once it is back among the idle
/// ones, so returning switches it off and gives it back.
/// </summary>
[System.Serializable]
public class PooledObject : MonoBehaviour
{
    public Spawner spawner;

    public void ReturnToSender()
    {
        gameObject.SetActive(false);
        if (spawner)
            spawner.ReturnPooledObjectToIdle(gameObject);
    }
}
