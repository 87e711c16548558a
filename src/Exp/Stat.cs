/*
 * Models one named float statistic that changes through a combining function (Min, Max, Summ or
 * Replace) chosen at construction. Inc applies that function to the current and incoming value,
 * and OnChange fires only when the result differs. Non-temporary stats persist through PlayerData
 * under their own name and call GameSave.DirtSave on each Inc. Temporary stats are neither loaded
 * nor saved.
 */
using System;
using UnityEngine;

namespace Exp {
public class Stat {
  float _curValue;

  public Action<float> OnChange;

  public Stat(string name, StatDelegate func, bool temporary = true, float defVal = 0) {
    this.name = name;
    this.defaultVal = defVal;
    this._curValue = defVal;
    this.func = func;
    this.temporary = temporary;
  }

  public StatDelegate func {
    get;
    private set;
  }

  public float defaultVal {
    get;
    private set;
  }

  public string name {
    get;
    private set;
  }

  public bool temporary {
    get;
    private set;
  }

  public float curVal {
    get {
      return _curValue;
    }
    private set {
      if (_curValue == value) {
        return;
      }
      _curValue = value;
      if (OnChange != null) {
        OnChange(_curValue);
      }
    }
  }

  /// <summary>
  /// With Summ, curVal 3 and Inc(2) give 5; with Max, 3 and Inc(2) stay 3 and no OnChange fires.
  /// </summary>
  public void Inc(float val) {
    curVal = func(curVal, val);
    if (!temporary && GameSave.inst) {
      GameSave.inst.DirtSave();
    }
  }

  /// <summary>
  /// Writes the field directly and then always fires OnChange, so listeners refresh even when the
  /// value is unchanged or the stat is persistent and keeps its value.
  /// </summary>
  public void Reset() {
    if (temporary) {
      _curValue = defaultVal;
    }
    if (OnChange != null) {
      OnChange(_curValue);
    }
  }

  /// <summary>
  /// Unlike Reset, this returns persistent stats to their default too.
  /// </summary>
  public void Clear() {
    curVal = defaultVal;
  }

  public void Load() {
    if (temporary) {
      return;
    }
    // Goes through curVal so listeners hear a loaded value that differs; a missing key is created
    // in PlayerData at defaultVal.
    curVal = PlayerData.GetFloat(name, defaultVal);
  }

  public void Save() {
    if (temporary) {
      return;
    }
    PlayerData.SetFloat(name, curVal);
  }

  public delegate float StatDelegate(float oldVal, float newVal);

  // Default funcs

  public static float Min(float oldVal, float newVal) {
    return Mathf.Min(oldVal, newVal);
  }

  public static float Max(float oldVal, float newVal) {
    return Mathf.Max(oldVal, newVal);
  }

  public static float Summ(float oldVal, float newVal) {
    return oldVal + newVal;
  }

  public static float Replace(float oldVal, float newVal) {
    return newVal;
  }
}
}
