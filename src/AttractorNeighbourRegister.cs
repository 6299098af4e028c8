/*
 * Keeps a list of attractors, each entry marked as glowing, attracted or both, with box vertices
 * cached for non-player attractors. The Set methods find an entry by attractor reference. They add
 * one only when a flag is turned on for an unlisted attractor, and drop it once both flags are
 * off. SetGlowing and SetAttracted also drop an entry whose attractor is destroyed or whose
 * GameObject is inactive. ValidNeighbours removes such dead entries in place and returns the rest
 * in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class AttractorNeighbour
{
    public MonoBehaviour attractor;

    public bool glowing;

    public bool attracted;

    public bool cached;

    public float cached_relative_strength;

    public GameObject gameObjectCache;

    private Vector2[] _verts;

    private Player playerComponent;

    public Vector2[] verts
    {
        get
        {
            // A Player's vertices are read live on each access. Any other attractor returns the
            // vertices computed once in the constructor.
            return (!playerComponent) ? _verts : playerComponent.verts;
        }
    }

    public AttractorNeighbour(MonoBehaviour _attractor, bool _attracted, bool _glowing)
    {
        attractor = _attractor;
        attracted = _attracted;
        glowing = _glowing;
        playerComponent = _attractor.GetComponent<Player>();
        gameObjectCache = _attractor.gameObject;
        // _verts is filled only for non-player attractors, so it stays null whenever
        // playerComponent is set.
        if (!playerComponent)
        {
            _verts = MathOfPlanes.GetVertsFromBox(_attractor);
        }
    }
}
[Serializable]
public class AttractorNeighbourRegister
{
    public List<AttractorNeighbour> neighbours;

    public AttractorNeighbourRegister()
    {
        neighbours = new List<AttractorNeighbour>();
    }

    public void SetGlowing(MonoBehaviour neighbour, bool doGlow)
    {
        int index = 0;
        while (true)
        {
            if (index >= neighbours.Count)
            {
                if (doGlow)
                {
                    neighbours.Add(new AttractorNeighbour(neighbour, false, true));
                }
                return;
            }
            AttractorNeighbour attractorNeighbour = neighbours[index];
            // Matching is by reference, and only the first matching entry is handled, because the
            // loop breaks after it.
            if (attractorNeighbour.attractor != neighbour)
            {
                index = checked(index + 1);
                continue;
            }
            // Unity's boolean test treats a destroyed attractor as false. That short-circuits
            // before gameObjectCache is read, and such an entry is removed whatever doGlow is.
            if (attractorNeighbour.attractor && attractorNeighbour.gameObjectCache.activeSelf)
            {
                // An entry is dropped only when neither flag would remain. For example, an entry
                // with attracted true and glowing true keeps attracted true and gets glowing false
                // after SetGlowing(x, false).
                if (!doGlow && !attractorNeighbour.attracted)
                {
                    neighbours.RemoveAt(index);
                }
                else
                {
                    attractorNeighbour.glowing = doGlow;
                }
            }
            else
            {
                neighbours.RemoveAt(index);
            }
            break;
        }
    }

    public void SetAttracted(MonoBehaviour neighbour, bool doAttract)
    {
        int index = 0;
        while (true)
        {
            if (index >= neighbours.Count)
            {
                if (doAttract)
                {
                    neighbours.Add(new AttractorNeighbour(neighbour, true, false));
                }
                return;
            }
            AttractorNeighbour attractorNeighbour = neighbours[index];
            if (attractorNeighbour.attractor != neighbour)
            {
                index = checked(index + 1);
                continue;
            }
            if (attractorNeighbour.attractor && attractorNeighbour.gameObjectCache.activeSelf)
            {
                // This mirrors SetGlowing: turning attraction off removes the entry only if it is
                // not glowing.
                if (!doAttract && !attractorNeighbour.glowing)
                {
                    neighbours.RemoveAt(index);
                }
                else
                {
                    attractorNeighbour.attracted = doAttract;
                }
            }
            else
            {
                neighbours.RemoveAt(index);
            }
            break;
        }
    }

    public void SetBoth(MonoBehaviour neighbour, bool doBoth)
    {
        int index = 0;
        while (true)
        {
            if (index >= neighbours.Count)
            {
                if (doBoth)
                {
                    neighbours.Add(new AttractorNeighbour(neighbour, true, true));
                }
                return;
            }
            AttractorNeighbour attractorNeighbour = neighbours[index];
            if (attractorNeighbour.attractor == neighbour)
            {
                // Unlike the other setters, this skips the activeSelf check. Passing false removes
                // the entry even if only one of its flags was set.
                if (doBoth && attractorNeighbour.attractor)
                {
                    attractorNeighbour.attracted = true;
                    attractorNeighbour.glowing = true;
                }
                else
                {
                    neighbours.RemoveAt(index);
                }
                break;
            }
            index = checked(index + 1);
        }
    }

    public void Remove(AttractorNeighbour n)
    {
        // The entry is removed by object reference, so it must be an instance taken from this
        // register.
        neighbours.Remove(n);
    }

    public AttractorNeighbour Search(MonoBehaviour neighbour)
    {
        int index = 0;
        while (true)
        {
            if (index < neighbours.Count)
            {
                AttractorNeighbour attractorNeighbour = neighbours[index];
                if (attractorNeighbour.attractor == neighbour)
                {
                    // No liveness check is made, so the returned entry may belong to a destroyed
                    // or inactive attractor.
                    return attractorNeighbour;
                }
                index = checked(index + 1);
                continue;
            }
            return null;
        }
    }

    public List<AttractorNeighbour> ValidNeighbours()
    {
        // Capacity is the current count, the most entries that can survive pruning.
        List<AttractorNeighbour> validNeighbours = new List<AttractorNeighbour>(neighbours.Count);
        int index = 0;
        while (index < neighbours.Count)
        {
            AttractorNeighbour attractorNeighbour = neighbours[index];
            if (attractorNeighbour.attractor && attractorNeighbour.gameObjectCache.activeSelf)
            {
                validNeighbours.Add(attractorNeighbour);
                index = checked(index + 1);
                continue;
            }
            // The index is not advanced after a removal, because the next entry shifts into this
            // slot. With [deadA, B], deadA is removed and B is then checked at index 0.
            neighbours.RemoveAt(index);
        }
        return validNeighbours;
    }

    public void Clear()
    {
        neighbours.Clear();
    }

    public bool Empty()
    {
        // Entries for destroyed attractors still count here until a Set call or ValidNeighbours
        // prunes them.
        return neighbours.Count == 0;
    }
}
