/*
 * Breakable barrier that loses 10 health per staff-hand trigger hit. Hits resume a paused rumble
 * clip and hurt particles, which stop once 0.2 seconds pass without another hit. At zero health
 * the debris becomes physics bodies flung upward, the barrier is saved as open, an explosion sound
 * plays and the object is destroyed four seconds later. A barrier already saved as open is
 * destroyed in Awake.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DebrisBarrier : MonoBehaviour {
    public float health = 50;
    public Barrier barrier;
    public Animation rumbleAnim;
    public GameObject backgroundPiece;
    public GameObject staffCollider;

    public ParticleSystem loopingHurtParticles;
    public Rigidbody[] debrisPieces;

    private bool activeAnim = false;
    private bool hittable = true;
    private float timeOfLastHit = 0;

    private DebriSounds localSoundConfig;
    private SceneSounds sceneSounds;
    private AudioSourcePool audioSources;

    public void Awake() {
        // barrier is tested as a bit flag against the saved openBarriers mask.
        SavedGame.Load( (s) => {
            if((s.openBarriers & barrier) != 0)
                Destroy(gameObject);
        });

        audioSources = GetComponent<AudioSourcePool>();
        localSoundConfig = SoundConfig.config.debri;

        // Starting the clip and then zeroing its speed holds it paused, so a hit can resume it by
        // setting speed to 1.
        rumbleAnim.Play();
        rumbleAnim["DebrisBarrierRumble"].speed = 0;
    }

    public void Start() {
        sceneSounds = transform.root.GetComponent<SceneSounds>();
    }

    public void OnTriggerEnter(Collider col) {
        StaffChargeHand hand = col.GetComponent<StaffChargeHand>();
        if(hand && hittable) {
            timeOfLastHit = Time.time;

            loopingHurtParticles.transform.position = col.transform.position;
            loopingHurtParticles.enableEmission = true;

            activeAnim = true;
            rumbleAnim["DebrisBarrierRumble"].speed = 1;
            health -= 10;

            // With the default health of 50, the fifth hit brings it to 0.
            if(health <= 0) {
                loopingHurtParticles.enableEmission = false;
                activeAnim = false;
                rumbleAnim.Stop();

                foreach(Rigidbody body in debrisPieces) {
                    body.isKinematic = false;
                    body.useGravity = true;

                    // Upward force ranges from 350 to 650, and sideways force ranges from -175 to
                    // 175.
                    Vector3 dir = Vector3.up * (350 + 300 * Random.value) + Vector3.right * 350 * (0.5f - Random.value);

                    body.AddForce(dir);
                }

                // Clearing hittable stops hits during the four-second wait from running this
                // branch again.
                hittable = false;
                staffCollider.SetActive(false);
                backgroundPiece.SetActive(false);

                SavedGame.SaveBarrierOpen(barrier);
                SoundConfig.play(audioSources.GetIdle(), localSoundConfig.debriExplode, SoundPriority.Default, sceneSounds);
                StartCoroutine(WaitAndDestroy());
            }
        }
    }

    public void Update() {
        if(activeAnim && Time.time - timeOfLastHit > 0.2f) {
            activeAnim = false;
            loopingHurtParticles.enableEmission = false;
            rumbleAnim["DebrisBarrierRumble"].speed = 0;
        }
    }

    public IEnumerator WaitAndDestroy() {
        yield return new WaitForSeconds(4f);
        Destroy(gameObject);
    }
}
