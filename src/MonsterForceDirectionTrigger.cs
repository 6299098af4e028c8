using System;

using UnityEngine;

/// Component used to force Monsters into a direction.
[Serializable]
public class MonsterForceDirectionTrigger : MonoBehaviour {
    /// Force monsters into this direction.
    public MonsterDirection direction;
    
    /// Contact Monsters to set their direction on enter.
    public void OnTriggerEnter(Collider collider) {
        Monster monster = collider.GetComponent<Monster>();
        // A collider without a Monster component is ignored, so other objects can pass through the
        // trigger.
        if (monster) monster.ForceDirection(direction);
    }
}
