using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[System.Serializable]
public class AddForceOnNameEnter : MonoBehaviour {
    // Getting this script to work:
    //1. attach this script to  the "force zone" GameObject
    //2. Set "nameToTriggerBy" to the exact name of the GameObject you wish to have the effect on.
    //3. Set "gameObjectToMove" to the same object which has this script attached to it
    //4. Set direction
    //5. Set "forceToAdd" (please note that "40f" is a small force, so you should probably have a number around there)
    private bool forceIt = false;

    public string nameToTriggerBy = string.Empty;
    public GameObject gameObjectToMove;
    public float forceToAdd = 40f;
    public forceDir direction = forceDir.XPluss;
    public enum forceDir { XPluss, XMinus, YPluss, YMinus, ZPluss, ZMinus }
    //If you wish to use a seccond force plane / field to stop the effect,create a seccond plane with this script attached to it.
    public bool isThisTheStopperScript;
    public AddForceOnNameEnter ifStopperPutMoverScriptHere;
    public string nameToStopBy = string.Empty;

    /// <summary>
    /// A stopper reuses nameToTriggerBy, so OnTriggerEnter matches the stop name without a separate
    /// check.
    /// </summary>
    public void Awake() {
        if (isThisTheStopperScript)
            nameToTriggerBy = nameToStopBy;
    }

    // Update is called once per frame
    public void Update() {
        // Once triggered, force is applied every frame until StopMovingStuff runs; nothing resets
        // it here otherwise.
        if (forceIt) {
            if (gameObjectToMove) {
                // Force is applied only when the target has a Rigidbody; without one, nothing
                // happens each frame.
                var _hej = gameObjectToMove.GetComponent<Rigidbody>();
                if (_hej) {
                    // Only one axis branch matches the enum value, so exactly one force of
                    // magnitude forceToAdd is added.
                    if (direction == forceDir.XPluss || direction == forceDir.XMinus) {
                        if (direction == forceDir.XPluss) {
                            _hej.AddForce(new Vector3(forceToAdd, 0, 0));
                        } else {
                            _hej.AddForce(new Vector3(-forceToAdd, 0, 0));
                        }
                    }
                    if (direction == forceDir.YPluss || direction == forceDir.YMinus) {
                        if (direction == forceDir.YPluss) {
                            _hej.AddForce(new Vector3(0, forceToAdd, 0));
                        } else {
                            _hej.AddForce(new Vector3(0, -forceToAdd, 0));
                        }
                    }
                    if (direction == forceDir.ZPluss || direction == forceDir.ZMinus) {
                        if (direction == forceDir.ZPluss) {
                            _hej.AddForce(new Vector3(0, 0, forceToAdd));
                        } else {
                            _hej.AddForce(new Vector3(0, 0, -forceToAdd));
                        }
                    }
                }
            }

        }
    }
    public void OnTriggerEnter(Collider collider) {
        // Matching is by exact GameObject name, and an empty name never triggers.
        if (collider.gameObject.name == nameToTriggerBy && nameToTriggerBy != string.Empty) {
            if (isThisTheStopperScript) {
                // A stopper only clears the mover script it points to; that reference must be
                // assigned.
                ifStopperPutMoverScriptHere.StopMovingStuff();
            } else {
                forceIt = true;
            }
        }
    }

    public void StopMovingStuff() {
        forceIt = false;
    }
}
