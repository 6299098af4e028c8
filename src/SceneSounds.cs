/*
 * SceneSounds holds a scene's clips in two parallel arrays, clips and clipIDs, gathered from named
 * sound groups in SoundConfig, and on Awake builds a dictionary from them for lookup by id.
 * WiiULoadHackSceneLoader survives the level load. It loads the level named in its static scene
 * field asynchronously while showing a loading animation, then waits for a Scene object of the
 * same name. It spawns the player at the saved checkpoint with the saved equipment and matching
 * animations. After waiting for the neighbour scenes, it detaches its children, restores settings
 * and destroys itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SceneSounds : MonoBehaviour
{
    public AudioClip[] clips;
    /// <summary>
    /// clipIDs[i] is the id of clips[i]; BuildDictionary indexes clipIDs by the length of clips, so
    /// both arrays must have the same length.
    /// </summary>
    public int[] clipIDs;

    /// <summary>
    /// Built only by BuildDictionary; it stays null while clips is null or empty.
    /// </summary>
    private Dictionary<int, AudioClip> soundDictionary;

    public void Awake()
    {
        BuildDictionary();
    }

    public void BuildDictionary()
    {
        if (clips != null && clips.Length > 0)
        {
            soundDictionary = new Dictionary<int, AudioClip>();
            for (int i = 0; i < clips.Length; i++)
            {
                // Dictionary.Add throws on a duplicate id, so each id may appear only once.
                soundDictionary.Add(
                    clipIDs[i],
                    clips[i]
                );
            }
        }
    }

    public AudioClip GetClip(int clipLinkPathId)
    {
        // The indexer throws KeyNotFoundException for an id that is not in the map.
        return soundDictionary[clipLinkPathId];
    }

    public void Refresh()
    {
        Refresh(GetComponent<Scene>().GetSoundGroupNames());
    }

    public void Refresh(IEnumerator<string> soundGroupNames)
    {
        // Cleared so that FetchClips starts fresh and does not append to the old arrays.
        clips = null;
        clipIDs = null;

        // Only the arrays change here; GetClip still sees the map as of the last BuildDictionary
        // call.
        FetchClips(soundGroupNames);
    }

    public void FetchClips(IEnumerator<string> clipGroupNames)
    {
        // The enumerator passed in is disposed here even if fetching throws, so callers must not
        // reuse it.
        try
        {
            while (clipGroupNames.MoveNext())
            {
                string soundGroupName = clipGroupNames.Current;

                // The group's links are enumerated twice, once to count them and once to fill the
                // arrays.
                IEnumerable<AudioClipLinkRef> groupClipLinks = SoundConfig.config.GetGroupClipLinks(soundGroupName);

                int linkCount = 0;
                foreach (AudioClipLinkRef groupClipLink in groupClipLinks)
                {
                    linkCount++;
                }

                // Sized for every link, but only links that have a clip and are not persistent in
                // memory are packed to the front.
                AudioClip[] links = new AudioClip[linkCount];
                int[] ids = new int[linkCount];

                int nonPersistentLinkCount = 0;
                foreach (AudioClipLinkRef groupClipLink in groupClipLinks)
                {
                    if (groupClipLink.clip && !groupClipLink.persistentInMemory)
                    {
                        links[nonPersistentLinkCount] = groupClipLink.clip;
                        ids[nonPersistentLinkCount] = groupClipLink.clipLinkPathId;
                        nonPersistentLinkCount++;
                    }
                }

                // Trimmed to the kept links: if 3 of 5 links qualify, both arrays have length 3.
                AudioClip[] finalClips = new AudioClip[nonPersistentLinkCount];
                int[] finalIDs = new int[nonPersistentLinkCount];

                for (int assemelingI = 0; assemelingI < nonPersistentLinkCount; assemelingI++)
                {
                    finalClips[assemelingI] = links[assemelingI];
                    finalIDs[assemelingI] = ids[assemelingI];
                }

                // Two Mirroring Arrays ! Add To Data Array ; Add To Index Array
                if (clips != null)
                {
                    // Groups are appended in order, so both arrays grow by the same count and stay
                    // aligned.
                    clips = clips.Concat(finalClips).ToArray();
                    clipIDs = clipIDs.Concat(finalIDs).ToArray();
                }
                else
                {
                    clips = finalClips;
                    clipIDs = finalIDs;
                }
            }
        }
        finally
        {
            clipGroupNames.Dispose();
        }
    }
}

/// <summary>
/// Carries the startup load from one level into the game scene.
/// </summary>
public class WiiULoadHackSceneLoader : MonoBehaviour
{
    /// <summary>
    /// Both the level to load and the name of the Scene object searched for afterwards.
    /// </summary>
    [NonSerialized] public static string scene;

    public PlayerAnimationsConfig mainMenuPlayerAnimationsConfig;

    public Transform[] releasableChildren;
    public GameObject loadingAnimation;
    private ThreadPriority oldPriority;

    public void Awake()
    {
        // Keeps this object, and its coroutines, alive across the level load.
        DontDestroyOnLoad(gameObject);
    }

    public void Start()
    {
        // Saved so that ReleaseAllChildren can restore it.
        oldPriority = Application.backgroundLoadingPriority;
        Application.backgroundLoadingPriority = ThreadPriority.High;

        CameraController.FadeIn(0, 999, false);

        AsyncOperation loadingOp = Application.LoadLevelAsync(scene);

        StartCoroutine(WaitForSceneReady(loadingOp));

        // Started by name so that UnblockPlayer can stop it with the same string.
        StartCoroutine("BlockPlayerInput");
    }

    public IEnumerator BlockPlayerInput()
    {
        // Polls every 0.05 s until an input controller exists.
        while (!PlayerInputController.controller)
        {
            yield return new WaitForSeconds(0.05f);
        }

        PlayerInputController.controller.BlockNone();
    }

    public IEnumerator WaitForSceneReady(AsyncOperation loadingOp)
    {
        yield return new WaitForEndOfFrame();
        loadingAnimation.SetActive(true);
        // Yielding the AsyncOperation resumes only when the load is done; the two end-of-frame
        // waits then give the new scene time to set up.
        yield return loadingOp;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        StartCoroutine(FindCorrectScene());
    }

    public IEnumerator FindCorrectScene()
    {
        bool jumpingIntoGameMode = false;
        while (!jumpingIntoGameMode)
        {
            // Each matching Scene found in a pass gets JumpIntoGameMode; the search repeats each
            // frame until a match appears.
            foreach (Scene s in Scene.allScenes)
            {
                if (s && s.gameObject.name == scene)
                {
                    jumpingIntoGameMode = true;
                    JumpIntoGameMode(s);
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void JumpIntoGameMode(Scene scene)
    {
        SavedGame.Load((SavedGameState s) =>
        {
            // A saved index outside the array falls back to checkpoint 0: index 5 with 3
            // checkpoints uses 0.
            Checkpoint checkpoint = scene.checkpoints[
                s.checkpointIndex < scene.checkpoints.Length
                    ? s.checkpointIndex
                    : 0
                ];

            BoxCollider boxPlace = checkpoint.GetComponent<BoxCollider>();

            Player p;

            if (boxPlace)
            {
                BoxCollider boxPlayer = checkpoint.target.GetComponent<BoxCollider>();

                // Places the player box on the checkpoint box's bottom. With checkpoint y 10, box
                // height 2 and scale 1, the bottom is at 9; a player box height of 1 spawns the
                // player at 9.5.
                Vector3 ch_pos = checkpoint.transform.position - Vector3.Scale(checkpoint.transform.lossyScale, new Vector3(0, boxPlace.size.y * 0.5f, 0)) + new Vector3(0, boxPlayer.size.y * 0.5f, 0);

                p = (Player)Instantiate(checkpoint.target, ch_pos, Quaternion.identity);
            }
            else
            {
                p = (Player)Instantiate(checkpoint.target, checkpoint.transform.position, Quaternion.identity);
            }

            Player p_here = p.GetComponent<Player>();
            p_here.haveGlove = s.glove;
            p_here.haveBlink = s.blink;
            p_here.haveSuit = s.suit;
            p_here.haveStaff = s.staff;
            p_here.RestartIdleAnimation();

            PlayerAnimationsConfig my_config = mainMenuPlayerAnimationsConfig;
            Debug.Log("Setting animations for player", p_here);
            // The highest item picks the animation set, in the order staff, suit, blink, glove;
            // only staff and suit supply rim animations.
            if (s.staff)
            {
                Player.SetAnimations(my_config.staffEquippedAnimations, my_config.staffRimAnimations);
            }
            else if (s.suit)
            {
                Player.SetAnimations(my_config.suitEquippedAnimations, my_config.suitRimAnimations);
            }
            else if (s.blink)
            {
                Player.SetAnimations(my_config.bootsEquippedAnimations, new List<exSpriteAnimClip>());
            }
            else if (s.glove)
            {
                Player.SetAnimations(my_config.gloveEquippedAnimations, new List<exSpriteAnimClip>());
            }
            else
            {
                Debug.Log("Setting animations with no equipment", p_here);
                Player.SetAnimations(my_config.noEquipmentAnimations, new List<exSpriteAnimClip>());
            }

            // Restarted again so the idle animation uses the new animation set.
            p_here.RestartIdleAnimation();
            StartCoroutine(WaitForScenesReady(scene));
        });
    }

    // WaitForScenesReady -- ждёт пока загрузятся все сцены соседи
    public IEnumerator WaitForScenesReady(Scene scene)
    {
        int waitCounter = 0;
        // First waits up to 10 frames for any SceneLoader load to begin.
        while (!SceneLoader.AnyLoading() && waitCounter < 10)
        {
            waitCounter++;
            yield return new WaitForEndOfFrame();
        }

        waitCounter = 0;
        // Then waits up to 1200 frames for the neighbours; the error is logged once more than 1100
        // frames were needed.
        while (NormalNeighboursMissing(scene) && waitCounter < 1200)
        {
            waitCounter++;
            yield return new WaitForEndOfFrame();
        }

        if (waitCounter > 1100)
        {
            Debug.LogError("Had to wait 1100 frames, a scene is misbehaving!");
        }

        // Release happens even after the frame limit runs out.
        ReleaseAllChildren();
    }

    public void ReleaseAllChildren()
    {
        if (loadingAnimation)
        {
            Destroy(loadingAnimation);
        }
        foreach (Transform t in releasableChildren)
        {
            // Detached children survive the Destroy(gameObject) below.
            t.parent = null;
        }

        Application.backgroundLoadingPriority = oldPriority;
        CameraController.FadeOut();

        MenuPrefabLoader.loader.InGameActive();
        UnblockPlayer();
        Destroy(gameObject);
    }

    public void UnblockPlayer()
    {
        StopCoroutine("BlockPlayerInput");
        if (PlayerInputController.controller) PlayerInputController.controller.Unblock();
    }

    public bool NormalNeighboursMissing(Scene scene)
    {
        if (scene)
        {
            foreach (string neighbour in scene.neighbouringScenes)
            {
                if (!string.IsNullOrEmpty(neighbour))
                {
                    // Names containing "Sound" never count as missing.
                    bool is_sound = neighbour.Contains("Sound");
                    bool found = false;
                    foreach (Scene sc in Scene.allScenes)
                    {
                        if (neighbour.Equals(sc.name))
                        {
                            found = true;
                        }
                    }
                    if (!is_sound && !found)
                    {
                        return true;
                    }
                }
            }
        }
        // A null scene, or one whose named neighbours all have a loaded Scene of that name, counts
        // as nothing missing.
        return false;
    }
}
