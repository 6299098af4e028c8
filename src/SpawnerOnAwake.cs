/*
 * Spawner variant that starts spawning again each time the component is enabled.
 */
using UnityEngine;

[System.Serializable]
public class SpawnerOnAwake : Spawner
{
    public void OnEnable()
    {
        SpawnerOnAwake outer=this;
        outer.SpawnerStart();
    }
}
