using UnityEngine;

/// <summary>
/// Runs the fight against Nicolai: a start trigger begins it, the fight animation's events fire
/// the red and blue shots, and Nikolai pulls the lever when he reaches it.
/// </summary>
[System.Serializable]
[RequireComponent(typeof(AudioSourcePool))]
public class Nikolas : MonoBehaviour {
	[System.NonSerialized]
	public static Nikolas boss;
	
	public Animation fightAnimation;
	public GameObject redShot;
	public GameObject blueShot;
	public Transform shotPoint;
	public float shotSpeed = 10;
	public Nikolai nikolai;
	
	NikolaiSounds localSoundConfig;
	SceneSounds sceneSounds;
	AudioSourcePool audioSources;
	bool fighting;
	
	public void Awake() {
		boss = this;
		localSoundConfig = SoundConfig.config.nikolai;
		audioSources = GetComponent<AudioSourcePool>();
	}
	
	public void Start() {
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	/// <summary>
	/// Starts only once; both start triggers lead here.
	/// </summary>
	public void StartBossFight() {
		if (fighting) return;
		fighting = true;
		if (fightAnimation)
			fightAnimation.Play();
	}
	
	/// <summary>
	/// True fires the red shot, false the blue one, from shotPoint along its right.
	/// </summary>
	public void NewShot(bool red) {
		GameObject shot = (GameObject)Instantiate(red ? redShot : blueShot, shotPoint.position, shotPoint.rotation);
		if (shot.rigidbody)
			shot.rigidbody.velocity = shotPoint.TransformDirection(Vector3.right) * shotSpeed;
		SoundConfig.play(audioSources.GetIdle(), red ? localSoundConfig.redBallFire : localSoundConfig.blueBallFire, SoundPriority.Default, sceneSounds);
	}
	
	/// <summary>
	/// Nikolai takes his place at the lever's animation point and pulls.
	/// </summary>
	public void StartLevelPulled(Transform animationPoint) {
		nikolai.transform.position = animationPoint.position;
		nikolai.PullLever();
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.pullLever, SoundPriority.Default, sceneSounds);
	}
}
