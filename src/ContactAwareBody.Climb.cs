using UnityEngine;

public partial class ContactAwareBody {
	/// <summary>
	/// True when something Climbable touches at direction d and its collider reaches from bottom
	/// (or lower) up to top (or higher), so the wall covers that stretch of the body.
	/// </summary>
	public bool CanClimbIfTop(long d, float top, float bottom) {
		foreach(GameObject o in objectsInContactAt[d]) {
			if(!o || !o.GetComponent<Climbable>() || !o.collider) continue;
			Bounds bounds = o.collider.bounds;
			if(bounds.max.y >= top && bounds.min.y <= bottom) return true;
		}
		return false;
	}
}
