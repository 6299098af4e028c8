/*
 * Additively loads the FakeOrbTower scene. When loading finishes, it parents the tower under this
 * object's former root, or destroys the tower if that root is gone, and then destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FakeTowerLoader : MonoBehaviour {
    private Transform orbScene;

	// Use this for initialization
	public void Awake () {
        orbScene = transform.root;
        // Detaching keeps this loader alive if its former root is destroyed during the load.
        transform.parent = null;

        AsyncOperation loadOp = Application.LoadLevelAdditiveAsync("FakeOrbTower");
        StartCoroutine(WaitForTower(loadOp));
	}
	
    public IEnumerator WaitForTower(AsyncOperation loadOp) {
        yield return loadOp;
        
        if(orbScene) {
            FakeOrbTower.instance.parent = orbScene;
        } else {
            Destroy(FakeOrbTower.instance.gameObject);
        }

        Destroy(gameObject);
    }
    
    public void OnDestroy() {
        StopAllCoroutines();
    }
}
