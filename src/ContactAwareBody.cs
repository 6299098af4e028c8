/*
 * Sorts each collision contact point into one of eight compass directions by its normal and keeps
 * a list of touching objects for each direction. When an object leaves a direction, the time and
 * collider are recorded, so ground, ceiling and rigidbody can still be reported for graceDuration
 * seconds. Collision callbacks update these lists, tell the listener about new ceiling, ground or
 * front contacts and about lost ground, and mark a cached SurroundingsData as stale. A 0.2 s
 * coroutine lets FixedUpdate purge dead ground entries and allow one OnCollisionStay
 * reclassification round. SetListener must be called before collisions arrive, because the
 * callbacks use the listener without a null check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A contact aware body
/// is a body capable of gathering knowledge
/// about its contacts with other objects,
/// such as standing on the ground, touching
/// a ceiling or pushing against a wall.
///
/// Implementation:
/// - Stores, for each of the eight raybox
///   directions, the objects in contact
///   at that direction
/// - Keeps a short grace time after a
///   contact at a direction is lost
/// </summary>
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(Rigidbody))]
[System.Serializable]
public partial class ContactAwareBody : SceneBehaviour {

	public const float graceDuration = 0.15f;
	
	private IContactAware listener;

	//see? a roombox
	public const int numDirections = 8;
	public const int Right = 0;
	public const int AboveRight = 1;
	public const int Above = 2;
	public const int AboveLeft = 3;
	public const int Left = 4;
	public const int BeneathLeft = 5;
	public const int Beneath = 6;
	public const int BeneathRight = 7;

	/// <summary>
	/// _rawContact reads only element 0, so later objects in the same direction count only once
	/// earlier ones are removed; CanPush and CleanTable still scan every entry.
	/// </summary>
	private List<GameObject>[] objectsInContactAt = new List<GameObject>[numDirections] { 
		new List<GameObject>(), 
		new List<GameObject>(),
		new List<GameObject>(),
		new List<GameObject>(),
		new List<GameObject>(),
		new List<GameObject>(),
		new List<GameObject>(),
		new List<GameObject>()
	};

	/// <summary>
	/// These hold, per direction, the collider and Time.time of the last removal. A zero time puts
	/// grace in the past except during the first graceDuration seconds of play.
	/// </summary>
	private Collider[] latestGraceContact = new Collider[numDirections];
	private float[] graceContactTime = new float[numDirections];
	
	private BoxCollider boxCollider;
	private Transform localTransform;

	public void SetListener(IContactAware l) {
		listener = l;
	}
	
	/// <summary>
	/// This is set every 0.2 s by AnnounceCollisionChecks and consumed by FixedUpdate.
	/// </summary>
	private bool dirtyCollisions = false;
	
	/// <summary>
	/// This is true only during the physics step in which FixedUpdate consumed dirtyCollisions, and
	/// it gates OnCollisionStay.
	/// </summary>
	private bool checkCollisions = false;
	
	/// <summary>
	/// Any list change sets this flag; the cache is also keyed on which way the caller faces.
	/// </summary>
	private bool surroundingsChanged = true;
	private bool surroundingsCacheFacingLeft = true;
	private SurroundingsData surroundingsCache;
		
	/// <summary>
	/// The cached result is returned unless contacts changed or the facing differs. Ground merges
	/// Beneath with the two beneath diagonals, and ceiling merges Above with the two above
	/// diagonals. Facing decides which diagonal goes in as the forward or backward pointer and
	/// which side is reported as frontDirection. Grace is not part of the cache key, but
	/// ContactData.recentContact reads Time.time itself.
	/// </summary>
	public SurroundingsData GetSurroundingsData(bool turnedLeft) {
		
		if(!surroundingsChanged && (turnedLeft == surroundingsCacheFacingLeft)) {
			return surroundingsCache;
		}
		
		//let's do some rayline pointer mapping
		long forward;
		long ceilingForwardPointer;
		long ceilingBackwardPointer;
		long beneathForwardPointer;
		long beneathBackwardPointer;
		
		if(turnedLeft) {
			forward = Left;
			beneathForwardPointer  = BeneathLeft;
			beneathBackwardPointer = BeneathRight;
			ceilingForwardPointer  = AboveRight;
			ceilingBackwardPointer = AboveLeft;
		} else {
			forward = Right;
			beneathForwardPointer  = BeneathRight;
			beneathBackwardPointer = BeneathLeft;
			ceilingForwardPointer  = AboveLeft;
			ceilingBackwardPointer = AboveRight;
		}	
		
		ContactData ground = this._mergeContacts(Beneath, beneathForwardPointer, beneathBackwardPointer);
		ContactData ceiling = this._mergeContacts(Above, ceilingForwardPointer, ceilingBackwardPointer);
		
		surroundingsCacheFacingLeft = turnedLeft;
		surroundingsChanged = false;
		
		surroundingsCache = new SurroundingsData(){
			ground = ground,
			ceiling = ceiling,
			frontDirection = forward
		};
		return surroundingsCache;
	}

	/// <summary>
	/// Returns the first object in direction d, or null when that list is empty.
	/// </summary>
	private GameObject _rawContact(long d) {
		return ((objectsInContactAt[(int)d].Count > 0) ? objectsInContactAt[(int)d][0] : null);
	}
	
	/// <summary>
	/// ob may be null, which yields contact false with the direction's grace time, so callers can
	/// still report a contact that recently lapsed.
	/// </summary>
	private ContactData _contact(GameObject ob, long d) {
		bool contact 			= false;
		AntiStopAnimationSurface stopAnimation 		= null;
		FlyingCarpetSurface flyCarpet 				= null;
		Rigidbody rb					= null;
		
		if(ob) {
			contact = true;
			stopAnimation	= ob.GetComponent<AntiStopAnimationSurface>();
			flyCarpet		= ob.GetComponent<FlyingCarpetSurface>();
			rb				= ob.GetComponent<Rigidbody>();
		}
		
		// A FlyingCarpetSurface supplies its own friction; any other surface, and no object at
		// all, gets 0.109.
		float friction;
		if(flyCarpet) friction = flyCarpet.friction; 
		else friction = 0.109f;
		
		//when under grace, still report the player
		//as being on top of an object if in recent enough
		if(!rb && GroundGracing()){
			// The gracing test looks only at the three beneath directions, even when d is a
			// ceiling direction.
			rb = latestGraceContact[d] ? latestGraceContact[d].GetComponent<Rigidbody>() : null;
		}
					
		return new ContactData(){
			antiStop = (stopAnimation != null),
			contact = contact,
			friction = friction,
			graceTime = graceContactTime[d],
			rigidbody = rb
		};
	}

	/// <summary>
	/// Snapshots the first object in each direction, reclassifies the collision, then returns the
	/// directions whose first object changed. For example, if Beneath holds A and new object B also
	/// lands beneath, B goes second, element 0 stays A, and Beneath is not reported.
	/// </summary>
	private List<long> _acceptNewContacts(Collision collision) {
		GameObject[] past = {
			this._rawContact(Right),
			this._rawContact(AboveRight),
			this._rawContact(Above),
			this._rawContact(AboveLeft),
			this._rawContact(Left),
			this._rawContact(BeneathLeft),
			this._rawContact(Beneath),
			this._rawContact(BeneathRight)
		};
		
		this._checkCollisionForContact(collision);
		
		GameObject[] now = {
			this._rawContact(Right),
			this._rawContact(AboveRight),
			this._rawContact(Above),
			this._rawContact(AboveLeft),
			this._rawContact(Left),
			this._rawContact(BeneathLeft),
			this._rawContact(Beneath),
			this._rawContact(BeneathRight)
		};
		
		List<long> changed = new List<long>();
		for(int direction=0;direction<numDirections;direction++) {
			if(past[direction] != now[direction]) changed.Add(direction);
		}
		return changed;
	}
	
	//merges an object contact!
	private ContactData _mergeContacts(long centerDirection, long upDirection, long downDirection) {
		// A contact in the center direction wins outright. If both diagonals touch, friction and
		// speed are averaged, antiStop is ORed and the later grace time is kept. The rigidbody
		// comes from the upDirection object, or else from its last grace collider. With one
		// diagonal, that contact is reported alone. With none, _contact(null, downDirection) gives
		// contact false with that direction's grace time.
		GameObject center = _rawContact(centerDirection);
		if(center) {
			return _contact(center, centerDirection);
		}
		
		GameObject upside = _rawContact(upDirection);
		GameObject downside = _rawContact(downDirection);
		if(upside && downside) {
			ContactData up = _contact(upside, upDirection) as ContactData;
			ContactData down = _contact(downside, downDirection) as ContactData;

			//when under grace, still report the player
			//as being on top of an object if in recent enough
			Rigidbody latest = latestGraceContact[upDirection] ? latestGraceContact[upDirection].GetComponent<Rigidbody>() : null;
			
			return new ContactData(){
				antiStop = (up.antiStop || down.antiStop),
				contact = true,
				speed = (up.speed + down.speed) / 2,
				friction = (up.friction + down.friction) / 2,
				graceTime = Mathf.Max(up.graceTime, down.graceTime),
				rigidbody = ((up.rigidbody != null) ? up.rigidbody : latest),
			};
		}
		
		if(upside) return _contact(upside, upDirection);
		return _contact(downside, downDirection);
	}
	
	/// <summary>
	/// Front is the side that matches the sign of localScale.x: positive makes Right the front and
	/// negative makes Left. When x is exactly 0, neither side counts as front.
	/// </summary>
	public void OnCollisionEnter(Collision collision) {
		var newContacts = _acceptNewContacts(collision);
		foreach(long direction in newContacts) {
			
			if(direction == Above) listener.OnCeilingContact();
			else if(direction == Beneath) listener.OnGroundContact();
			else if(direction == Right && transform.localScale.x > 0 || direction == Left && transform.localScale.x < 0) listener.OnFrontContact();
		}
	}
	
	public void Start() {
		StartCoroutine(AnnounceCollisionChecks());
	}
	
	/// <summary>
	/// This loop runs for the object's lifetime. The clean-up is deferred to FixedUpdate so that
	/// checkCollisions covers that same physics step's collision callbacks.
	/// </summary>
	public IEnumerator AnnounceCollisionChecks() {
		while(true) {
			dirtyCollisions = true;
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	/// <summary>
	/// Clearing checkCollisions every step means OnCollisionStay reclassifies at most once per 0.2
	/// s, right after the beneath tables are purged.
	/// </summary>
	public void FixedUpdate() {
		this.checkCollisions = false;
		if(dirtyCollisions) {
			CleanContactTables();
			dirtyCollisions = false;
			/*
				this is done here so this
				block will just run once,
				and not once per collisions
			*/
			checkCollisions = true;
		}
	}
	
	/// <summary>
	/// Reclassifies only on flagged steps. It reports a change from grounded to not grounded, but
	/// gaining ground here is not reported, unlike in OnCollisionEnter.
	/// </summary>
	public void OnCollisionStay(Collision collision) {
		if(checkCollisions) {
			bool wasGround = IsGrounded();
			_checkCollisionForContact(collision);
			bool isGround = IsGrounded();
			if(wasGround && !isGround) listener.OnGroundContactLost();
		}
	}
	
	/// <summary>
	/// Removes the object from every direction it occupied and starts the grace window there with
	/// its collider. surroundingsChanged is set even when nothing was removed.
	/// </summary>
	public void OnCollisionExit(Collision collision) {
		bool wasGround = IsGrounded();
		for(int i=0;i<numDirections;i++) {
			if(objectsInContactAt[i].Remove(collision.gameObject)) {
				graceContactTime[i] = Time.time;
				latestGraceContact[i] = collision.collider;
			}
		}
		
		bool isGround = IsGrounded();
		if(wasGround && !isGround) listener.OnGroundContactLost();
		surroundingsChanged = true;
	}
	
	/// <summary>
	/// Does the same clean-up as OnCollisionExit for a given GameObject, using its own collider for
	/// the grace record.
	/// </summary>
	public void OnCollisionDisable(GameObject o) {
		bool wasGround = IsGrounded();

		for(int i=0;i<numDirections;i++) {
			if(objectsInContactAt[i].Remove(o)) {
				graceContactTime[i] = Time.time;
				latestGraceContact[i] = o.collider;
			}
		}
		
		bool isGround = IsGrounded();
		if(wasGround && !isGround) listener.OnGroundContactLost();
		surroundingsChanged = true;
	}
	
	/// <summary>
	/// The body counts as grounded when Beneath, BeneathRight or BeneathLeft has a first object.
	/// </summary>
	public bool IsGrounded() {
		GameObject under = _rawContact(Beneath) ? _rawContact(Beneath) : _rawContact(BeneathRight);
		return ((under) ? under : _rawContact(BeneathLeft)) != null;
	}
	
	/// <summary>
	/// True while any beneath direction lost contact less than graceDuration ago. For example, with
	/// contact lost at 10.00 s: at 10.10 s the bound is 9.95, which is below 10.00, so the body is
	/// gracing; at 10.20 s the bound is 10.05, so it is not.
	/// </summary>
	public bool GroundGracing() {
		float grace = Time.time - graceDuration;
		return (grace < graceContactTime[Beneath] || grace < graceContactTime[BeneathRight] || grace < graceContactTime[BeneathLeft]);
	}
		
	/// <summary>
	/// Forgets beneath contacts and their grace, so no earlier ground carries over; side and
	/// ceiling lists are kept.
	/// </summary>
	public override void OnSceneEnter() {
		base.OnSceneEnter();
		objectsInContactAt[Beneath].Clear();
		objectsInContactAt[BeneathLeft].Clear();
		objectsInContactAt[BeneathRight].Clear();
		surroundingsChanged = true;
		CleanGroundGraces();
	}
	
	/// <summary>
	/// The cached ground ContactData holds its own copy of the time, so it is zeroed too, letting
	/// recentContact agree without a rebuild.
	/// </summary>
	public void CleanGroundGraces() {
		graceContactTime[Beneath] = 0;
		graceContactTime[BeneathLeft] = 0;
		graceContactTime[BeneathRight] = 0;
		if(surroundingsCache != null && surroundingsCache.ground != null) surroundingsCache.ground.graceTime = 0;
	}
	
	/// <summary>
	/// True if any live object lies in direction d and d is the front side given by the sign of
	/// localScale.x. It is always false for directions other than Right and Left.
	/// </summary>
	public bool CanPush(long d) {
		for(int i=0;i<objectsInContactAt[d].Count;i++) {
			GameObject o = objectsInContactAt[d][i];
			if(o) {
				if(d == Right && transform.localScale.x > 0 || d == Left && transform.localScale.x < 0) return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Only the beneath tables are purged; the other directions change only through collision and
	/// disable callbacks.
	/// </summary>
	public void CleanContactTables() {
		CleanTable(Beneath);
		CleanTable(BeneathLeft);
		CleanTable(BeneathRight);
	}
	
	/// <summary>
	/// Removal happens in a second pass because changing the list inside the foreach would break
	/// its enumerator. toRemove is a shared scratch list that is emptied at the end.
	/// </summary>
	public void CleanTable(int number) {
		foreach(GameObject o in objectsInContactAt[number]) {
			if(!o || (o && !o.activeInHierarchy)) toRemove.Add(o);
		}
		
		foreach(GameObject o in toRemove) {
			if(objectsInContactAt[number].Remove(o)) surroundingsChanged = true;
		}

		toRemove.Clear();
	}
	
	private List<GameObject> toRemove = new List<GameObject>();
	
	/// <summary>
	/// Uses the same test as GroundGracing, written as now &lt; lost time + graceDuration.
	/// </summary>
	public bool RecentGraceGround() {
		bool grace = Time.time < graceContactTime[BeneathRight] + graceDuration;
		grace |= (Time.time < graceContactTime[BeneathLeft] + graceDuration);
		grace |= (Time.time < graceContactTime[Beneath] + graceDuration);
		return grace;
	}
	
	/// <summary>
	/// Top is the body's y plus half the scaled collider height; for example, y 2, lossy scale 1.5
	/// and size 1 give a top of 2.75. This relies on Awake having set boxCollider.
	/// </summary>
	public bool CanClimb(long d) {
		//get y
		var top = transform.position.y + (transform.lossyScale.y * boxCollider.size.y) * 0.5f;
		return CanClimbIfTop(d, top, transform.position.y);
	}
	/// <summary>
	/// Same as CanClimb, with the top raised by 0.07.
	/// </summary>
	public bool CanClimbUp(long d) {
		//get y
		var top = transform.position.y + (transform.lossyScale.y * boxCollider.size.y) * 0.5f + 0.07f;
		return CanClimbIfTop(d, top, transform.position.y);
	}
	
	/// <summary>
	/// Caches the BoxCollider and transform that the climb checks and contact classification read.
	/// </summary>
	public void Awake() {
		boxCollider = this.collider as BoxCollider;
		localTransform = this.transform;
	}
	
	/// <summary>
	/// Marks the directions hit by this collision's points, then syncs the lists for this one
	/// object. It is added where hit and removed, with a fresh grace record, where it was listed
	/// but is no longer hit.
	/// </summary>
	private void _checkCollisionForContact(Collision collision) {
		
		//which directions the collided points hit
		bool[] directionHits = new bool[numDirections];
		
		// Divides the circle into eight 45-degree sectors; adding half a sector before dividing
		// centres each sector on its direction.
		float raySlash = 45.0f;
		float centralizer = raySlash * 0.5f;
		
		for(int i=0;i<collision.contacts.Length;i++) {
			// For example, angle 0 gives (0+22.5)/45, truncated to 0, which is Right, and angle
			// 180 gives 4, which is Left. Angle 90 gives 2, Above, when normal.y < 0, and 8 - 2 =
			// 6, Beneath, otherwise. Angle 0 in the second branch gives 8, which the modulo folds
			// to 0.
			float angle = Vector3.Angle(Vector3.left, collision.contacts[i].normal);
			/*
				Vector3.Angle gives no sign, so a normal
				pointing upwards (something beneath us)
				is counted backwards from numDirections,
				mapping it onto the lower half of the raybox.
			*/
			int directionInRad;
			if(collision.contacts[i].normal.y < 0) {
				directionInRad = checked((int)((angle + centralizer) /raySlash));
			} else {
				directionInRad = (checked(numDirections - (int)((angle + centralizer) / raySlash))) % numDirections;
			}
			
			// Side sectors always count. Upper sectors also need the contact point at or above the
			// body's position, and lower sectors need it strictly below.
			directionHits[directionInRad] |= (directionInRad == Right) ||
											  (directionInRad == Left) ||
											  (directionInRad == AboveRight && localTransform.position.y <= collision.contacts[i].point.y) ||
											  (directionInRad == Above && localTransform.position.y <= collision.contacts[i].point.y) ||
											  (directionInRad == AboveLeft && localTransform.position.y <= collision.contacts[i].point.y) ||
											  (directionInRad == BeneathLeft && localTransform.position.y > collision.contacts[i].point.y) ||
											  (directionInRad == Beneath && localTransform.position.y > collision.contacts[i].point.y) ||
											  (directionInRad == BeneathRight && localTransform.position.y > collision.contacts[i].point.y);
		}
				
		for(int d=0;d<numDirections;d++) {
			if(directionHits[d]) { 
				if(!objectsInContactAt[d].Contains(collision.gameObject)) {
					objectsInContactAt[d].Add(collision.gameObject);
					surroundingsChanged = true;
				}
			} else {
				if(objectsInContactAt[d].Contains(collision.gameObject)) {
					objectsInContactAt[d].Remove(collision.gameObject);
					graceContactTime[d] = Time.time;
					latestGraceContact[d] = collision.collider;
					surroundingsChanged = true;
				}
			}
		}
	}
}
