/*
 * Plain serializable record that pairs a house's GameObject with the random z displacement drawn
 * for it; RandomHouse keeps these in its active list.
 */
using System;
using UnityEngine;
[Serializable]
public class House
{
    public virtual GameObject gameObject
    {
        get
        {
            return _gameObject;
        }
        set
        {
            _gameObject = value;
        }
    }
    public virtual float displacement
    {
        get
        {
            return _displacement;
        }
        set
        {
            _displacement = value;
        }
    }
    protected GameObject _gameObject;
    protected float _displacement;
}
