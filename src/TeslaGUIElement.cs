/*
 * A menu element that plays hover, flip-in, flip-out and change animations with menu sounds, and
 * reports its blocked state to attached listeners. The hover and flip methods return animation
 * lengths in seconds, so callers can time what follows. Flip-out hides the element's meshes only
 * after its animation ends, through a delayed call. Awake must run before any of these, because it
 * finds the animation components and retains the shared menu sound config, which OnDestroy
 * releases.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TeslaGUIElement : MonoBehaviour
{
		public MenuSet belongsToSet;
		public GameObject objectWithMainMesh;
		public string MouseOverAnimation = "button_over";
		public string MouseOverEndAnimation = "button_off";
		public string FlipInAnimation = "button_pop_in";
		public string FlipOutAnimation = "button_pop_out";
		public string ChangeAnimation = "button_change";
		public bool noAnimations = false;
		public bool noMouseOver = false;
		public bool objectsOnMouseOver = false;
		public bool mouseOverEndOnClick = true;
		public GameObject[] objectsToActivateFromScript;
		
		public bool isSelectable = true;
		
		/// <summary>
		/// The two flags are kept apart, but listeners only ever see them combined with OR.
		/// </summary>
		private bool _isBlocked = false;
		private bool _isStandardKeybind = false;
		
		public int xIndex = 0;
		public int yIndex = 0;
		
		public TeslaGUIIndexExceptions[] indexExceptions;

		public bool isBlocked
		{
			get{return _isBlocked;}
			set{
				// Listeners are told before the field is stored, using the new value OR the
				// keybind flag. For example, setting false while isStandardKeybind is true still
				// sends true.
				foreach(TeslaGUIElementListener l in listeners)
					l.OnElementBlocked(value||_isStandardKeybind);
				
				_isBlocked=value;
			}
		}
		
		public bool isStandardKeybind
		{
			get{return _isStandardKeybind;}
			set{
				// Same as isBlocked, mirrored: the new value is ORed with the stored blocked flag.
				foreach(TeslaGUIElementListener l in listeners)
					l.OnElementBlocked(value||_isBlocked);
				
				_isStandardKeybind=value;
			}
		}
		
		public SuitToggleMode suitToggleMode;
		
		public GameObject[] objectsForSuitTogglingMode;
		public GameObject[] objectsForResettable;

		public TeslaGUIElementListener[] listeners;

		protected MenuSounds localSoundConfig;

		protected SceneSounds sceneSounds;

		protected AudioSourcePool audioSources;

		protected GUIAnimate ourAnims;
		protected GUIAnimate ourSelectedAnims;

		protected Animation regularAnims;
		protected Animation regularSelectAnims;

		protected TeslaGUIManager manager;

		[System.Serializable]
		public enum SuitToggleMode
		{
			Default,OnlyWhenSuitToggling,OnlyWhenNotSuitToggling
		}

		/// <summary>
		/// Wraps an Action as a Boo ICallable so TimeDelayFramework can invoke it. The arguments
		/// are ignored and null is returned.
		/// </summary>
		private class DelayedCall : Boo.Lang.ICallable
		{
			private readonly Action action;

			public DelayedCall(Action action)
			{
				this.action = action;
			}

			public object Call(object[] args)
			{
				action();
				return null;
			}
		}
		
		/// <summary>
		/// Animation components are looked up on this object first and then on the
		/// "AnimationContainer" child. Selection animations are looked up only when mouse-over is
		/// enabled. AfterAwake runs last, so overrides can rely on these fields.
		/// </summary>
		public void Awake ()
		{
			localSoundConfig = SoundConfig.config.menu;
			localSoundConfig.Retain();
			audioSources = GetComponent<AudioSourcePool>();
			if(objectsToActivateFromScript!=null){
				foreach(GameObject g in objectsToActivateFromScript)
					g.SetActive(false);
			}

			manager = TeslaGUIManager.manager;

			if(!noAnimations)
			{
				ourAnims = GetComponent<GUIAnimate>();
				//he can put it in a child, can't he? bastard.
				if(!ourAnims)
					ourAnims = transform.Find("AnimationContainer").GetComponent<GUIAnimate>();
				
				if(!noMouseOver)
				{
					ourSelectedAnims = transform.Find("AnimationContainer/SelectionAnimationContainer").GetComponent<GUIAnimate>();
					regularSelectAnims = transform.Find("AnimationContainer/SelectionAnimationContainer").GetComponent<Animation>();
				}
				regularAnims = GetComponent<Animation>();
				if(!regularAnims)
					regularAnims = transform.Find("AnimationContainer").GetComponent<Animation>();
			}
			
			AfterAwake();
		}
		
		public virtual void Start ()
		{
			sceneSounds = transform.root.GetComponent<SceneSounds>();
		}
		
		public void OnDestroy()
		{
			localSoundConfig.Release();
		}
		
		public virtual void AfterAwake ()
		{
		}
		
		/// <summary>
		/// Returns the hover animation length, or 0 when the element is blocked or when animations
		/// or mouse-over are off. Selection effects apply only if isSelectable.
		/// </summary>
		public virtual float OnMouseOver ()
		{
			if(!_isBlocked)
			{
				if(isSelectable)
				{
					if(objectsOnMouseOver)
					{
						foreach(GameObject g in objectsToActivateFromScript)
							g.SetActive(true);
					}
					else
					{
						// The selector light is set to the element's position, then offset by -4
						// in z and -2 in y. For example, an element at (10,5,0) puts the light at
						// (10,3,-4).
						TeslaGUIManager.manager.selectorLight.position = transform.position;
						Vector3 lightPosition = TeslaGUIManager.manager.selectorLight.position;
						lightPosition.z = lightPosition.z-4;
						TeslaGUIManager.manager.selectorLight.position = lightPosition;
						lightPosition = TeslaGUIManager.manager.selectorLight.position;
						lightPosition.y = lightPosition.y-2;
						TeslaGUIManager.manager.selectorLight.position = lightPosition;
					}
				}
			
				if(!noAnimations && !noMouseOver)
				{
					ourSelectedAnims.PlayAnimation(MouseOverAnimation);
					SoundConfig.play(audioSources.GetIdle (),localSoundConfig.hoverOn,SoundPriority.Menu,sceneSounds);
					return regularSelectAnims[MouseOverAnimation].length;
				}
				else
					return 0;
			}
			else
				return 0;
		}
		
		public virtual float OnMouseOverEnd (bool clicked)
		{
			if(!_isBlocked)
			{
				// A click with mouseOverEndOnClick off plays the change animation instead and
				// returns -1. The hover state and objects are left as they are.
				if(clicked && !mouseOverEndOnClick)
				{
					if(ourAnims!=null)
						ourAnims.PlayAnimation(ChangeAnimation);
					return -1;
				}
				
				if(isSelectable)
				{
					if(objectsOnMouseOver)
					{
						foreach(GameObject g in objectsToActivateFromScript)
							g.SetActive(false);
					}
				}
				
				if(!noAnimations && !noMouseOver)
				{
					SoundConfig.play(audioSources.GetIdle (),localSoundConfig.hoverOff,SoundPriority.Menu,sceneSounds);
					// Plays the hover animation backwards, so the returned length matches the
					// reverse play.
					ourSelectedAnims.PlayBackwardsImportant(MouseOverAnimation);
					return regularSelectAnims[MouseOverAnimation].length;
				}
				else
					return 0;
			}
			else
				return 0;
		}
		
		/// <summary>
		/// Script objects are hidden at once. Meshes are hidden only after the flip-out length has
		/// passed, through a delayed call under the manager's identifier. With noAnimations set,
		/// nothing is hidden and 0 is returned.
		/// </summary>
		public virtual float OnFlipOut(bool silent)
		{
			foreach(GameObject g in objectsToActivateFromScript)
				g.SetActive(false);

			if(!noAnimations)
			{
				if(!silent)
					SoundConfig.play(audioSources.GetIdle (),localSoundConfig.flippedOut,SoundPriority.Menu,sceneSounds);
				ourAnims.PlayAnimationImportant(FlipOutAnimation);
				var realTime = regularAnims[FlipOutAnimation].length;

				TimeDelayFramework.AddWithId(realTime, TeslaGUIManager.timeDelayIdentifier, new DelayedCall(delegate
				{
					SetMeshTo(false);
				}));
				
				return realTime;
			}
			else
				return 0;
		}
		
		public virtual float OnFlipIn()
		{
			if(!noAnimations)
			{
				SoundConfig.play(audioSources.GetIdle (),localSoundConfig.flippedIn,SoundPriority.Menu,sceneSounds);
				ourAnims.PlayAnimation(FlipInAnimation);
				// Unlike flip-out, meshes are shown immediately so the flip-in animation is
				// visible.
				SetMeshTo(true);
				var ourLength = regularAnims[FlipInAnimation].length;
				
				return ourLength;
			}
			else return 0;
		}
		
		public virtual void OnChange()
		{
			if(!noAnimations)
				ourAnims.PlayAnimation(ChangeAnimation);
		}
		
		/// <summary>
		/// Gives 0 when noAnimations is set, because regularAnims was never looked up then.
		/// </summary>
		public virtual float GetFlipInAnimLength ()
		{
			// The length is returned in seconds, fractions included.
			var r = 0f;
			
			if(!noAnimations)
				r=regularAnims[FlipInAnimation].length;
		
			return r;
		}
		
		/// <summary>
		/// The base element has no action. Subclasses override this to supply one.
		/// </summary>
		public virtual Boo.Lang.ICallable Function ()
		{
			return null;
		}
		
		public void SetMeshTo(bool state)
		{
			// The Unity null check covers a delayed call from OnFlipOut that runs after this
			// element was destroyed.
			if(this && this.gameObject)
			{
				// Without the includeInactive argument, renderers on inactive children are not
				// returned and stay as they are.
				var meshes = gameObject.transform.GetComponentsInChildren<MeshRenderer>();
				if(state)
				{
					foreach(MeshRenderer renderer in meshes)
						renderer.enabled = true;
				}
				else
				{
					foreach(MeshRenderer renderer in meshes)
						renderer.enabled = false;
				}
			}
		}

		/// <summary>
		/// Turns on every script-controlled object regardless of the blocked or selectable state.
		/// </summary>
		public virtual void ActivateYourObject ()
		{
			foreach(GameObject g in objectsToActivateFromScript)
			{
				g.SetActive(true);
			}
		}
}
