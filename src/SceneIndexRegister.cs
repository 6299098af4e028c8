/*
 * Maps scene names to numeric indices and display names, read from a ScriptableObject asset that
 * is loaded from Resources on first use. The order of the asset's scenes array defines the
 * indices. The first lookup by name builds a name-to-index dictionary from that array, and it is
 * never rebuilt afterwards. GetName and GetInternalName also accept negative indices, counted from
 * the end.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class SceneIndexEntry
{
    public string internalName;
    public string displayName;
    public SceneIndexEntry(string intn, string dn)
    {
        this.internalName = intn;
        this.displayName = dn;
    }
}

[System.Serializable]
public class SceneIndexRegister : ScriptableObject
{
    [System.NonSerialized]
    private static SceneIndexRegister _instance;
    private static SceneIndexRegister instance
    {
        get
        {
            if (!_instance)
                _instance = Resources.Load("Standard/SceneIndexRegister", typeof(SceneIndexRegister)) as SceneIndexRegister;
            return _instance;
        }
    }
    
    private Dictionary<string, int> _cache;
    private Dictionary<string, int> cache
    {
        get
        {
            if (_cache == null)
            {
                _cache = new Dictionary<string, int>();
                for (int index = 0; index < scenes.Length; index++)
                {
                    SceneIndexEntry entry = scenes[index];
                    // With duplicate internal names, the later entry's index wins.
                    _cache[entry.internalName] = index;
                }
            }
            return _cache;
        }
    }
    
    public static int GetIndex(string internalName)
    {
        int value;
        // An unknown name leaves value at 0, so it returns the same index as the first scene.
        instance.cache.TryGetValue(internalName, out value);
        return value;
    }
    
    public static string GetName(int index)
    {
        SceneIndexEntry[] scenes = instance.scenes;
        if (index < scenes.Length)
            return scenes[index < 0 ? scenes.Length + index : index].displayName;
        else
        {
            Debug.Log("Could not find scene #" + index);
            return "Unknown";
        }
    }
    
    public static string GetInternalName(int index)
    {
        SceneIndexEntry[] scenes = instance.scenes;
        if (index < scenes.Length)
            return scenes[index < 0 ? scenes.Length + index : index].internalName;
        else
        {
            Debug.Log("Could not find scene #" + index);
            return "Unknown";
        }
    }
    
    public SceneIndexEntry[] scenes;
    
    public static string[] AllScenes()
    {
        return SceneIndexRegister.instance.scenes.Select(s => s.internalName).ToArray();
    }
    
    public static string[] AllNames()
    {
        return SceneIndexRegister.instance.scenes.Select(s => s.displayName).ToArray();
    }
}
