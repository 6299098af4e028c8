/*
 * When a collider carrying a Player component enters this trigger, the ambience named ambienceName
 * is marked as no longer blocked in the saved game.
 */
using UnityEngine;

[System.Serializable]
public class AmbienceReviver : MonoBehaviour {
    public string ambienceName;

    public void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Player>())
        {
            SavedGame.SetAmbienceBlocked(ambienceName, false);
        }
    }
}
