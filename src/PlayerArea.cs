using UnityEngine;

[System.Serializable]
public abstract class PlayerArea : MonoBehaviour
{
	public abstract void OnFirstPlayerEnter ();
	public abstract void OnLastPlayerDead ();
	public abstract void OnLastPlayerEscaped ();
	public abstract void OnTravelerEnter (Traveler t);
}
