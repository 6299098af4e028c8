/*
 * Stores a default cross-fade duration of 2 and an ambience database in an asset, exposed through
 * a static property that loads it from Resources once and caches it.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class AmbienceConfig : ScriptableObject
{
    
    [NonSerialized]
    private static AmbienceConfig ambienceConfig;
    
    public float crossFadeDefaultDuration;
    
    public AmbienceDatabase database;

    public AmbienceConfig()
    {
        crossFadeDefaultDuration = 2;
        database = new AmbienceDatabase();
    }
    
    public static AmbienceConfig config
    {
        get
        {
            // Unity's overloaded null test also counts a destroyed asset as missing, which
            // triggers a reload.
            if (!ambienceConfig)
            {
                ambienceConfig = ((AmbienceConfig)(Resources.Load("Standard/AmbienceConfig", typeof(AmbienceConfig))));
            }
            return ambienceConfig;
        }
    }
}
