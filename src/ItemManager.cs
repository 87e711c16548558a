/*
 * Tracks booster counts in GameSave under "item_" plus the type name, where a missing key reads as
 * -1 and means locked. AddItem unlocks a locked type by resetting it to 0 before adding. UseBonus
 * needs a positive count, starts the effect on the Match3Logic found on "GameField" or through a
 * steps coroutine, and then decrements the count, notifies the tutorial and raises OnBonusUse.
 * Start boosters picked in startItems are applied once, with staggered delays, by UseStartBonuses.
 * The first instance to run Awake becomes inst.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using Match3;

public class ItemManager : MonoBehaviour {
  public static ItemManager inst { get; private set; }

  [Serializable]
  public class ItemData {
    public string name;
    public ItemType type;
    public int price;
    public int priceAtOne;
    public Sprite icon;
    public int needLevel;
    [Multiline]
    public string description;
    public int buyCount = 3;

    public bool IsLock(int level) {
      // Locked until level reaches needLevel.
      return level < needLevel;
    }
  }

  [SerializeField]
  List<ItemData> _items;

  /// <summary>
  /// Boosters chosen before a level; UseStartBonuses consumes them and then empties the set.
  /// </summary>
  public HashSet<ItemType> startItems = new HashSet<ItemType>();

  [HideInInspector]
  public ItemType selectItemType = ItemType.None;

  public event Action<ItemType> OnBonusUse;

  public bool isSelectItem {
    get { return selectItemType != ItemType.None; }
  }

  /// <summary>
  /// None is the no-selection sentinel used by selectItemType.
  /// </summary>
  public enum ItemType {
    Steps,
    Twist,
    Mix,
    Firework,

    Del,
    Broom,
    Boer,

    None,
    Bomb,
    FireworkGame,
  }

  void Awake() {
    // A later instance leaves inst pointing at the first one.
    if (ItemManager.inst != null) {
      return;
    }
    ItemManager.inst = this;
  }

  public ItemData GetItemData(ItemType itemType) {
    foreach (ItemData item in _items) {
      if (item.type == itemType) {
        return item;
      }
    }
    return null;
  }

  public void AddItem(ItemType type, int count) {
    // Resetting -1 to 0 first makes adding 3 to a locked item give 3, not 2.
    if (IsLock(type)) {
      GameSave.SetData(ToStr(type), 0);
    }
    GameSave.SetData(ToStr(type), GetCount(type) + count);
  }

  public bool UseBonus(ItemType type, float delay = 0.0f) {
    // Both locked (-1) and empty (0) counts refuse use.
    if (!CanUse(type)) {
      return false;
    }
    switch (type) {
    case ItemType.Steps:
      StartCoroutine(_AddStep(delay));
      break;
    case ItemType.Twist:
      // Passes the position returned by UIMigrateBonuses.Apply along with the delay.
      GetM3Logic().AddBonusByDelay(GetM3Logic().GetRandomTwistBonus(), delay, UIMigrateBonuses.inst.Apply(type, delay));
      break;
    case ItemType.Firework:
    case ItemType.FireworkGame:
      GetM3Logic().AddBonusByDelay(BonusType.Super, delay, UIMigrateBonuses.inst.Apply(type, delay));
      break;
    case ItemType.Bomb:
      GetM3Logic().AddBonusByDelay(BonusType.Bomb, delay, UIMigrateBonuses.inst.Apply(type, delay));
      break;
    case ItemType.Mix:
      // Mix consumes nothing when MixField reports failure; the other types consume once their
      // effect is scheduled.
      if (!GetM3Logic().MixField()) {
        return false;
      }
      GameSfx.UseItem(ItemType.Mix);
      break;
    }
    // The count drops now, even for Steps, whose moves arrive only after the delay plus 0.5
    // seconds.
    IncBonus(type);
    return true;
  }

  IEnumerator _AddStep(float delay) {
    Vector3 from = UIMigrateBonuses.inst.Apply(ItemType.Steps, delay);
    yield return new WaitForSeconds(delay);
    Fx.FxManager.StepToBonus(UIStepsCounter.inst.transform.position, from, "bonus_add_turns");
    yield return new WaitForSeconds(0.5f);
    // Adds Params.inst.stepsAddOfBuy to the level's required step value.
    Level.current.stepsReq.Reset(Level.current.stepsReq.needVal + Params.inst.stepsAddOfBuy);
  }

  public void UseStartBonuses() {
    // With start delay d and gap g, boosters fire at d, d+g, d+2g, following HashSet enumeration
    // order.
    float delay = Params.inst.startBonusDelay;
    selectItemType = ItemType.None;
    int levelIdx = Level.current.index;
    foreach (ItemType type in startItems) {
      // Analytics receives the level as 1-based.
      GameAnalytics.SendUseStartBonus(levelIdx + 1, GameSave.inst.GetLevelTryCount(levelIdx), type.ToString());
      UseBonus(type, delay);
      delay += Params.inst.startBonusBeetwinDelay;
    }
    startItems.Clear();
  }

  public void AddItems(List<ItemType> list) {
    foreach (var type in list) {
      AddItem(type, 1);
    }
  }

  public bool CanUse(ItemType type) {
    return GetCount(type) > 0;
  }

  public int GetCount(ItemType type) {
    // -1 for a missing key is what marks a type as locked.
    return GameSave.GetData(ToStr(type), -1);
  }

  public bool IsLock(ItemType type) {
    return GetCount(type) == -1;
  }

  /// <summary>
  /// The selected booster's count drops only here, and the selection is then cleared.
  /// </summary>
  public void IncSelectBonus() {
    if (selectItemType != ItemType.None) {
      GameAnalytics.SendUseBonus(Level.current.index + 1, GameSave.inst.GetLevelTryCount(Level.current.index), (int)Level.current.stepsReq.val, selectItemType.ToString());
      IncBonus(selectItemType);
      selectItemType = ItemType.None;
    }
  }

  void IncBonus(ItemType type) {
    GameSave.SetData(ToStr(type), GetCount(type) - 1);
    if (TutorialMan.inst) {
      TutorialMan.inst.Notify(TutorialMan.Event.UseBoost);
    }
    if (OnBonusUse != null) {
      OnBonusUse(type);
    }
  }

  static public string ToStr(ItemType type) {
    return "item_" + type.ToString();
  }

  Match3Logic GetM3Logic() {
    // Looks the object up by name on every call and returns null when it is absent.
    GameObject go = GameObject.Find("GameField");
    if (go != null) {
      return go.GetComponent<Match3Logic>();
    }
    return null;
  }

  public bool IsHaveOrCanBuyStartBonuses() {
    ItemType[] types = new ItemType[]{ItemType.Steps, ItemType.Firework, ItemType.Bomb, ItemType.Twist};
    int curPrem = GameSave.inst.numPrem;
    int availableCount = 0;
    foreach (var type in types) {
      // For example, owned Steps plus an unowned Bomb whose priceAtOne the coins cover, with
      // Firework and Twist locked, give 2 and therefore true.
      if (IsLock(type) || (!CanUse(type) && curPrem < GetItemData(type).priceAtOne)) {
        continue;
      }
      availableCount++;
    }
    // Counts unlocked start boosters that are owned or that the coins can buy.
    return availableCount >= 2;
  }
}
