/*
 * Tracks one level section as a component. Refresh, run from the context menu or on a debug-build
 * start, rebuilds the section's cached lists from its children: reset snapshots, unmanaged lights,
 * scene behaviours and renderable transforms. The static allScenes list links every enabled
 * section for neighbour and prefab checks. While a section is being loaded, OnEnable keeps it only
 * if a preorder or a neighbouring section admits it, and then spawns its shared prefabs. TurnOn
 * restores drag and activation and fires the enter callbacks. TurnOff unloads sections outside the
 * neighbour ring and starts stopAndMoveObjects, which freezes bodies, turns lights off, fires the
 * exit callbacks and snaps objects back to their snapshots.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public partial class Scene : MonoBehaviour
{
    #region Settings
    /// <summary>
    /// Refresh adds a non-kinematic Rigidbody's object to objectsToReset only when that object
    /// carries one of these components. The check compares exact runtime types, so subclasses of
    /// these types do not count.
    /// </summary>
    [NonSerialized]
    public static readonly System.Type[] ClassesUsed = new System.Type[] {
        typeof(Ironlouse),
        typeof(BasicAttractor),
        typeof(FlickingAttractor),
        typeof(VoltWalker),
        typeof(FixedJointReplacer),
		typeof(ResettableObject)
    };
    #endregion

    #region Best pointers to artist-edited scene objects
	public SceneAutoRefresh autoRefresh;
    public bool metaScene;
    public bool supportSceneLoaderWhileDisabled;
    public Checkpoint testCheckpoint;
    public Checkpoint[] checkpoints;
    /// <summary>
    /// Matched against the GameObject names of other sections in allScenes. RemoveDistantScenes
    /// keeps these one step out from each kept section, and OnEnable uses them to decide whether a
    /// loading section may stay.
    /// </summary>
    public List<string> neighbouringScenes = new List<string>();
    public List<GameObject> prefabsToLoad = new List<GameObject>();
    /// <summary>
    /// Objects listed here are removed from objectsToReset on Refresh, and they also win over the
    /// automatic rigidbody scan.
    /// </summary>
    public List<GameObject> objectsNotToReset = new List<GameObject>();
    public List<GameObject> objectsToReset = new List<GameObject>();
    [HideInInspector]
    public List<ResetInfo> resetInfos = new List<ResetInfo>();
    [HideInInspector]
    public List<Transform> renderableObjects = new List<Transform>();
    /// <summary>
    /// Dimmable lights under this section that no LightManager child owns. TurnOn and
    /// stopAndMoveObjects switch these directly and log a warning for an entry that no longer
    /// exists.
    /// </summary>
    public List<DimmableLight> lights = new List<DimmableLight>();
    public List<SceneBehaviour> sceneBehaviours = new List<SceneBehaviour>();
    /// <summary>
    /// Stored as MonoBehaviour so the list serializes. Refresh only adds components that implement
    /// ISceneBehaviour, and each is cast back before every callback.
    /// </summary>
    public List<MonoBehaviour> sceneBehaviourInterfaces = new List<MonoBehaviour>();
    public SoundGroupField[] soundGroupsToLoadAsync = new SoundGroupField[0];

    [NonSerialized]
    public static List<Scene> allScenes = new List<Scene>();

    [Serializable]
    public class ResetInfo
    {
        public GameObject _gameObject;
        public Rigidbody _rigidbody;
        public Vector3 _position;
        public Quaternion _rotation;
        public Vector3 _scale;
        public float _angularDrag;
		public float _drag;
        public bool _active;

		public GameObject gameObject
		{
			get {return _gameObject; }
			set {_gameObject = value; }
		}

		public Rigidbody rigidbody
		{
			get {return _rigidbody; }
			set {_rigidbody = value; }
		}

		public Vector3 position
		{
			get {return _position; }
			set {_position = value; }
		}

		public Quaternion rotation
		{
			get {return _rotation; }
			set {_rotation = value; }
		}

		public Vector3 scale
		{
			get {return _scale; }
			set {_scale = value; }
		}

		public float angularDrag
		{
			get {return _angularDrag; }
			set {_angularDrag = value; }
		}

		public float drag
		{
			get {return _drag; }
			set {_drag = value; }
		}

		public bool active
		{
			get {return _active; }
			set {_active = value; }
		}
    }
    #endregion

    #region Private functions that serve for easy artist refreshes
    /// <summary>
    /// Copies a Boo list into a typed generic list, casting each element, so an item of another
    /// type throws. Type here is the generic parameter and shadows System.Type.
    /// </summary>
    public List<Type> StdList<Type>(Boo.Lang.List l)
	{
		List<Type> newlist = new List<Type>(l.Count);
		foreach (Type o in l) newlist.Add(o);
		return newlist;
	}

	/// <summary>
	/// Meta sections report no neighbours, so this property never pulls in nearby sections for
	/// them.
	/// </summary>
	public List<string> neighbouringNearbyScenes { get {return metaScene ? new List<string>() : neighbouringScenes; } }

    /// <summary>
    /// Records the current local transform and active flag. For an object without a Rigidbody,
    /// rigidbody is null and both drag fields stay zero, so the restore code skips drag for it.
    /// </summary>
    public ResetInfo GetInfo(GameObject o)
    {
        if (o.rigidbody)
            return new ResetInfo {
				gameObject = o,
				rigidbody = o.rigidbody,
                position = o.transform.localPosition,
                rotation = o.transform.localRotation,
                scale = o.transform.localScale,
                angularDrag = o.rigidbody.angularDrag,
				drag = o.rigidbody.drag,
                active = o.activeSelf
            };
        else
            return new ResetInfo {
				gameObject = o,
				rigidbody = null,
                position = o.transform.localPosition,
                rotation = o.transform.localRotation,
                scale = o.transform.localScale,
                active = o.activeSelf
            };
    }

    /// <summary>
    /// Runs from Start after any refresh. It fires the init callbacks first and then applies the
    /// stored active flags, so objects start in their snapshot state.
    /// </summary>
    public void Initialize()
    {
        foreach(SceneBehaviour b in sceneBehaviours)
            b.OnSceneInit();
        foreach (MonoBehaviour b in sceneBehaviourInterfaces)
            (b as ISceneBehaviour).OnSceneInit();
        foreach (ResetInfo i in resetInfos)
            i.gameObject.SetActive(i.active);
    }

    [ContextMenu("Refresh")]
    public void Refresh()
    {

        if (autoRefresh)
            autoRefresh.scene = this;
        else {
            // Created only when missing; OnDestroy destroys this instance together with the
            // section.
            autoRefresh = ScriptableObject.CreateInstance<SceneAutoRefresh>();
            autoRefresh.name = gameObject.name + " AutoRefresher";
            autoRefresh.scene = this;
        }
        
        checkpoints = GetComponentsInChildren<Checkpoint>();
        
		// Returns the index of the first occurrence of each non-null object. For example, [A,
		// null, B, A] yields [0, 2], so the rebuilt list is deduplicated with its order kept.
		Func<List<GameObject>, Boo.Lang.List<int>> confirm = l => {
			Boo.Lang.List objs = new Boo.Lang.List();
			Boo.Lang.List<int> sorted = new Boo.Lang.List<int>();
			for (int i = 0; i < l.Count; i++)
			{
				GameObject o = l[i];
				if (o && !objs.Contains(o))
				{
					objs.Push(o);
					sorted.Push(i);
				}
			}
			return sorted;
		};

		Boo.Lang.List<int> ctp = confirm(objectsToReset);
		Boo.Lang.List<int> ctq = confirm(objectsNotToReset);

		/* Remove duplicates */
		Boo.Lang.List c = new Boo.Lang.List();
		foreach (int i in ctp)
			c.Add(objectsToReset[i]);
		Boo.Lang.List nr = new Boo.Lang.List();
		foreach (int i in ctq)
			nr.Add(objectsNotToReset[i]);
		objectsToReset = StdList<GameObject>(c);
		objectsNotToReset = StdList<GameObject>(nr);

		/* Remove Not to Reset */
        foreach (GameObject o in objectsNotToReset)
            objectsToReset.Remove(o);

        /* Get Reset */
        foreach (Rigidbody o in GetComponentsInChildren<Rigidbody>())
        {
            // Kinematic bodies are skipped, and so are bodies whose object carries none of
            // ClassesUsed.
            if (!o.isKinematic)
            {
                bool createReset = false;
                foreach (MonoBehaviour c2 in o.GetComponents<MonoBehaviour>())
                    if (ClassesUsed.Contains(c2.GetType()))
                        createReset = true;
                if (!createReset)
                    continue;
                    
                GameObject go = o.gameObject;

                // An object in the exclusion list is stripped from the reset list instead of being
                // added; any other object is added only if not already present.
                if (objectsNotToReset.Contains(go))
                {
                    List<int> ran = new List<int>();
                    for (int i = 0; i < objectsToReset.Count; i++)
                        if (objectsToReset[i] == go)
                            ran.Add(i);

                    foreach (int i in ran)
                        objectsToReset.RemoveAt(i);
                }
                else if (!objectsToReset.Contains(go))
                    objectsToReset.Add(go);
            }
        }

        // Only enabled renderers are recorded, so RendererLoadLoop never visits disabled ones.
        renderableObjects.Clear();
        foreach (var o in GetComponentsInChildren<MeshRenderer>())
            if (o.enabled)
                renderableObjects.Add(o.transform);

		// Destroyed entries are skipped, so resetInfos can be shorter than objectsToReset.
		Boo.Lang.List resets = new Boo.Lang.List();
		foreach (GameObject o in objectsToReset)
			if (o)
				resets.Add(GetInfo(o));
		resetInfos = StdList<ResetInfo>(resets);
		
        sceneBehaviours.Clear();
        foreach (var o in GetComponentsInChildren<SceneBehaviour>())
            sceneBehaviours.Add(o);
        sceneBehaviourInterfaces.Clear();
        foreach (var o in GetComponentsInChildren<MonoBehaviour>())
        {
            if (o is ISceneBehaviour)
                sceneBehaviourInterfaces.Add(o);
            // Glow components found in the same scan are refreshed on the spot.
            if (o is Glow)
            {
                Glow g = o.GetComponent<Glow>();
                g.Refresh();
            }
        }
        
		Boo.Lang.List lightsObjects = new Boo.Lang.List();
		foreach (DimmableLight o in GetComponentsInChildren<DimmableLight>())
			lightsObjects.Add(o);
		var list = new Boo.Lang.List<DimmableLight>();
		// Lights referenced by any LightManager child are removed, so only unmanaged lights reach
		// the lights field. A light held by two managers is pushed twice, and the second Remove
		// simply finds nothing.
		foreach (LightManager mgr in GetComponentsInChildren<LightManager>())
			foreach (object o in lightsObjects)
				if (((IList)mgr.lights).Contains(o))
					list.Push((DimmableLight)o);
		foreach (DimmableLight o in list)
			lightsObjects.Remove(o);
		lights = StdList<DimmableLight>(lightsObjects);
		
        foreach (BasicAttractor o in GetComponentsInChildren<BasicAttractor>())
            o.Refresh();
        // These steps run after the lists are rebuilt. ReportShaders runs last and merges this
        // section's materials into the shared shader config.
        CheckForSceneErrors();
        UpdateOrbControllers();
        UpdateSceneSounds();
        UpdatePickups();
        ReportShaders();
    }

    public void UpdateOrbControllers()
    {
        foreach (OrbController o in GetComponentsInChildren<OrbController>())
            o.UpdateOrbTexture();
    }

    public void UpdateSceneSounds()
    {
        SceneSounds sceneSounds = GetComponent<SceneSounds>();
        // The SceneSounds component is added on demand, so every refreshed section has one.
        if (!sceneSounds)
            sceneSounds = gameObject.AddComponent<SceneSounds>();
        sceneSounds.Refresh();

        // The bank is found by object name; if no such object exists, it is simply not refreshed.
        GameObject persistentSoundBank = GameObject.Find("PersistentSoundBank");
        if (persistentSoundBank)
        {
            PersistentSoundBank persistentSoundBankScript = persistentSoundBank.GetComponent<PersistentSoundBank>();
            persistentSoundBankScript.Refresh();
        }

        foreach (Spawner s in GetComponentsInChildren<Spawner>())
            s.UpdateSceneSounds();

        foreach (AmbienceTrigger t in GetComponentsInChildren<AmbienceTrigger>())
            t.UpdateAudioClip();

        foreach (AmbienceVolumeChanger v in GetComponentsInChildren<AmbienceVolumeChanger>())
            v.UpdateAudioClip();
    }

    public void UpdatePickups()
    {
        foreach (Pickup o in GetComponentsInChildren<Pickup>())
            o.UpdateExAnimClips();

        foreach (PlayerAnimationsInitializer o in GetComponentsInChildren<PlayerAnimationsInitializer>())
            o.UpdateExAnimClips();
    }

    /// <summary>
    /// Nothing is reported here. Each check either moves a misplaced trigger object onto the
    /// Etheral layer or rebuilds an autotile cache.
    /// </summary>
    public void CheckForSceneErrors()
    {

        // Set trigger-type objects to use Etheral layer
        foreach (Type c in new Type[] {
            typeof(BasicPlayerArea  ),
            typeof(PlayerArea       ),
            typeof(SceneArea        ),
            typeof(Checkpoint       ),
            typeof(CameraLimits     ),
            typeof(CameraPlayerArea ),
            typeof(CameraArea       ),
            typeof(BasicTriggerArea ),
            typeof(TriggerArea      ),
            typeof(PBTriggerArea    ),
            typeof(PushButtonTrigger),
			typeof(AmbienceTrigger),
			typeof(AmbienceStopper),
			typeof(AmbienceVolumeChanger),
			typeof(PBAmbienceTrigger),
			typeof(PredatorEdgeTrigger)
        })
            foreach (MonoBehaviour v in GetComponentsInChildren(c))
                SetEtheralLayer (v);

        // Make sure autotiles are indexed
        foreach (AutotileAnimation auto in GetComponentsInChildren<AutotileAnimation>())
            auto.ApplyIndexedCache();

        // Set spawner-changer to use Etheral layer
        foreach (KillZone k in GetComponentsInChildren<KillZone>())
            if (k.gameObject.name == "SpawnerChanger")
                SetEtheralLayer (k);
    }

    public void ReportShaders()
    {
		// Starts from the existing config so that shaders from other sections are kept. The
		// HashSet drops duplicates before the array is written back.
		HashSet<Shader> shaders = new HashSet<Shader>(ShaderConfig.config.shaders);

        foreach (var renderer in gameObject.GetComponentsInChildren<Renderer>())
            foreach (var material in renderer.sharedMaterials)
                if (material)
                    shaders.Add(material.shader);

		ShaderConfig.config.shaders = shaders.ToArray();
    }

    /// <summary>
    /// Layer 11 is the Etheral layer according to the inline note. A warning naming the object is
    /// logged only when the layer actually changes.
    /// </summary>
    public void SetEtheralLayer(MonoBehaviour b)
    {
        GameObject o = b.gameObject;
        if (o.layer != 11) { // Etheral
            Debug.LogWarning("Setting "+o.name+" to layer 'Etheral'",o);
            o.layer = 11;
        }
    }
    #endregion

    #region Load/Unload operation
    /// <summary>
    /// Coroutine started by TurnOff. It waits 1 s with the player present or 0.1 s otherwise,
    /// raises drag to 1000 so bodies effectively stop, turns lights off, waits five physics steps
    /// and fires the exit callbacks. It then restores each snapshot's local transform and active
    /// flag and reconnects fixed joints. Drag is restored only by TurnOn.
    /// </summary>
    public IEnumerator stopAndMoveObjects()
    {
        // While this flag is set, a TurnOn skips the enter callbacks. If TurnOn stops this
        // coroutine before the flag is cleared, the flag stays set.
        waitingToExitBehaviours = true;
        yield return new WaitForSeconds(turningOffWithPlayerPresent ? 1 : 0.1f);
        foreach (ResetInfo o in resetInfos)
        {
            if (o.rigidbody)
            {
                o.rigidbody.drag = 1000;
                o.rigidbody.angularDrag = 1000;
            }
        }
        foreach(DimmableLight l in lights)
            if (l) l.TurnOff();
            else Debug.LogWarning(this.gameObject.name + " has not been refreshed. A dimmable light could not be found.");
        // Five fixed timesteps, for example 0.1 s at Unity's default 0.02 s step.
        yield return new WaitForSeconds(Time.fixedDeltaTime * 5);
        waitingToExitBehaviours = false;
        //Wait a little before exiting SceneBehaviours, to fix a problem with patterned platforms.
        foreach (SceneBehaviour b in sceneBehaviours)
            b.OnSceneExit();
        foreach (MonoBehaviour b in sceneBehaviourInterfaces)
            (b as ISceneBehaviour).OnSceneExit();

        foreach (ResetInfo o in resetInfos)
        {
            GameObject g = o.gameObject;
            if (g)
            {
                g.transform.localPosition = o.position;
                g.transform.localRotation = o.rotation;
                g.transform.localScale = o.scale;
                g.SetActive(o.active);
                FixedJointReplacer joints = g.GetComponent<FixedJointReplacer>();
                if (joints)
                    joints.Reconnect();
            }
        }
    }

    [NonSerialized]
    public bool playerIsInSecretExtension = false;

    /// <summary>
    /// Returns false and does nothing when retainLocalNeighbours is false and no non-meta section
    /// is turned on. Otherwise it keeps this section (when retaining), every turned-on non-meta
    /// section and one ring of their neighbours by name. Every other section that is not already
    /// marked and not named in this section's scenesToNotUnload is disabled and scheduled for
    /// destruction. This section itself is never disabled here.
    /// </summary>
    public bool RemoveDistantScenes(object retainLocalNeighbours)
    {
        List<Scene> scenesToKeep = new List<Scene>();

        // The argument is an object and is converted using Boo truthiness rules.
        if (Boo.Lang.Runtime.RuntimeServices.ToBool(retainLocalNeighbours))
            scenesToKeep.Add(this);

		bool foundTurnedOnScene = false;
		foreach (Scene s in allScenes)
			if (s.turnedOn && !s.metaScene && !scenesToKeep.Contains(s))
			{
				foundTurnedOnScene = true;
				scenesToKeep.Add(s);
			}
		
        if (!Boo.Lang.Runtime.RuntimeServices.ToBool(retainLocalNeighbours) && !foundTurnedOnScene)
			return false;

        List<Scene> newScenes = new List<Scene>();
        foreach (Scene s in scenesToKeep)
            foreach (string n in s.neighbouringScenes)
                foreach (Scene s2 in allScenes)
                    if (s2.gameObject.name == n &&
                        !scenesToKeep.Contains(s2) &&
                        !newScenes.Contains(s2))
                    {
                        newScenes.Add(s2);
                        // Only the first section whose name matches a neighbour is taken.
                        break;
                    }
        scenesToKeep.AddRange(newScenes);
        // Iterates over a copy because PreDisable removes entries from allScenes during the loop.
        List<Scene> scenes = new List<Scene>(allScenes);

        foreach (Scene s in scenes)
        {
            if (!scenesToKeep.Contains(s) && s != this)
            {
                GameObject go = s.gameObject;
                if (!scenesMarkedForDeletion.Contains(go) &&
                    !scenesToNotUnload.Contains(go.name))
                {
                    s.PreDisable();
                    s.gameObject.SetActive(false);
                    scenesMarkedForDeletion.Add (s.gameObject);
                    SceneDestroyUtility.ScheduleDestruction();
                }
            }
		}
		
		return true;
    }

    [NonSerialized]
    public bool turnedOn = false;
    [NonSerialized]
    public bool turningOffWithPlayerPresent = false;
    private bool turningOn = false;
    private bool turningOff = false;
    private bool waitingToExitBehaviours = false;

    /// <summary>
    /// Stops all coroutines first, cancelling a pending stopAndMoveObjects or RendererLoadLoop. For
    /// a non-meta section, if the player was not present and no other non-meta section is turned
    /// on, the Player object is destroyed.
    /// </summary>
    public void TurnOff(bool playerPresent)
    {
		StopAllCoroutines();
		
        turnedOn = false;
		turningOffWithPlayerPresent = playerPresent;
		
		if (!this.metaScene && !RemoveDistantScenes(playerPresent))
		{
			Player toDestroy = (Player) FindObjectOfType(typeof(Player));
			Destroy(toDestroy.gameObject);
		}
			
        StartCoroutine("stopAndMoveObjects");
    }

    /// <summary>
    /// Undoes the freeze from stopAndMoveObjects by copying the stored drag back to each body and
    /// reapplying the stored active flags. It also marks the section as detected in the saved game.
    /// </summary>
    public void TurnOn()
    {
        turnedOn = true;
        turningOffWithPlayerPresent = false;
        // Stopping by name only affects coroutines started by name, which is how TurnOff starts
        // stopAndMoveObjects.
        StopCoroutine("stopAndMoveObjects");

        foreach (ResetInfo o in resetInfos)
        {
            if (o.rigidbody)
            {
                o.rigidbody.drag = o.drag;
                o.rigidbody.angularDrag = o.angularDrag;
            }
            if (o.gameObject)
				o.gameObject.SetActive(o.active);
        }

        foreach(DimmableLight l in lights)
            if (l) l.TurnOn();
            else Debug.LogWarning(this.gameObject.name + " has not been refreshed. A dimmable light could not be found.");

        if (!waitingToExitBehaviours)
        {
            foreach (SceneBehaviour b in sceneBehaviours)
                b.OnSceneEnter();
            foreach (MonoBehaviour b in sceneBehaviourInterfaces)
                (b as ISceneBehaviour).OnSceneEnter();
        }
        SavedGame.SetSceneDetected(gameObject.name, true);
    }

    [NonSerialized]
    public static string preorderedScene = String.Empty;
    /// <summary>
    /// While the loader is bringing this section in, it survives only if it is the preordered
    /// section or an existing section admits it. Admission needs a turned-on section with a
    /// neighbour link in either direction, or a section with supportSceneLoaderWhileDisabled that
    /// lists it. Otherwise it destroys itself before joining allScenes; outside loading it always
    /// joins.
    /// </summary>
    public void OnEnable()
    {
        if (SceneLoader.CurrentlyLoading(gameObject.name))
        {
			bool allowAdd = false;

			if (preorderedScene == this.gameObject.name)
			{
				allowAdd = true;
				// The preorder is consumed, so it admits only one load.
				preorderedScene = String.Empty;
			}
			else
				foreach (Scene s in allScenes)
					if ((s.turnedOn &&
						(s.neighbouringScenes.Contains(this.gameObject.name) ||
						this.neighbouringScenes.Contains(s.gameObject.name))) ||
						(s.supportSceneLoaderWhileDisabled && s.neighbouringScenes.Contains(this.gameObject.name)))
						allowAdd = true;
			
			if (!allowAdd)
			{
				Destroy(this.gameObject);
				return;
			}
		}
        
		// Prefabs load before this section joins allScenes, so LoadPrefabs checks only the other
		// sections for existing copies.
		LoadPrefabs();
		
        allScenes.Add(this);
    }

    /// <summary>
    /// Leaves allScenes before unloading, so UnloadPrefabs hands shared instances only to other
    /// active sections.
    /// </summary>
    public void PreDisable()
    {
        allScenes.Remove(this);
        UnloadPrefabs();
    }

    public void OnDestroy()
    {
		Destroy(autoRefresh);
        // With the new loading system, removal from allScenes is left to PreDisable.
        if (!useNewLoadingSystem)
			allScenes.Remove(this);
    }

    [NonSerialized]
    public static bool firstSceneInEditor = true;
    #endregion

    //Prefabs
    #region Prefab container stuff
    [Serializable]
    public class PrefabInstance
    {
        public GameObject _prefab;
        public GameObject _instance;

		public GameObject prefab
		{
			get {return _prefab; }
			set {_prefab = value; }
		}

		public GameObject instance
		{
			get {return _instance; }
			set {_instance = value; }
		}
    }
    [NonSerialized]
    public static List<PrefabInstance> prefabInstances = new List<PrefabInstance>();
	[NonSerialized]
	public static List<GameObject> scenesMarkedForDeletion = new List<GameObject>();

	/// <summary>
	/// Spawns each listed prefab only when no active section already in allScenes lists it too. For
	/// example, if sections A and B both list prefab P and A is registered and active, B spawns
	/// nothing. A new copy is parented to this section.
	/// </summary>
	public void LoadPrefabs()
	{
		foreach (GameObject p in prefabsToLoad)
		{
			bool co = false;
			foreach (Scene s in allScenes)
				if (s.gameObject.activeSelf)
					if (s.prefabsToLoad.Contains(p))
					{
						co = true;
						break; // We only need to discover one scene.
					}

			if (!co)
			{
				// No confirmation the prefab has been spawned elsewhere.
				GameObject o = (GameObject) Instantiate(p);
				o.transform.parent = this.transform;
				prefabInstances.Add(
					new PrefabInstance {
						prefab = p,
						instance = o
					}
				);
			}
		}
	}
	
	/// <summary>
	/// For each record, the first active section that lists the prefab takes the instance by
	/// reparenting, and the record is kept. Otherwise the instance is destroyed and its record
	/// removed. A record whose instance is already destroyed is dropped even when another section
	/// lists its prefab.
	/// </summary>
	public void UnloadPrefabs()
	{
		int i = 0;
		while (i < prefabInstances.Count)
        {
			bool co = false;
			foreach (Scene s in allScenes)
				if (s.gameObject.activeSelf)
					if (s.prefabsToLoad.Contains(prefabInstances[i].prefab))
					{
						if (prefabInstances[i].instance)
						{
							prefabInstances[i].instance.transform.parent = s.transform;
							co = true;
						}
						break;
					}

			if (co)
			{
				// The index advances only when a record survives, because RemoveAt shifts the next
				// record into index i.
				i++;
				continue;
			}

			// No confirmation the prefab is needed elsewhere.
			Destroy(prefabInstances[i].instance);
			prefabInstances.RemoveAt(i);
		}
	}

    #endregion

    /// <summary>
    /// Polls in 0.1 s steps until a main camera exists, then points every exSprite in the scene at
    /// it.
    /// </summary>
    public IEnumerator FixSprites()
	{
		while (!Camera.main) yield return new WaitForSeconds(0.1f);

		foreach (exSprite s in FindObjectsOfType(typeof(exSprite)))
			s.renderCamera = Camera.main;
	}

    /// <summary>
    /// In debug builds with the test option on, Refresh runs before Initialize, so the init
    /// callbacks and active flags use the rebuilt lists.
    /// </summary>
    public void Start()
    {        

        if (Debug.isDebugBuild && TestCenterConfig.config.refreshScenesOnLoad)
        {
			Debug.Log("Scene '" + this.gameObject.name + "' Refreshing");
			Refresh();
		}
		Initialize();

		StartCoroutine(FixSprites());
    }

	#region 3D culling related functions
    [Serializable]
    public class CamAndTrans
    {
        public Camera camera;
        public Transform transform;
        public CamAndTrans(Camera c)
        {
            camera = c;
            transform = c.transform;}
    }
    private CamAndTrans[] cameraStorage;
    private bool renderersInMemory = false;

	/// <summary>
	/// Runs at most once per section and does nothing without a MenuPrefabLoader. It uses one
	/// camera per chunk slot, so the chunk size equals the camera count.
	/// </summary>
	public void LoadRenderersIntoMemory(bool batchMode)
	{
		if (renderersInMemory)
			return;
		renderersInMemory = true;
		if(MenuPrefabLoader.loader)
		{
		    Camera[] cams = MenuPrefabLoader.loader.GetCameras();
			cameraStorage = new CamAndTrans[cams.Length];
		    for (int i = 0; i < cams.Length; i++)
		        cameraStorage[i] = new CamAndTrans(cams[i]);
		    StartCoroutine(RendererLoadLoop(0, cameraStorage.Length, batchMode));
		}
	}

    /// <summary>
    /// Moves cameras onto renderable objects and renders each, one chunk per pass, with slot i of a
    /// pass using camera i. With 3 cameras, the first pass covers objects 0 to 2 and the next
    /// covers 3 to 5. Each camera is placed at the object's position shifted by -0.2 on z. Outside
    /// batch mode it waits briefly before starting and between passes.
    /// </summary>
    public IEnumerator RendererLoadLoop(int iterator, int chunkSize, bool batchMode)
    {
	    if(!batchMode)
	        yield return new WaitForSeconds(0.05f);
	    int length = renderableObjects.Count;
	    bool keepGoing = true;
        while (keepGoing)
        {
            for(int i = 0; i < chunkSize; i++)
            {
	            if (iterator < length)
	            {
	                if (renderableObjects[iterator])
	                {
						cameraStorage[i].transform.position = renderableObjects[iterator].position;
	                    float c = (cameraStorage[i].transform.position.z - 0.2f);
	                    Vector3 d = cameraStorage[i].transform.position;
	                    d.z = c;
	                    cameraStorage[i].transform.position = d;
		                cameraStorage[i].camera.Render();
	                }
	                iterator += 1;
				}
			}
            if (iterator >= (length-1))
				keepGoing = false;
			if(!batchMode) yield return new WaitForSeconds(0.01f);
        }
    }
	#endregion

	/// <summary>
	/// Reads and writes only the non-console flag of waitExplicitlyForNeighbours.
	/// </summary>
	public bool explicitLoading {
		get { return waitExplicitlyForNeighbours.other; }
		set { waitExplicitlyForNeighbours.other = value; }
	}

	[Serializable]
	public class WaitExplicitlyForNeighboursPerPlatform
	{
		public bool ps3;
		public bool ps4;
		public bool other;
	}
	public WaitExplicitlyForNeighboursPerPlatform waitExplicitlyForNeighbours;
    public bool skipUnloadUnusedAssets;
    /// <summary>
    /// Names of sections that RemoveDistantScenes, when run from this section, will not disable.
    /// </summary>
    public List<string> scenesToNotUnload = new List<string>();

    /*
     * Sound Loading Stuff
     */
    [Serializable]
    public class SceneSoundClip {
        public AudioClip clip;
        public float volume;
    }
    
    /// <summary>
    /// When true, OnDestroy leaves removal from allScenes to PreDisable.
    /// </summary>
    public bool useNewLoadingSystem = true;
}
