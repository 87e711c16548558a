/*
 * Holds inspector-configured prizes, each with a list of rewards and an integer chance used as a
 * weight. Random picks are weighted by chance, over all prizes or over a subset chosen by name.
 * Accepting a prize sends analytics and then applies every reward in it. The first instance to run
 * Awake becomes inst.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrizeManager : MonoBehaviour {
  public static PrizeManager inst { get; private set; }

  [Serializable]
  public class Prize {
    public string name;
    public string desc;
    public GameObject Prefab;
    public RewardData[] rewards;

    public int chance = 100;
  }

  public List<Prize> listPrize;

  void Awake() {
    if (PrizeManager.inst != null) {
      return;
    }
    PrizeManager.inst = this;
  }


  public void AcceptPrize(Prize prize) {
    GameAnalytics.SendTakePrize(prize.name);
    foreach (var reward in prize.rewards) {
      reward.Accept();
    }
  }

  public Prize GetPrizeByName(string prizeName) {
    foreach (var prize in listPrize) {
      if (prize.name == prizeName) {
        return prize;
      }
    }
    return null;
  }

  public Prize GetRandomPrize() {
    return GetRandomPrizeByList(listPrize);
  }

  /// <summary>
  /// With chances 100, 50 and 50 the sum is 200: 0 to 99 picks the first, 100 to 149 the second,
  /// and 150 to 199 the third. Zero-chance prizes are never picked, and an empty list returns null.
  /// </summary>
  public Prize GetRandomPrizeByList(List<Prize> list) {
    int sum = 0;
    foreach (var p in list) {
      sum += p.chance;
    }
    int val = UnityEngine.Random.Range(0, sum);
    for (int i = 0; i < list.Count; i++) {
      var prize = list[i];
      if (val < prize.chance) {
        return prize;
      }
      val -= prize.chance;
    }
    return null;
  }

  public Prize GetRandomPrizeByNames(List<string> listNames) {
    return GetRandomPrizeByList(GetPrizesByNames(listNames));
  }

  public List<Prize> GetPrizesByNames(List<string> listNames) {
    List<Prize> list = new List<Prize>();
    // Follows the order of listNames; a repeated name adds the prize again, doubling its weight,
    // and unknown names are skipped.
    foreach (var name in listNames) {
      foreach (var item in listPrize) {
        if (item.name == name) {
          list.Add(item);
        }
      }
    }
    return list;
  }
}
