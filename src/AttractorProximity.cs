/*
 * Tracks which attractors overlap this trigger volume and reports each arrival and departure to a
 * neighbour register. Awake links Glow and Attraction siblings under the same parent to one shared
 * register, while any other type gets its own register and sets both flags. On trigger entry the
 * attractor is registered at once, and it is usually also tracked. A keyed coroutine then re-tests
 * rectangle overlap and unregisters attractors that left or were destroyed, until none overlap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class AttractorProximity : SceneBehaviour {
	public ProximityType type;
	[System.NonSerialized]
	public AttractorNeighbourRegister neighbours;
	List<Attractor> local = new List<Attractor>();
	bool runningNeighbourCheck;
	Vector2[] verts;
	bool allKinematic = true;
	Transform localTransform;

	public void AddParent (Attractor p) {
		// Once any parent is non-kinematic this stays false for good.
		allKinematic = allKinematic && p.isKinematic;
	}
	public void Awake () {
		localTransform = transform;
		// Whichever sibling wakes later makes the link: a Glow copies an Attraction sibling's
		// register, and an Attraction pushes its new register into Glow siblings.
		if (type == ProximityType.Glow) {
			foreach (Transform t in localTransform.parent) {
				var prox = t.GetComponent<AttractorProximity>();
				if (prox && prox.type == ProximityType.Attraction)
					neighbours = prox.neighbours;
			}
		} else {
			neighbours = new AttractorNeighbourRegister();
			if (type == ProximityType.Attraction) {
				foreach (Transform t in localTransform.parent) {
					var prox = t.GetComponent<AttractorProximity>();
					if (prox && prox.type == ProximityType.Glow)
						prox.neighbours = neighbours;
				}
			}
		}
		verts = MathOfPlanes.GetVertsFromBox(this);
	}
	public void RegisterNeighbour (Attractor a, bool v) {
		if (neighbours != null) {
			if (type == ProximityType.Attraction)
				neighbours.SetAttracted(a, v);
			else if (type == ProximityType.Glow)
				neighbours.SetGlowing(a, v);
			else
				neighbours.SetBoth(a, v);
		}
	}
	public void OnTriggerEnter (Collider collider) {
		var a = collider.GetComponent<Attractor>();
		if (a && !local.Contains(a)) {
			RegisterNeighbour(a, true);
			// When every parent and the entrant are kinematic, the attractor stays registered but
			// untracked, so the poll never unregisters it.
			if (!allKinematic || !a.isKinematic) {
				local.Add(a);
				if (!runningNeighbourCheck) {
					// A new random key makes any older CheckNeighbours loop exit on its next pass.
					currentNCKey = Random.Range(0, int.MaxValue);
					StartCoroutine(CheckNeighbours(currentNCKey));
				}
			}
		}
	}
	public void OnEnable () {
		// Coroutines stop on disable, so tracked attractors need a new check after the frame ends.
		if (local.Count > 0) {
			currentNCKey = Random.Range(0, int.MaxValue);
			StartCoroutine(CheckNeighboursSoon(currentNCKey));
		} else
			runningNeighbourCheck = false;
	}

	public IEnumerator CheckNeighboursSoon (int key) {
		yield return new WaitForEndOfFrame();
		StartCoroutine(CheckNeighbours(key));
	}

	List<Attractor> deactivated = new List<Attractor>();
	Vector2[] o_vertices = new Vector2[4];
	int currentNCKey;
	public IEnumerator CheckNeighbours (int key) {
		runningNeighbourCheck = true;
		while (runningNeighbourCheck && currentNCKey == key) {
			int activeNeighbours = 0;
			deactivated.Clear();
			for (int i = 0, local_len = local.Count; i < local_len; i++)
				if (local[i]) {
					OtherToLocal.Transformed4(local[i].transform, localTransform, local[i].verts, ref o_vertices);
					if (MathOfPlanes.RectIntersectsRect(verts, o_vertices))
						activeNeighbours++;
					else
						deactivated.Add(local[i]);
				} else
					deactivated.Add(local[i]);
			for (int i = 0, deactivated_len = deactivated.Count; i < deactivated_len; i++) {
				local.Remove(deactivated[i]);
				RegisterNeighbour(deactivated[i], false);
			}
			// Polls every four physics steps, e.g. 0.08 s with a fixed step of 0.02 s.
			if (activeNeighbours != 0)
				yield return new WaitForSeconds(Time.fixedDeltaTime*4);
			else
				runningNeighbourCheck = false;
		}
	}
}
