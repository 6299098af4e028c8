/*
 * Serializable holder for an animation's base name, overridable in subclasses.
 */
using System;

[Serializable]
public class MonsterAnimation
{
    protected string _name;

    public virtual string name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }
}
