/*
 * Tracks which players and travelers are inside a box area and turns those changes into the
 * PlayerArea callbacks, also reporting them to a parent compound if there is one. Trigger entry
 * adds an object and starts a polling coroutine. Every 0.1 s the coroutine moves each tracked
 * object's four vertices into this area's local space and tests them for overlap with the area's
 * own quad. Objects that no longer overlap, or that have been destroyed, are removed, and the
 * polling stops once its list is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BasicPlayerArea : PlayerArea
{
	public List<Player> players = new List<Player> ();
	public List<Traveler> travelers = new List<Traveler> ();
	PlayerAreaCompound _areaCompound;
	bool runningPlayerCheck = false;
	bool runningTravelerCheck = false;
	
	Vector2[] _localAreaVertices;
	public Vector2[] localAreaVertices {
		get {
			if (_localAreaVertices == null)
				_localAreaVertices = MathOfPlanes.GetVertsFromBox(this);
			return _localAreaVertices;
		}
	}
	/// <summary>
	/// Scratch buffer reused for every overlap test to avoid allocating per check.
	/// </summary>
	Vector2[] o_vertices = new Vector2[4];
	
	Transform _localTransform;
	protected Transform localTransform {
		get {
			if (!_localTransform) {
				_localTransform = this.transform;
			}
			return _localTransform;
		}
	}
	
	public virtual void Awake ()
	{
		// Takes the compound from the direct parent unless one is already set; the compound's
		// Start also assigns itself here.
		if (!_areaCompound)
			_areaCompound = this.localTransform.parent.GetComponent<PlayerAreaCompound>();
	}
	
	public override void OnFirstPlayerEnter () {}
	public override void OnLastPlayerDead () {}
	public override void OnLastPlayerEscaped () {}
	public override void OnTravelerEnter (Traveler t) {}
	
	public IEnumerator CheckPlayers ()
	{
		runningPlayerCheck = true;
		while (runningPlayerCheck) {
			int i = 0;
			while (i < players.Count) {
				bool escaped = false;
				bool dead = false;
				Player player = players[i];
				
				// A destroyed player compares as null in Unity and is treated as dead.
				if (!player) {
					dead = true;
				} else {
					OtherToLocal.Transformed4(player.localTransform, localTransform, player.verts, ref o_vertices);
					if (!MathOfIntersection.HasIntersection(localAreaVertices, o_vertices))
						escaped = true;
				}
				
				if (dead || escaped) {
					// On removal i is not increased, because the next item shifts into slot i.
					players.RemoveAt(i);
					// The area's own last-player callback fires before the compound is told, and
					// the removal happens first, so the compound's NoPlayers check already sees
					// this list without the player.
					if (players.Count == 0) {
						if (dead)
							OnLastPlayerDead();
						else
							OnLastPlayerEscaped();
						runningPlayerCheck = false;
					}
					if (_areaCompound) {
						if (dead)
							_areaCompound.OnChildPlayerDead(player);
						else
							_areaCompound.OnChildPlayerEscaped(player);
					}
				} else ++i;
			}
			// The loop only waits when it will run again, so it ends right after the list empties.
			if (runningPlayerCheck)
				yield return new WaitForSeconds(0.1f);
		}
	}
	
	public IEnumerator CheckTravelers ()
	{
		runningTravelerCheck = true;
		while (runningTravelerCheck) {
			int i = 0;
			while (i < travelers.Count) {
				bool escaped = false;
				bool dead = false;
				
				if (!travelers[i]) {
					dead = true;
				} else {
					OtherToLocal.Transformed4(travelers[i].localTransform, localTransform, travelers[i].verts, ref o_vertices);
					if (!MathOfIntersection.HasIntersection(localAreaVertices, o_vertices))
						escaped = true;
				}
				
				if (dead || escaped) {
					if (_areaCompound)
						_areaCompound.OnChildTravelerExit(travelers[i]);
					travelers.RemoveAt(i);
					if (travelers.Count == 0)
						runningTravelerCheck = false;
				} else ++i;
			}
			if (runningTravelerCheck)
				yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void OnTriggerEnter (Collider collider)
	{
		Player player = collider.GetComponent<Player>();
		// One collider may carry both a Player and a Traveler and is then tracked in both lists;
		// duplicates are ignored.
		if (player && !players.Contains(player)) {
			int oldCount = players.Count;
			players.Add(player);
			if (oldCount == 0)
				OnFirstPlayerEnter();
			if (_areaCompound)
				_areaCompound.OnChildPlayerEnter(player);
			// The flag keeps a second polling coroutine from starting while one is still running.
			if (!runningPlayerCheck)
				StartCoroutine(CheckPlayers());
		}
		
		Traveler traveler = collider.GetComponent<Traveler>();
		if (traveler && !travelers.Contains(traveler)) {
			travelers.Add(traveler);
			OnTravelerEnter(traveler);
			if (_areaCompound)
				_areaCompound.OnChildTravelerEnter(traveler);
			if (!runningTravelerCheck)
				StartCoroutine(CheckTravelers());
		}
	}
	
	/// <summary>
	/// Clears tracking without firing exit callbacks; clearing the flags lets any running check
	/// loop end after its current wait and lets the next trigger entry start a new one.
	/// </summary>
	public bool OnDisable ()
	{
		players.Clear();
		travelers.Clear();
		runningPlayerCheck = false;
		runningTravelerCheck = false;
		return false;
	}
	
	public virtual void OnDrawGizmos ()
	{
		// Draws the quad outline in world space in grey and a flat, translucent box sized from the
		// collider, or from the transform scale when there is no BoxCollider.
		Vector2[] verts = MathOfPlanes.GetVertsFromBox(this);
		
		for (int index = 0; index < verts.Length; ++index) {
			var vert = verts[index];
			verts[index] = localTransform.TransformPoint(vert);
		}
		
		Gizmos.color = Color.grey;
		
		Gizmos.DrawLine(verts[0], verts[1]);
		Gizmos.DrawLine(verts[1], verts[2]);
		Gizmos.DrawLine(verts[2], verts[3]);
		Gizmos.DrawLine(verts[3], verts[0]);
		
		Gizmos.color = new Color(0.5f, 0.5f, 0.5f, 0.2f);
		
		BoxCollider bc = GetComponent<BoxCollider>();
		if (bc) {
			Gizmos.DrawCube(localTransform.TransformPoint(bc.center), new Vector3(
					localTransform.lossyScale.x * bc.size.x,
					localTransform.lossyScale.y * bc.size.y,
					0));
		} else {
			Gizmos.DrawCube(localTransform.position, new Vector3(
				localTransform.lossyScale.x,
				localTransform.lossyScale.y,
				0));
		}
	}
	
	public PlayerAreaCompound areaCompound {
		get { return _areaCompound; }
		set { _areaCompound = value; }
	}
}
