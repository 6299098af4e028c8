/*
 * Stores a key code for each InputType slot in one int array whose length is the number of
 * InputType values. Slots 0 to 13 hold the first set of bindings and slots from 14 up hold the
 * alternative set. firstOption and secondOption each copy one of these halves from another
 * instance. The indexer and the alternative accessors check only the upper bound, reading 0 and
 * ignoring writes when an index is past the end.
 */
using System;

[Serializable]
public struct KeyBindings {
  private int[] _bindings;
  
  public KeyBindings(int mL, int mR, int mU, int mD, int ju, int bl, int su, int po, int ne, int me, int ma, int sP, int sN) {
    var len = Enum.GetValues(typeof(InputType)).Length;
    _bindings = new int[len];
    _bindings[0] = mL;
    _bindings[1] = mR;
    _bindings[2] = mU;
    _bindings[3] = mD;
    _bindings[4] = ju;
    _bindings[5] = bl;
    _bindings[6] = su;
    _bindings[7] = po;
    _bindings[8] = ne;
    _bindings[9] = me;
    _bindings[10] = ma;
    // Slot 11 has no constructor parameter and starts at 0.
    _bindings[11] = 0;
    _bindings[12] = sP;
    _bindings[13] = sN;
    // Alternative slots from 14 up start unbound at 0.
    for(var i = 14; i < len; i++) {
      _bindings[i] = 0;
    }
  }
  
  public KeyBindings(int[] b) {
    _bindings = new int[Enum.GetValues(typeof(InputType)).Length];
    // b must not be longer than the InputType count; a shorter b leaves the remaining slots at 0.
    for(var i = 0; i < b.Length; i++) {
      _bindings[i] = b[i];
    }
  }
  
  public int jump {
    get {
      return _bindings[4];
    }
  }
  
  public int jumpAlt {
    get {
      // Slot 18 is 14 + 4, the alternative counterpart of jump.
      return _bindings[18];
    }
  }
  
  public int menu {
    get {
      return _bindings[9];
    }
  }
  
  public KeyBindings firstOption {
    set {
      for(var i = 0; i < 14; i++) {
        _bindings[i] = value._bindings[i];
      }
    }
  }
  
  public KeyBindings secondOption {
    set {
      for(var i = 14; i < Enum.GetValues(typeof(InputType)).Length; i++) {
        _bindings[i] = value._bindings[i];
      }
    }
  }
  
  [System.Runtime.CompilerServices.IndexerName("bindings")]
  public int this[int index] {
    get {
      // Indexes at or past the array length read as 0 and writes to them are dropped; callers must
      // pass a non-negative index.
      if(index < _bindings.Length) {
        return _bindings[index];
      }
      return 0;
    }
    set {
      if(index < _bindings.Length) {
        _bindings[index] = value;
      }
    }
  }
  
  public int get_alternative_bindings(int index) {
    // Maps index i to slot i + 14, so index 4 reads slot 18, the same slot as jumpAlt.
    if((index + 14) < _bindings.Length) {
      return _bindings[index + 14];
    }
    return 0;
  }
  
  public void set_alternative_bindings(int index, int value) {
    if((index + 14) < _bindings.Length) {
      _bindings[index + 14] = value;
    }  
  }
  
  public int[] ToIntArray() {
    // Returns a copy, so changing the returned array leaves the stored bindings unchanged.
    return (int[])_bindings.Clone();
  }
  
  public int numBindings {
    get {
      return _bindings.Length;
    }
  }
}
