/*
 * Component holding a friction value that the constructor sets to 0.5.
 */
using UnityEngine;

[System.Serializable]
public class FlyingCarpetSurface : MonoBehaviour
{
    public float friction;
    public FlyingCarpetSurface()
    {
        friction = 0.5f;
    }
}
