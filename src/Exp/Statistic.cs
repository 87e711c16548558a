/*
 * Indexes Stat objects two ways: by event id, where one id can feed several stats, and by unique
 * stat name. SendVar passes a value to every stat listed under an id, each combining it with its
 * own function. Load, Save, Reset and Clear fan out to every stat through the name index. Name
 * lookups return null, or 0 for values, when the stat is unknown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Exp {
public class Statistic {
  /// <summary>
  /// Event id to the stats fed by it; lists are created on first AddStat for that id.
  /// </summary>
  Dictionary<string, List<Stat>> _dicStatID = new Dictionary<string, List<Stat>>();

  Dictionary<string,  Stat> _stats = new Dictionary<string, Stat>();

  /// <summary>
  /// Stat names must be unique: a second stat with the same name makes _stats.Add throw
  /// ArgumentException after it has been appended to the id list.
  /// </summary>
  public Stat AddStat(string id, Stat stat) {
    var list = SafeGetStats(id);
    list.Add(stat);
    _stats.Add(stat.name, stat);
    return stat;
  }

  /// <summary>
  /// An unknown id is ignored. For example, an id holding a Summ stat at 4 and a Max stat at 9
  /// turns SendVar(id, 5) into 9 and 9.
  /// </summary>
  public void SendVar(string id, float val) {
    var list = GetStats(id);
    if (list != null) {
      int cnt = list.Count;
      for (int i = 0; i < cnt; i++) {
        list[i].Inc(val);
      }
    }
  }

  public void Load() {
    var stats = _stats.Values;
    foreach (var stat in stats) {
      stat.Load();
    }
  }

  public void Save() {
    var stats = _stats.Values;
    foreach (var stat in stats) {
      stat.Save();
    }
  }

  public void Reset() {
    var stats = _stats.Values;
    foreach (var stat in stats) {
      stat.Reset();
    }
  }

  public void Clear() {
    var stats = _stats.Values;
    foreach (var stat in stats) {
      stat.Clear();
    }
  }

  public float GetStatValue(string statName) {
    var stat = GetStatByName(statName);
    // An unknown name also yields 0, so it cannot be told apart from a stat whose value is 0.
    return stat != null ? stat.curVal : 0;
  }

  public Stat GetStatByName(string statName) {
    Stat stat = null;
    if (_stats.TryGetValue(statName, out stat)) {
      return stat;
    }
    return null;
  }

  /// <summary>
  /// Unknown names are ignored silently, so callbacks must be registered after the stat has been
  /// added.
  /// </summary>
  public void RegisterCallback(string statName, Action<float> callback) {
    Stat stat = GetStatByName(statName);
    if (stat != null) {
      stat.OnChange += callback;
    }
  }

  public void UnregisterCallback(string statName, Action<float> callback) {
    Stat stat = GetStatByName(statName);
    if (stat != null) {
      stat.OnChange -= callback;
    }
  }

  List<Stat> GetStats(string id) {
    List<Stat> list;
    if (_dicStatID.TryGetValue(id, out list)) {
      return list;
    }
    return null;
  }

  List<Stat> SafeGetStats(string id) {
    var list = GetStats(id);
    if (list == null) {
      list = new List<Stat>();
      _dicStatID.Add(id, list);
    }
    return list;
  }
}
}
