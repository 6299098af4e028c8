/*
 * Component with empty Start and Update; it carries no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class FallingDebris : MonoBehaviour
{
    public void Start()
    {
    }

    public void Update()
    {
    }
}
