/*
 * Keeps a static registry of spawned objects grouped by spawner token, so a spawner can count how
 * many of its children still exist. Assigning spawner registers the object under that spawner's
 * token, and Die unregisters it and asks the spawner for another unit. Die runs from OnDestroy or
 * DieImmediately, and the deactivated flag stops it from running a second time through those two
 * paths.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class SpawnerChild : MonoBehaviour
{
    private Spawner _spawner;
    private string _token;
    private bool deactivated;

    [System.NonSerialized]
    static Dictionary<string, List<SpawnerChild>> allSpawnerChildren = new Dictionary<string, List<SpawnerChild>>();

    public static int Count(string t)
    {
        List<SpawnerChild> l=null;
        allSpawnerChildren.TryGetValue(t, out l);
        return l==null?0:l.Count;
    }

    public Spawner spawner
    {
        get
        {
            // If the reference is lost or its spawner destroyed, the spawner is looked up again by
            // the stored token.
            if (!string.IsNullOrEmpty(_token) && !_spawner)
            {
                _spawner = Spawner.GetByToken(_token);
            }
            return _spawner;

        }
        set
        {
            _spawner = value;
            if (_spawner) _token = _spawner.token;
            if (!string.IsNullOrEmpty(_token))
            {
                List<SpawnerChild> l=null;
                allSpawnerChildren.TryGetValue(_token,out l);
                // Creates the token's list on the first registration.
                if (l==null) allSpawnerChildren[_token]=l=new List<SpawnerChild>();
                l.Add(this);
            }
        }


    }

    public void Die()
    {
        SpawnerChild outer=this;

        if (!string.IsNullOrEmpty(_token))
        {
            List<SpawnerChild> l=null;
            allSpawnerChildren.TryGetValue(_token,out l);
            if (l!=null)
            {
                l.Remove(this);
                // Empty lists are removed, so Count gives 0 for that token in either case.
                if (l.Count==0) allSpawnerChildren.Remove(_token);
            }
        }

        // Only a spawner whose own object is active is asked for a replacement.
        if (outer.spawner && outer.spawner.gameObject.activeSelf )
            outer.spawner.Another();
    }

    public void OnDestroy()
    {
        if (deactivated) return;
        Die();
    }
    //force destroy or deactivation of child without calling destroy

    public void DieImmediately()
    {
        if (deactivated) return;
        // Die runs before the flag is set, so the later OnDestroy returns early.
        Die();
        deactivated = true;
    }
}
