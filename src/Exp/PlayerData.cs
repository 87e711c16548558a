/*
 * Keeps a static, string-keyed store of float values, each wrapped in a DataCallback whose change
 * event is pre-subscribed to GameSave.DirtSave, so every real change to any value also calls
 * DirtSave. Bools are stored as 1 or 0 and ints are truncated from the float on read. Every getter
 * goes through SafeGetData, so reading an unknown key creates that key with the given default;
 * reads can therefore add entries and fire the change event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Exp {
public class DataCallback {
  float _data;

  /// <summary>
  /// Every new DataCallback forwards each later change to GameSave.DirtSave; extra listeners come
  /// from PlayerData.Register.
  /// </summary>
  public DataCallback() {
    onChannge += GameSave.DirtSave;
  }

  public event Action<float> onChannge;

  public float data {
    get {
      return _data;
    } set {
      // An equal value returns early, so writing the same number raises no event and calls no
      // DirtSave. With defVal 0 the first write in SafeGetData stays silent; with -1 it fires
      // once.
      if (_data == value) {
        return;
      }
      _data = value;
      if (onChannge != null) {
        onChannge(_data);
      }
    }
  }
}

public class PlayerData {
  static Dictionary<string, DataCallback> storage = new Dictionary<string, DataCallback>();

  public static void Clear() {
    storage.Clear();
  }

  public static void Register(string key, Action<float> callback) {
    // Passing -1 means that registering on an unknown key creates it at -1, which fires the new
    // entry's event once, before the callback is attached.
    DataCallback val = SafeGetData(key, -1);
    if (val != null) {
      val.onChannge += callback;
    } else {
      Debug.LogWarning("PlayerData key: " + key + " not found!");
    }
  }

  public static void Unregister(string key, Action<float> callback) {
    DataCallback val = SafeGetData(key, -1);
    if (val != null) {
      val.onChannge -= callback;
    }
  }

  static DataCallback SafeGetData(string key, float defVal = 0) {
    DataCallback val = GetData(key);
    if (val != null) {
      return val;
    }
    // A new entry starts at 0, so the defVal assignment only fires onChannge when defVal is
    // nonzero.
    val = new DataCallback();
    val.data = defVal;
    storage.Add(key, val);
    return val;
  }

  static DataCallback GetData(string key) {
    DataCallback val;
    if (storage.TryGetValue(key, out val)) {
      return val;
    }
    return null;
  }

  public static void SetFloat(string key, float value) {
    DataCallback val = SafeGetData(key);
    val.data = value;
  }

  public static void SetBool(string key, bool value) {
    DataCallback val = SafeGetData(key);
    val.data = value ? 1 : 0;
  }

  public static float GetFloat(string key, float defVal = 0) {
    DataCallback val = SafeGetData(key, defVal);
    return val.data;
  }

  public static int GetInt(string key, int defVal = 0) {
    float val = GetFloat(key, defVal);
    // The cast truncates toward zero, e.g. a stored 2.9 gives 2 and -1.5 gives -1.
    return (int)val;
  }

  public static bool GetBool(string key, bool defVal = false) {
    float val = GetFloat(key, defVal ? 1 : 0);
    // Only a stored value of 1 or more reads as true, e.g. 0.5 reads false; a missing key with
    // defVal true is stored as 1.
    return val >= 1;
  }

  public static Dictionary<string, float> GetAllData() {
    // Builds a separate dictionary, so later edits to the store do not change the returned
    // snapshot.
    Dictionary<string, float> all = new Dictionary<string, float>();
    var keys = storage.Keys;
    foreach (var key in keys) {
      all.Add(key, storage[key].data);
    }
    return all;
  }
}
}
