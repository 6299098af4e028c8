/*
 * A box component keeps its material in step with its Attractor's charge, plays impact and charge
 * sounds chosen by its size class, and passes charge changes on to follower attractors. Awake
 * registers this box as a listener on the Attractor, retains the shared box sound config (released
 * in OnDestroy), sizes the box from its BoxCollider when set to Auto, and registers charge sounds
 * on the ChargeSoundEmitter. Charge callbacks swap materials through textureCharge, while
 * TryTexture picks material sets keyed by the rounded scale. Die either destroys the object at
 * once or runs a destruction animation coroutine first.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Attractor))]
[System.Serializable]
public class BasicAttractor : SceneBehaviour, IAttractorListener, IVulnerable {
	/// <summary>
	/// Taken from SoundConfig.config.box in Awake with Retain, and released in OnDestroy, so the
	/// two calls stay paired per instance.
	/// </summary>
	BoxSounds localSoundConfig;
	[System.NonSerialized]
	public SceneSounds sceneSounds;

	public bool usesAudioSources = true;

	public SizeClassification _classification = SizeClassification.Auto;

	/// <summary>
	/// Forces TryTexture to reload materials even when the scale has not changed; set by
	/// OnChargeableChange.
	/// </summary>
	bool dirty;
	[SerializeField]
	int applied_texture_x = 1;
	[SerializeField]
	int applied_texture_y = 1;

	[SerializeField]
	protected Attractor attractor;
	[SerializeField]
	protected AudioSourcePool audioSources;

	[SerializeField]
	public bool useSpecialMaterials;
	/// <summary>
	/// Each follower is given this box's new charge whenever OnChargeChange runs.
	/// </summary>
	public List<Attractor> followers = new List<Attractor>();
	//if this is set to true, audio for following objects won't play
	public bool silentFollowers;

    //explosion effect on destruction
    public exSpriteAnimation destruction;
    public exSpriteAnimation smoke;

    public float eatingZPos; //the value of z the box will go to while being eaten. it will do so immediately before entering the hole.

    /// <summary>
    /// Makes repeated Die calls start the destruction coroutine only once.
    /// </summary>
    bool destructing = false;
	public bool canPlayCollisionSound = false;

	public Material positiveMaterial;
	public Material negativeMaterial;
	public Material neutralMaterial;

    /// <summary>
    /// The force flag is ignored; both overloads behave the same.
    /// </summary>
    public override bool Die(CauseOfDeath cod, bool force) { return Die(cod); }
	/// <summary>
	/// Animates only when both animations are assigned, otherwise destroys immediately; returns
	/// true in both cases.
	/// </summary>
	public override bool Die(CauseOfDeath cod) {
		if (destruction && smoke) {
			if (!destructing) {
				destructing = true;
				StartCoroutine(DestructionAnimation(cod));
			}
		}
		else {
			GameObject.Destroy(gameObject);
		}
		return true;
	}

	ChargeWave _waveParent;
	/// <summary>
	/// Resolved lazily through ChargeWave.WaveParent and cached, with a new lookup whenever the
	/// cached one tests false.
	/// </summary>
	ChargeWave waveParent {
		get {
			if (!_waveParent) {
				_waveParent = ChargeWave.WaveParent(transform);
			}
			return _waveParent;
		}
	}

	//for now just does a simple destruction
	public System.Collections.IEnumerator DestructionAnimation(CauseOfDeath cod) {
		// Hides the box mesh so that only the animation stays visible.
		renderer.enabled = false;
        destruction.Play("destruct");
        // An eaten box moves to eatingZPos and plays no smoke; other causes play smoke in place.
        if(cod == CauseOfDeath.Eaten) {
            transform.position = new Vector3(transform.position.x, transform.position.y, eatingZPos);
        } else {
            smoke.Play("smoke");
        }
		// Waits for the longer of the two clips even when smoke was not played, e.g. destruct 0.6
		// s and smoke 1.2 s wait 1.2 s.
		yield return new WaitForSeconds( Mathf.Max(destruction.GetAnimation("destruct").length, smoke.GetAnimation("smoke").length) );
		Destroy(gameObject);
	}

	[System.NonSerialized]
	static bool wavesRunning = false;
	/// <summary>
	/// Per-instance guard: if a follower's charge change leads back to this box, the nested
	/// OnChargeChange does nothing.
	/// </summary>
	bool changingCharge = false;

    public System.Collections.IEnumerator WaitForSceneDoneLoading() {
        yield return new WaitForSeconds(0.5f);
        canPlayCollisionSound = true;
    }

	/// <summary>
	/// Player contacts use the impactPlayer clips, anything else the impactGround clips. Speed
	/// bands: below noSpeed silent, below lowSpeed low, below mediumSpeed medium, else high; e.g.
	/// speed 3 with noSpeed 1, lowSpeed 2, mediumSpeed 5 is medium. Auto and Long both fall to the
	/// Long clip. Nothing plays while the audio pool is busy or before canPlayCollisionSound is
	/// set.
	/// </summary>
	public void OnCollisionEnter(Collision collision) {
		if(canPlayCollisionSound == true) {
			if(collision.gameObject.GetComponent<Player>()) {
				if(usesAudioSources && !audioSources.Busy()) {
					if(collision.relativeVelocity.magnitude >= SoundConfig.config.globalConfig.box.noSpeed) {
						if(collision.relativeVelocity.magnitude < SoundConfig.config.globalConfig.box.lowSpeed) {
							if(_classification == SizeClassification.Small) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerSmall,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Medium) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerMedium,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Large) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerLarge,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerLong,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							}
						} else if(collision.relativeVelocity.magnitude < SoundConfig.config.globalConfig.box.mediumSpeed) {
							if(_classification == SizeClassification.Small) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerSmall,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Medium) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerMedium,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Large) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerLarge,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerLong,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							}
						} else {
							if(_classification == SizeClassification.Small) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerSmall,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Medium) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerMedium,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Large) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerLarge,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactPlayerLong,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							}
						}
					}
				}
			} else {
				// Same band and size logic as the player branch, with the ground clips.
				if(usesAudioSources && !audioSources.Busy()) {
					if(collision.relativeVelocity.magnitude >= SoundConfig.config.globalConfig.box.noSpeed) {
						if(collision.relativeVelocity.magnitude < SoundConfig.config.globalConfig.box.lowSpeed) {
							if(_classification == SizeClassification.Small) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundSmall,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Medium) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundMedium,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Large) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundLarge,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundLong,SoundConfig.config.globalConfig.box.impactLowSound,SoundPriority.Impact(transform.position),sceneSounds);
							}
						} else if(collision.relativeVelocity.magnitude < SoundConfig.config.globalConfig.box.mediumSpeed) {
							if(_classification == SizeClassification.Small) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundSmall,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Medium) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundMedium,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Large) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundLarge,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundLong,SoundConfig.config.globalConfig.box.impactMediumSound,SoundPriority.Impact(transform.position),sceneSounds);
							}
						} else {
							if(_classification == SizeClassification.Small) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundSmall,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Medium) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundMedium,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else if(_classification == SizeClassification.Large) {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundLarge,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							} else {
								SoundConfig.play(audioSources.GetIdle(),localSoundConfig.impactGroundLong,SoundConfig.config.globalConfig.box.impactHighSound,SoundPriority.Impact(transform.position),sceneSounds);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// AttachAttractor runs first so charge callbacks reach this box, and localSoundConfig is set
	/// before the emitter section reads it.
	/// </summary>
	public override void Awake() {

		AttachAttractor();

        StartCoroutine(WaitForSceneDoneLoading());

        localSoundConfig = SoundConfig.config.box;
		localSoundConfig.Retain();

		// An unassigned sceneSounds falls back to the one on the hierarchy root.
		if(!sceneSounds) {
			sceneSounds = transform.root.GetComponent<SceneSounds>();
		}

		//classify box
		if(_classification == SizeClassification.Auto) {
			//look for the box collider
			BoxCollider box = GetComponent<BoxCollider>();
			if(box) {
				// Scale times collider size, made absolute so mirrored (negative) scales classify
				// like positive ones; z is never used below.
				Vector3 size = Vector3.Scale(transform.localScale,box.size);
				size = new Vector3(Mathf.Abs(size.x),Mathf.Abs(size.y),Mathf.Abs(size.z));
				//if one sid f the box is at least 4 times as long as the other, box if long
				//otherwise determine size based on area (downtimes two because this will be halved when classifying how high ChargeableAudioSources go for degree)
				float magnitude = size.x * size.y;
				// Examples: 5x1 gives ratio 5 and is Long; 1x1 has area 1 < 2.25 and is Small; 2x2
				// has area 4 < 6.25 and is Medium; 3x3 has area 9 and is Large.
				if(
				   (size.x / size.y) > 4.0f ||
				   (size.y / size.x) > 4.0f )
				{
					_classification = SizeClassification.Long;
				//small
				} else if( magnitude < 1.5f * 1.5f) {
					_classification = SizeClassification.Small;
				//medium
				} else if( magnitude < 2.5f * 2.5f) {
					_classification = SizeClassification.Medium;
				} else {
					_classification = SizeClassification.Large;
				}

			} else {
				// The class stays Auto, which the branches below treat like Long.
				Debug.LogWarning(gameObject.name + " is missing its BoxCollider, and can not be classified automatically.",this);
			}
		}

		//assign the sounds for the box
		if(usesAudioSources) {
			// The pool is only fetched here when usesAudioSources is set; otherwise the serialized
			// value stays.
			audioSources = GetComponent<AudioSourcePool>();

			ChargeSoundEmitter emitter = GetComponent<ChargeSoundEmitter>();
			// The final else also catches Auto, so an unclassified box gets the Long charge
			// sounds.
			if(_classification == SizeClassification.Small) {
				emitter.AddChargeSoundTripple(localSoundConfig.receiveSmallCharge,localSoundConfig.maintainSmallCharge,localSoundConfig.looseSmallCharge);
			} else if(_classification == SizeClassification.Medium) {
				emitter.AddChargeSoundTripple(localSoundConfig.receiveMediumCharge,localSoundConfig.maintainMediumCharge,localSoundConfig.looseMediumCharge);
			} else if(_classification == SizeClassification.Large) {
				emitter.AddChargeSoundTripple(localSoundConfig.receiveLargeCharge,localSoundConfig.maintainLargeCharge,localSoundConfig.looseLargeCharge);
			} else {
				emitter.AddChargeSoundTripple(localSoundConfig.receiveLongCharge,localSoundConfig.maintainLongCharge,localSoundConfig.looseLongCharge);
			}
			emitter.ActivateGroup(0);
		}
	}

	public void OnDestroy() {
		localSoundConfig.Release();
	}

	/// <summary>
	/// Write-only. Positive and Negative get their own material, and any other charge gets the
	/// neutral one; nothing happens without a renderer.
	/// </summary>
	public Charge textureCharge {
		set {
			if(renderer) {
				if(value == Charge.Positive) {
					renderer.material = positiveMaterial;
				} else if(value == Charge.Negative) {
					renderer.material = negativeMaterial;
				} else {
					renderer.material = neutralMaterial;
				}
			}
		}
	}

	//call this whenever the box orientation is changed
	public bool AttachAttractor() {
		// Returns whether the found Attractor differs from the stored one; the reference is only
		// replaced when a component is found, so a missing one keeps the old reference yet still
		// reports true.
		Attractor att = GetComponent<Attractor>();
		bool changed = (att != attractor);
		if(att) {
			SetAttractor(att);
		}
		return changed;
	}

	public void SetAttractor(Attractor a) {
		attractor = a;
		attractor.AddListener(this);
	}

	public override void OnChargeChange(Charge old_c, Charge new_c) {

		if(!changingCharge) {

			changingCharge = true;

			textureCharge = new_c;
			if(usesAudioSources) {
				// The radio sound plays only from the box that starts a propagation, and only if
				// it has followers, a Player exists and followers are not silent.
				if(followers.Count != 0 && Player.player && !wavesRunning && !silentFollowers) {
					//play static sound
					SoundConfig.play(audioSources.GetIdle(),localSoundConfig.radio,SoundPriority.NearbyObject(Player.player.transform.position),sceneSounds);
				}
			}
			//set followers to the same charge
			foreach(Attractor follower in followers) {
				if(follower) {
					//if this initiated the charge change
					bool parent = !wavesRunning;
					wavesRunning = true;
					follower.SetCharge(new_c);
					if(parent && !silentFollowers) {
						//sent the wave
						waveParent.Wave(new_c,follower.transform.position);
					}
					// The originator resets the flag to false after each follower; nested boxes
					// leave it true for the outer loop.
					wavesRunning = !parent;
				} else {
					Debug.LogWarning(gameObject.name + " is missing a follower",this);
				}
			}

			changingCharge = false;
		}
	}
	/// <summary>
	/// Updates the material only, with no follower propagation or sound.
	/// </summary>
	public override void OnChargeReset(Charge c) {
		textureCharge = c;
	}

	/// <summary>
	/// Marks the box dirty so Refresh reloads the locked or unlocked material variants even at the
	/// same scale.
	/// </summary>
	public override void OnChargeableChange(bool newChargeable) {
		dirty = true;
		Refresh();
	}

	/// <summary>
	/// Builds a key such as "2x3" from the scale. If no set exists for it, the last applied key is
	/// used and the stored size is kept. Returns true only when materials were applied; false when
	/// nothing changed, no set exists, or useSpecialMaterials is on.
	/// </summary>
	public bool TryTexture(int x, int y) {
		if(applied_texture_x != x || applied_texture_y != y || dirty) {
			dirty = false;
			//switch sets and update
			BasicAttractorTextureSet set = null;
			string mat = (x + "x" + y);
			//if a suitable set of materials where found
			if(TextureConfig.config.database.TryGetValue(mat,out set)) {
				applied_texture_x = x;
				applied_texture_y = y;
			} else  {
				TextureConfig.config.database.TryGetValue((applied_texture_x + "x" + applied_texture_y),out set);
			}
			if(set != null && !useSpecialMaterials) {
				// A chargeable attractor gets the normal materials; otherwise the locked variants
				// are used.
				if(attractor && attractor.chargeable) {
					positiveMaterial = set.positive;
					neutralMaterial = set.neutral;
					negativeMaterial = set.negative;
				} else {
					positiveMaterial = set.positive_locked;
					neutralMaterial = set.neutral_locked;
					negativeMaterial = set.negative_locked;
				}
				//set the texture
				if(!attractor) {
					// The Attractor is looked up here when none is stored yet.
					attractor = GetComponent<Attractor>();
					if(!attractor) {
						Debug.Log("'" + gameObject.name + "' needs to have an Attractor script",this);
					}
				}
				// Reapplies the current charge so the new material set shows right away.
				textureCharge = attractor.charge;

				return true;
			}
		}

		return false;
	}


	[ContextMenu("Refresh")]
	public bool Refresh() {
		// x uses RoundToInt of the absolute scale, y the absolute value of the rounded scale; e.g.
		// scale (2.4, -3.6) gives key "2x4". Refresh returns false whatever TryTexture reports.
		if(TryTexture( Mathf.RoundToInt(Mathf.Abs(transform.localScale.x)), ((int)Mathf.Abs(Mathf.Round(transform.localScale.y))) )) {
		}
		return false;
	}

    /// <summary>
    /// Auto is replaced in Awake from the BoxCollider size; wherever it remains, it is handled like
    /// Long.
    /// </summary>
    [System.Serializable]
    public enum SizeClassification {
        Small,
        Medium,
        Large,
        Long,
        Auto
    }

    /// <summary>
    /// Setting this after Awake does not change the registered charge sounds, but impact sounds use
    /// the new class straight away.
    /// </summary>
    public SizeClassification classification {
        get { return _classification; }
        set { _classification = value; }
    }
}
