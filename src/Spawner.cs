using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(SpawnerToken))]
public class Spawner : SceneBehaviour
{
    /// <summary>
    /// Spawns the specified GameObject into the Hierarchy at a given <see cref="SpawnerToken"/> location
    /// with given physics properties.
    /// Can be of two types of operation: independent or a child of the spawner.
    /// </summary>
    public GameObject target;
    /// <summary>
    /// Spawn objects independent of the Spawner instead of as its Children
    /// </summary>
    public bool independents = false;
    /// <summary>
    /// Sound Group for independent Objects spawned by this spawner.
    /// </summary>
    public SoundGroupField independentsSoundGroup;
    /// Number of units to spawn into the game when the spawner is enabled
    public int units = 1;
    /// Length of time in seconds to wait before spawning the first unit
    public float firstWaitSeconds;
    /// Length of time in seconds between spawn waves
    public float waitSeconds = 6.0f;
    /// Length of time in seconds that spawned units will live for before destroying them
    public float liveSeconds = 5.0f;
    /// Starting velocity of the spawned units
    public Vector3 startSpeed = Vector3.zero;
    /// <summary>
    /// Make Spawned items different random sizes at or above the original.
    /// Items are multiplied by a value between 1 and 1 plus this value.
    /// </summary>
    public float randomFactor;
    /// <summary>
    /// Flag that specifies whether to respawn an item after it is destroyed or leave it be.
    /// </summary>
    public bool dontRespawn;
    /// <summary>
    /// Flag that specifies whether the spawner ignores scene enter and exit events.
    /// </summary>
    public bool ignoreSceneState;
    public bool spawnDuringSceneLoad;
    /// <summary>
    /// Dissable the spawning of objects, insted just reactivate pooled GameObjects.
    /// This is more performant than creating and destroying objects that in a real spawner (false)
    /// </summary>
    public bool useObjectPool;
    public PooledObject[] objectPool;
    [System.NonSerialized]
    public bool manualStart = false;
    
    
    ////////////////////////////
    /// SPAWNER INTERFACE
    ////////////////////////////
 
    [System.Serializable]
    public class WaitingTarget
    {
        private float _seconds;
        private GameObject _target;
        
        public float seconds { get { return _seconds; } set { _seconds = value; } }
        public GameObject target { get { return _target; } set { _target = value; } }
    }
 
    /////////////////////
    /// STATIC PART
    /////////////////////
    
    [System.NonSerialized]
    private static Dictionary<string, Spawner> allSpawners = new Dictionary<string, Spawner>();
 
    /// <summary>
    /// Returns null when no spawner has registered under the token; a later Awake with the same
    /// token replaces the earlier entry.
    /// </summary>
    public static Spawner GetByToken(string t)
    {
        Spawner s=null;
        allSpawners.TryGetValue(t, out s);
        return s;
    }
 
    private SpawnerToken _token;
 
    /// <summary>
    /// Caches the SpawnerToken lookup and yields an empty string when the component is absent, so
    /// every token-less spawner shares one registry key.
    /// </summary>
    public string token { get {
        if (!_token) _token=GetComponent<SpawnerToken>();
        return _token?_token.ToString():string.Empty;
    }}
 
    public IEnumerator WaitAndDestroy(WaitingTarget wt)
    {
        yield return new WaitForSeconds(wt.seconds);
        Object.Destroy(wt.target);
    }
    
    /// <summary>
    /// Takes the first idle pooled object, or instantiates a fresh copy when pooling is off; with
    /// pooling on and no idle object, nothing spawns this tick.
    /// </summary>
    public void NewTarget()
    {
        if (!target) return;
        GameObject o;
        if (useObjectPool && idleObjects.Count>0)
        {
            o=idleObjects[0];
            o.transform.position=transform.position;
            o.transform.rotation=transform.rotation;
            idleObjects.Remove(idleObjects[0]);
        }
        else if (useObjectPool && idleObjects.Count<=0) { return; }
        else
        {
            o = Instantiate(target, transform.position, transform.rotation) as GameObject;
        }
       
        o.SetActive(true);
        if (independents)
        {
            o.transform.parent = scene.transform;
            o.AddComponent<Traveler>();
            //assign sounds to the traveler
            
            if (independentsSoundGroup!=null && independentsSoundGroup.name != string.Empty)
            {
                bool foundReceptor=false;
                foreach (MonoBehaviour behaviour in o.GetComponents<MonoBehaviour>())
                {
                    if (behaviour is ISceneSoundsHolder)
                    {
                        (behaviour as ISceneSoundsHolder).SetSceneSounds(sceneSounds);
                        foundReceptor=true;
                    }
                }
                if (!foundReceptor) Debug.LogError("Spawner with no soundgroup for traveler. Please assign soundgroup.",this);
            }            
        }
        else o.transform.parent=transform;

        // Only x and y are scaled; z keeps its value. With randomFactor 0.5 and Random.value 0.4,
        // rf is 1.2.
        Vector3 s = o.transform.localScale;
        float rf = 1+Random.value * randomFactor;
        s.x = o.transform.localScale.x * rf;
        s.y = o.transform.localScale.y * rf;
        o.transform.localScale = s;

        var attractor = o.GetComponent<Attractor>();
        if (attractor) {    
            // Mass and attraction grow with the scaled area, so rf 1.2 gives k 1.44.
            var k=rf * rf;
            o.rigidbody.mass *= k;
            attractor.strength *= k;
        }

        // Pooled objects get no SpawnerChild, so their deaths never reach Another; they come back
        // through ReturnPooledObjectToIdle instead.
        if (!useObjectPool)
        {
            var spawnerChild = o.AddComponent<SpawnerChild>();
            spawnerChild.spawner = this;
            spawnerChild.rigidbody.velocity = startSpeed;
        }
        
        lastSpawn = Time.time;
        targets.Push(o);

        // A liveSeconds of zero means spawned units are never timed out.
        if (liveSeconds != 0 && !useObjectPool)
            StartCoroutine("WaitAndDestroy",
                                        new WaitingTarget() 
                                        { seconds = liveSeconds, target = o }
                                        );
    }

    /// <summary>
    /// Called when a child dies; it adds one unit to the pending count, or restarts the loop if the
    /// loop had run out.
    /// </summary>
    public void Another()
    {
        if (dontRespawn) return;
      
        if (unitsLeft != 0) 
        unitsLeft++;
        else
        {
            unitsLeft = 1;
            if (!stopped && gameObject.activeInHierarchy)
                StartCoroutine("StartLoop");
        }
    }

    public int unitsLeft;
    private bool makeInitialWait = true;
    private bool stopped;
    private float lastSpawn;
    private Boo.Lang.List<GameObject> targets;
    private bool spawnedDuringLoad;

    /// <summary>
    /// The first run waits firstWaitSeconds; later runs wait only the remaining part of waitSeconds
    /// since the last spawn, so a respawn never comes early.
    /// </summary>
    public IEnumerator StartLoop()
    {
        if (makeInitialWait)
        {
            makeInitialWait = false;
            yield return new WaitForSeconds(firstWaitSeconds);
        }
        else if (lastSpawn!=0 && Time.time-lastSpawn<waitSeconds)
            yield return new WaitForSeconds(waitSeconds-(Time.time-lastSpawn));
        else yield return null;

        // With pooling on, the loop never ends by count; NewTarget returns early when the pool is
        // empty. unitsLeft can therefore go negative.
        while(unitsLeft > 0 || useObjectPool)
        {
            NewTarget();
            // The floor of 0.1 seconds keeps a zero or negative waitSeconds from spawning every
            // frame.
            yield return new WaitForSeconds(Mathf.Max(0.1f,waitSeconds));
            unitsLeft--;
        }
    }

    public void Awake()
    {
        Spawner builderOfToken=this;
        // Registers under the token so SpawnerChild can find this spawner again after its
        // reference is lost.
        allSpawners[builderOfToken.token] = this;

        targets =new Boo.Lang.List<GameObject>();
        scene = transform.root.GetComponent<Scene>();
        if(useObjectPool)
        {
            idleObjects=new Boo.Lang.List<GameObject>();
            foreach (var o in objectPool)
            {
                o.spawner=this;
                idleObjects.Add(o.gameObject);
            }
        }
        
    }

    public void OnDestroy()
    {
        Spawner builderOfToken=this;
        allSpawners.Remove(builderOfToken.token);
    }

    /// <summary>
    /// Spawners nested under a Scene wait for that scene's enter event instead of starting on their
    /// own.
    /// </summary>
    public void Start()
    {
        bool cancel=false;
        for (var parent=transform.parent;parent;parent=parent.parent)
            if(parent.GetComponent<Scene>())
            {
                cancel=true;
                break;
            }
        if (cancel) return;
        OnSceneEnter();
    }
    
    public override void OnSceneInit()
    {
        Spawner outer=this;
        // Starting during load sets spawnedDuringLoad, so the following OnSceneEnter does not
        // start a second time.
        if (!spawnDuringSceneLoad || ignoreSceneState || manualStart) return;
        outer.SpawnerStart();
        spawnedDuringLoad=true;
    }

    public override void OnSceneEnter()
    {
        Spawner outer=this;
        if (spawnedDuringLoad) return;
        if (ignoreSceneState || manualStart) return;
        outer.SpawnerStart();
    }

    public void SpawnerStart()
    {
        stopped=false;
        makeInitialWait = true;
        lastSpawn=0;
 
        // Children still alive from an earlier run count against the quota. With units 3 and 1
        // living child, 2 are spawned.
        unitsLeft = units;
        unitsLeft-=SpawnerChild.Count(token);
 
        if (gameObject.activeSelf)
            StartCoroutine("StartLoop");
    }

    public override void OnSceneExit()
    {
        if (ignoreSceneState) return;
        SpawnerStop();
    }
    
    /// <summary>
    /// Independent spawns are left in the scene; only children or pooled objects are cleared.
    /// </summary>
    public void SpawnerStop()
    {
        spawnedDuringLoad=false;
        stopped = true;
        StopAllCoroutines();

        if (!independents)
        {
            if (useObjectPool)
            {
                //reset the pooled objects
                idleObjects.Clear();
                foreach(var o in objectPool)
                {
                    o.gameObject.SetActive(false);
                    idleObjects.Add(o.gameObject);
                }
            }
            else
            {
                foreach (var o in targets)
                {
                    Object.Destroy(o);
                }
            }
        }
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawIcon (transform.position, "Spawner.png", true);
    }

    // Pooled objects
    public void ReturnPooledObjectToIdle(GameObject o)
    {
        // A returned pooled object adds one unit back to the pending count.
        unitsLeft++;
        idleObjects.Add(o); 
    }

    [SerializeField]
    private SceneSounds sceneSounds;
    private Boo.Lang.List<GameObject> idleObjects;
    private Scene scene;
    /// <summary>
    /// With an empty group name the SceneSounds component is removed immediately, so this can run
    /// in the editor.
    /// </summary>
    public void UpdateSceneSounds()
    {
        if (independents)
        {
            if (independentsSoundGroup.name == string.Empty)
            {
                sceneSounds=GetComponent<SceneSounds>();
                if (sceneSounds) Object.DestroyImmediate(sceneSounds);
            }
            else
            {
                sceneSounds=GetComponent<SceneSounds>();
                if (!sceneSounds) sceneSounds=gameObject.AddComponent<SceneSounds>();
                sceneSounds.Refresh(((IEnumerable<string>)new string[]{independentsSoundGroup.name}).GetEnumerator());
            }
        }
    }
}
