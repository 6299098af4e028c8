using UnityEngine;
using System;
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
public abstract class TriggerArea: MonoBehaviour{
	public abstract void OnFirstEnter();
	public abstract void OnEnter( MonoBehaviour component );
	public abstract void OnEscape( MonoBehaviour component );
	public abstract void OnDead();
	public abstract void OnLastEscape();
	public abstract void OnLastDead();
}

[Serializable]
public abstract class
TriggerAreaCompound : TriggerArea
{
	/// <summary>
	/// Marked non-serialized, so the array starts empty on every load and Awake fills it from the
	/// hierarchy.
	/// </summary>
	[NonSerialized] // remove serialization, which means we can even put them at runtime
	public BasicTriggerArea[] childAreas = new BasicTriggerArea[ 0 ];
	bool hasSuspects;
	bool childAreasPopulated; // debug
	List< MonoBehaviour > suspects = new List< MonoBehaviour >();
	
	public
	override void OnFirstEnter()
	{
	}
	public
	override void OnEnter( MonoBehaviour t ) { }
	public
	override void OnEscape( MonoBehaviour t ) { }
	public
	override void OnDead() { }
	public
	override void OnLastEscape() { }
	public
	override void OnLastDead() { }
	
	public
	virtual void Awake()
	{
		PopulateChildAreas();
	}
		
	/// <summary>
	/// Safe to call more than once: areas already in childAreas are skipped, so repeated calls only
	/// append children added since, and never duplicate one.
	/// </summary>
	public
	void PopulateChildAreas()
	{		
		List< BasicTriggerArea > newChildAreas = new List< BasicTriggerArea >();
		foreach( var area in GetComponentsInChildren< BasicTriggerArea >() )
		{
			if( Array.IndexOf( childAreas, area ) < 0 )
				newChildAreas.Add( area );
		}
		// add the child areas to the array of child areas that the script keeps track of
		childAreas = childAreas.Concat( newChildAreas ).ToArray();
		
		// mark it for debugging
		childAreasPopulated = true;
	}
	
	/// <summary>
	/// True only when every child area is empty; with no child areas it returns true.
	/// </summary>
	public
	bool NoSuspects()
	{
		foreach( var childArea in childAreas )
			if( !childArea.IsEmpty() )
				return false;
		return true;
	}
	
	/// <summary>
	/// Checks all children, so a suspect still standing in an overlapping child keeps counting as
	/// inside the compound.
	/// </summary>
	public
	bool NoChildrenContains( MonoBehaviour suspect )
	{
		foreach( var childArea in childAreas )
			if( childArea.Contains( suspect ) )
				return false;
		return true;
	}
	
	/// <summary>
	/// OnEnter fires once per suspect, however many children it enters; OnFirstEnter fires only on
	/// the change from no suspects to some.
	/// </summary>
	public
	void OnChildEnter( MonoBehaviour suspect )
	{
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
	/// <summary>
	/// Nothing happens while the suspect is still inside another child. OnLastEscape needs every
	/// child to be empty, not just this suspect gone.
	/// </summary>
	public
	void OnChildEscaped( MonoBehaviour suspect )
	{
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
	/// <summary>
	/// Follows the same rule as escaping, but calls OnDead without the suspect and ends with
	/// OnLastDead.
	/// </summary>
	public
	void OnChildDead( MonoBehaviour suspect )
	{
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
