/*
 * Keeps a single wheel at spawnpoint and holds it still: drag is raised first, and after five
 * physics steps the wheel is made kinematic. ReleaseWheel puts it back on the z = 0 plane with
 * free physics, and entering the scene destroys it.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class WheelRespawner : SceneBehaviour {
    public Transform spawnpoint;
    public GameObject wheelSource;
    public Transform scene;

    private GameObject wheel;

    public void Spawn() {
        StartCoroutine(_Spawn());
    }

    public override void OnSceneEnter() {
        RemoveWheel();
    }

    public void RemoveWheel() {
        Destroy(wheel);
    }

    public IEnumerator _Spawn() {
        // An existing wheel is moved back instead of creating another, so only one wheel is
        // tracked.
        if(wheel) {
            wheel.transform.position = spawnpoint.position;
        } else {
            wheel = Instantiate(wheelSource, spawnpoint.position, Quaternion.Euler(270, 0, 0)) as GameObject;
            wheel.transform.parent = scene;
        }

        IEnumerator halt = HaltWheel();
        // Stepping HaltWheel by hand runs it inside this coroutine, so the spawn coroutine ends
        // only once the wheel is kinematic.
        while(halt.MoveNext()) {
            yield return halt.Current;
        }
    }

    public IEnumerator HaltWheel() {
        wheel.rigidbody.drag = 1000f;

        yield return new WaitForSeconds(Time.fixedDeltaTime * 5);

        wheel.rigidbody.isKinematic = true;
    }

    public void ReleaseWheel() {
        if(wheel) {
            Vector3 position = wheel.transform.position;
            position.z = 0;
            wheel.transform.position = position;
            wheel.rigidbody.drag = 0;
            wheel.rigidbody.isKinematic = false;
        }
    }

}
