/*
 * Groups several BasicPlayerArea children into one larger area that reports its first player
 * entering and its last player leaving or dying across all of them. Children call the OnChild
 * methods; the compound keeps a hasPlayers flag, and it asks its children's player lists directly
 * to see whether all of them are now empty. Travelers are recorded once, when they first enter any
 * child.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public abstract class PlayerAreaCompound : PlayerArea
{
	public BasicPlayerArea[] childAreas = new BasicPlayerArea[0];
	bool hasPlayers = false;
	List<Traveler> travelers = new List<Traveler>();
	
	public override void OnFirstPlayerEnter () {}
	public override void OnLastPlayerDead () {}
	public override void OnLastPlayerEscaped () {}
	public override void OnTravelerEnter (Traveler t) {}
	
	public virtual void Awake ()
	{
		List<BasicPlayerArea> ss = new List<BasicPlayerArea>();
		// Collects every BasicPlayerArea in this object and its children that was not listed by
		// hand and appends it, so the list holds no duplicates.
		foreach (BasicPlayerArea bpa in GetComponentsInChildren<BasicPlayerArea>())
			if (System.Array.IndexOf(childAreas, bpa) < 0)
				ss.Add(bpa);
		childAreas = childAreas.Concat(ss).ToArray();
	}
	
	public void Start ()
	{
		// Runs after all Awake calls, so this assignment overrides whatever each child found on
		// its own parent.
		foreach (BasicPlayerArea bpa in childAreas)
			bpa.areaCompound = this;
	}
	
	public bool NoPlayers ()
	{
		foreach (BasicPlayerArea bpa in childAreas)
			if (bpa.players.Count != 0)
				return false;
		return true;
	}
	
	public bool TravelerNotInChildAreas (Traveler t)
	{
		foreach (BasicPlayerArea bpa in childAreas)
			if (bpa.travelers.Contains(t))
				return false;
		return true;
	}
	
	public void OnChildPlayerEnter (Player player)
	{
		// hasPlayers makes only the first entry across all children fire OnFirstPlayerEnter.
		if (!hasPlayers) {
			OnFirstPlayerEnter();
			hasPlayers = true;
		}
	}
	
	public void OnChildPlayerEscaped (Player player)
	{
		// Fires only once every child's player list is empty, so leaving one child while still
		// inside another does nothing.
		if (NoPlayers()) {
			OnLastPlayerEscaped();
			hasPlayers = false;
		}
	}
	
	public void OnChildPlayerDead (Player player)
	{
		if (NoPlayers()) {
			OnLastPlayerDead();
			hasPlayers = false;
		}
	}
	
	public void OnChildTravelerEnter (Traveler t)
	{
		// OnTravelerEnter fires once per traveler, even if it enters several children.
		if (!travelers.Contains(t)) {
			travelers.Add(t);
			OnTravelerEnter(t);
		}
	}
	
	public void OnChildTravelerExit (Traveler t)
	{
		// A traveler is forgotten only once no child still lists it.
		if (TravelerNotInChildAreas(t))
			travelers.Remove(t);
	}
}
