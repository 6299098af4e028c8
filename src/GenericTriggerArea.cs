using System;
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

/*
 * A trigger area is a base class as well as a simple class
 * This plays well with the unity inspector, while revealing that it's an abstract class
 * 
 * There are two types of trigger areas
 * - Simple and basic - can only contain player
 * Init, Discover, Progress, End
 * - Compound - can only contain basic areas, and implements the logic of obvserving multiple areas and the player
 * 
 * Compound can wait for player, and then wait for one or more basic scene players
*/

[Serializable]
public abstract class
GenericTriggerArea< TriggingType > : MonoBehaviour
{
	public abstract void OnFirstEnter();
	public abstract void OnEnter( TriggingType t );
	public abstract void OnEscape( TriggingType t );
	public abstract void OnDead();
	public abstract void OnLastEscape();
	public abstract void OnLastDead();
}

/// <summary>
/// Generic twin of TriggerAreaCompound. It reads each child's suspects list directly instead of
/// calling IsEmpty and Contains.
/// </summary>
[Serializable]
public abstract class
GenericTriggerAreaCompound< TriggingType > : GenericTriggerArea< TriggingType >
{
	/// <summary>
	/// Not serialized, so it starts empty on every load and Awake fills it.
	/// </summary>
	[NonSerialized] // remove serialization, which means we can even put them at runtime
	public BasicGenericTriggerArea< TriggingType >[] childAreas = new BasicGenericTriggerArea< TriggingType >[ 0 ];
	bool hasSuspects;
	
	List< TriggingType > suspects = new List< TriggingType >();
	
	public
	override void OnFirstEnter()
	{
	}
	public
	override void OnEnter( TriggingType t ) { }
	public
	override void OnEscape( TriggingType t ) { }
	public
	override void OnDead() { }
	public
	override void OnLastEscape() {
	}
	public
	override void OnLastDead() { }
	
	/// <summary>
	/// Appends only children not listed yet, so running it again never adds duplicates.
	/// </summary>
	public
	virtual void Awake()
	{
		List< BasicGenericTriggerArea< TriggingType > > newChildAreas = new List< BasicGenericTriggerArea< TriggingType > >();
		foreach( var area in GetComponentsInChildren< BasicGenericTriggerArea< TriggingType > >() )
		{
			if( Array.IndexOf( childAreas, area ) < 0 )
				newChildAreas.Add( area );
		}
		// add the child areas to the array of child areas that the script keeps track of
		childAreas = childAreas.Concat( newChildAreas ).ToArray();
	}
	
	public
	bool NoSuspects()
	{
		// Any child with a suspect means the compound is still occupied; with no children this
		// returns true.
		foreach( var childArea in childAreas )
			if( childArea.suspects.Count != 0 )
				return false;
		return true;
	}
	
	public
	bool NoChildrenContains( TriggingType suspect )
	{
		// A suspect that leaves one child but stays in an overlapping child is still inside.
		foreach( var childArea in childAreas )
			if( childArea.suspects.Contains( suspect ) )
				return false;
		return true;
	}
	
	public
	void OnChildEnter( TriggingType suspect )
	{
		// A repeat entry through a second child does not call OnEnter again.
		if( !suspects.Contains( suspect ) )
		{
			suspects.Add( suspect );
			OnEnter( suspect );
		}
		
		if( !hasSuspects )
		{
			OnFirstEnter();
			hasSuspects = true;
		}
	}
	public
	void OnChildEscaped( TriggingType suspect )
	{
		// Escape handling is skipped until no child holds the suspect any more.
		if( NoChildrenContains( suspect ) )
		{
			suspects.Remove( suspect );
			OnEscape( suspect );
			
			if( NoSuspects() )
			{
				OnLastEscape();
				hasSuspects = false;
			}
		}
	}
	public
	void OnChildDead( TriggingType suspect )
	{
		// Applies the same containment rule as OnChildEscaped, but with the death callbacks.
		if( NoChildrenContains( suspect ) )
		{
			suspects.Remove( suspect );
			OnDead();
			
			if( NoSuspects() )
			{
				OnLastDead();
				hasSuspects = false;
			}
		}
	}
}
