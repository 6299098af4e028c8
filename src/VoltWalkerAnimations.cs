/*
 * Static descriptors for the VoltWalker deliver and die animations. Each is identified only by its
 * clip name.
 */
using UnityEngine;

[System.Serializable]
public class VoltWalkerAnimations : MonsterAnimations {
    [System.NonSerialized]
    static public MonsterAnimation deliver = new MonsterAnimation{name="deliver"};
    [System.NonSerialized]
    static public MonsterAnimation die = new MonsterAnimation{name="die"};
}
