/*
 * Holds what ContactAwareBody reports about one merged contact direction: surface flag, friction,
 * rigidbody, speed and when contact was last lost.
 */
using UnityEngine;

[System.Serializable]
public class ContactData {

	protected bool _antiStop;
	protected bool _contact;
	protected float _friction;
	protected Rigidbody _rigidbody;
	protected float _graceTime;
	protected Vector3 _speed;
	private bool _useCustomSpeed;

	/// <summary>
	/// True while touching, or until graceDuration seconds after graceTime.
	/// </summary>
	public bool recentContact {
		get {
			return _contact ? true : Time.time < _graceTime + ContactAwareBody.graceDuration;
		}
	}

	/// <summary>
	/// Returns the rigidbody's live velocity, or zero without one, until a value is assigned; after
	/// that, the stored value is always returned.
	/// </summary>
	public Vector3 speed {
		get {
			if(_useCustomSpeed) return _speed;
			return rigidbody ? rigidbody.velocity : Vector3.zero;
		}
		set {
			_useCustomSpeed = true;
			_speed = value;
		}
	}

	public bool antiStop {
		get { return _antiStop; }
		set { _antiStop = value; }
	}

	public bool contact {
		get { return _contact; }
		set { _contact = value; }
	}

	public float friction {
		get { return _friction; }
		set { _friction = value; }
	}

	public Rigidbody rigidbody {
		get { return _rigidbody; }
		set { _rigidbody = value; }
	}

	public float graceTime {
		get { return _graceTime; }
		set { _graceTime = value; }
	}
}
