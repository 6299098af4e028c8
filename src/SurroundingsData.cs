/*
 * Holds the merged ground and ceiling ContactData and the front direction index built by
 * ContactAwareBody.GetSurroundingsData.
 */
using UnityEngine;

[System.Serializable]
public class SurroundingsData {

	protected ContactData _ground;
	protected ContactData _ceiling;
	protected long _frontDirection;

	public ContactData ground {
		get { return _ground; }
		set { _ground = value; }
	}

	public ContactData ceiling {
		get { return _ceiling; }
		set { _ceiling = value; }
	}

	public long frontDirection {
		get { return _frontDirection; }
		set { _frontDirection = value; }
	}
}
