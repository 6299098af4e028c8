using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The autotile sets by key. A set's texture holds one row per animation frame; each row is three
/// tiles wide: left end, middle, right end.
/// </summary>
[Serializable]
public class AutotileConfig : ScriptableObject {
    [NonSerialized] private static AutotileConfig ac;
    public AnimationSetDatabase animationSets = new AnimationSetDatabase();

    [Serializable]
    public class AnimationSet {
        public string name;
        public Material material;
        public int frames = 1;
        public float framesPerSecond = 12;
    }

    [Serializable]
    public class AnimationSetDatabase {
        public List<AnimationSet> sets = new List<AnimationSet>();

        public bool TryGetValue(string key, out AnimationSet set) {
            set = sets.Find(s => s.name == key);
            return set != null;
        }

        /// <summary>
        /// A key with no set throws, as a dictionary does.
        /// </summary>
        public AnimationSet this[string key] {
            get {
                AnimationSet set;
                if (!TryGetValue(key, out set))
                    throw new KeyNotFoundException("No autotile set '" + key + "'");
                return set;
            }
        }
    }

    public static AutotileConfig config {
        get {
            if (!ac) ac = (AutotileConfig) Resources.Load("Standard/AutotileConfig", typeof(AutotileConfig));
            return ac;
        }
    }
}
