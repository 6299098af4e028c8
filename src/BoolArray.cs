/*
 * Stores bools packed eight per byte in a serialized byte array that grows on demand, and
 * round-trips that array through Base64 text.
 */
using UnityEngine;

[System.Serializable]
public class BoolArray {
	[SerializeField]
	private byte[] _data;

	public BoolArray()
	{
		_data = new byte[0];
	}

	public bool this[int index]
	{
		get
		{
			// Index 13 maps to byte 13/8 = 1, bit 13%8 = 5; indexes past the stored bytes read as
			// false.
			int d = index/8;
			if (d >= _data.Length) 
				return false;
			
			int r = index%8;
			
			return (_data[d] & (1<<r)) != 0;
		}
		set
		{
			int d = index/8;
			int r = index%8;
			
			if(_data == null)
				_data = new byte[d+1];
			else if (d >= _data.Length) {
				// Resizing to d+1 bytes zero-fills the new bytes, so every newly covered index
				// reads false.
				System.Array.Resize(ref _data, d+1);
			}

			if (value) {
				_data[d] = (byte)(_data[d] | (1<<r));
				
			} else {
				_data[d] = (byte)(_data[d] & ~(1<<r));
			}
		}
	}
	
	public int NumTrue() {
		int count = 0;
		for(int i = 0;i < _data.Length;i++) {
			for(int b = 0;b < 8;b++) {
				if((_data[i] & (1<<b)) != 0)
					count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// One bool per stored bit, for helpers that take a plain array (BK.Container.NumTrue).
	/// </summary>
	public static implicit operator bool[](BoolArray a) {
		bool[] flags = new bool[a._data.Length * 8];
		for (int i = 0; i < flags.Length; i++) flags[i] = a[i];
		return flags;
	}
	
	public void Clear() {
		_data = new byte[0];
	}
	
	public override string ToString() {
		return System.Convert.ToBase64String(_data);
	}

	public void AssignByString(string s) {
		try {
			// On invalid Base64 the previous contents stay as they were and only an error is
			// logged.
			_data = System.Convert.FromBase64String(s);
		} catch (System.Exception) {
			Debug.LogError("Warning, inputdata was wrong length. Length was " + s.Length + " data: |" + s + "|");
		}
	}
}
