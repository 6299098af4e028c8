/*
 * Starts the game's ending once and picks which ending from the save: the special one when every
 * orb has been found, otherwise the ordinary one. Awake reads the orb flags, and Update waits for
 * a key press or one second and then launches the matching coroutine. The ordinary path fades and
 * loads the credits scene. The special path additively loads the moat scene, places the player on
 * a checkpoint, starts the player's special ending and removes this object once loading settles.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EndKing : MonoBehaviour
{
    public AmbienceTrigger ambienceStopper;
    private bool spent;
    private bool specialEnding;
    private bool waitStarted;
    private float specialEndStart;

    public EndKing()
    {
    }

    public void Awake()
    {
        SavedGame.Load(
            (SavedGameState s) =>
            {
                // The special ending needs every Orb value found: the count of true flags must
                // equal the number of enum members.
                if (s.orbsFound.NumTrue() == Enum.GetValues(typeof(Orb)).Length)
                {
                    this.specialEnding = true;
                }
            });
    }
    
    public void Update()
    {
        if (!this.waitStarted)
        {
            this.waitStarted = true;
            this.specialEndStart = Time.time + 1;
        }
        // The deadline is set one second after the first Update. Any key press or that second
        // passing starts an ending, and spent keeps it from starting twice.
        if (Input.anyKeyDown || !(this.specialEndStart >= Time.time))
        {
            if (!this.spent)
            {
                this.spent = true;
                if (this.specialEnding)
                {
                    this.StartCoroutine(this.LoadSpecialEnding());
                }
                else
                {
                    this.StartCoroutine(this.LoadOrdinaryEnding());
                }
            }
        }
    }
    
    /// <summary>
    /// A fixed timeline of about 15.6 seconds (6.3 + 5 + 2.1 + 2.2). The scene registry is cleared
    /// just before the credits level replaces everything.
    /// </summary>
    public IEnumerator LoadOrdinaryEnding()
    {
        yield return new WaitForSeconds(6.3f);
        EndFade.FadeInAll();
        yield return new WaitForSeconds(5);
        CameraController.FadeIn(5, 1, true);
        yield return new WaitForSeconds(2.1f);
        this.ambienceStopper.TrigStop(false);
        yield return new WaitForSeconds(2.2f);
        Scene.allScenes.Clear();
        Application.LoadLevel("999EndCredits");
    }
    
    public IEnumerator LoadSpecialEnding()
    {
        CameraController.FadeIn(2, 2, true);
        yield return new WaitForSeconds(2.3f);
        // Waits for the moat scene to finish loading additively before looking up its root object
        // and its checkpoint at index 1.
        yield return Application.LoadLevelAdditiveAsync("708Moat");
        CameraController.controller.WarpAfterNextCameraRailChange();
        Scene scene = GameObject.Find("/708Moat").GetComponent<Scene>();
        Checkpoint cp = scene.checkpoints[1];
        BoxCollider box = cp.GetComponent<BoxCollider>();
        BoxCollider playerCollider = cp.target.GetComponent<BoxCollider>();
        // Starts at the checkpoint centre and drops by half the checkpoint box height, scaled by
        // its world y scale, to reach the box bottom. It then rises by half the player collider
        // height, so the collider's base sits on that bottom.
        Vector3 spawnPosition = 
            cp.transform.position - 
                    Vector3.Scale(cp.transform.lossyScale, new Vector3(0, box.size.y * 0.5f, 0)) + 
                    new Vector3(0, playerCollider.size.y * 0.5f, 0);
        if (CameraController.controller)
        {
            CameraController.controller.WarpAfterNextCameraRailChange();
        }
        // Negating the x scale mirrors the player to face the other way.
        Vector3 turnedScale = Player.player.transform.localScale;
        turnedScale.x = -turnedScale.x;
        Player.player.transform.localScale = turnedScale;
        Player.player.rigidbody.MovePosition(spawnPosition);
        // Waits one physics step so the MovePosition has taken effect before SpecialEnding runs.
        yield return new WaitForFixedUpdate();
        Player.player.SpecialEnding();
        // Fades out only after all scene loading finishes, then unblocks the menu and removes this
        // object.
        while (SceneLoader.AnyLoading())
        {
            yield return null;
        }
        CameraController.FadeOut();
        MenuPrefabLoader.loader.menuBlocked = false;
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
