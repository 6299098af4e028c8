/*
 * Hides its GameObject through SetActive(false), which keeps the object in the scene so it can be
 * shown again.
 */
using UnityEngine;

[System.Serializable]
public class Glove : MonoBehaviour {
	public void deactivate() {
		this.gameObject.SetActive(false);
	}
}
