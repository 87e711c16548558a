/*
 * Describes one reward as a type and a count, and AcceptReward applies it. Coins, lives and
 * unlimited lives go to GameSave. The chest and roulette unlocks clear GameSave lock flags and
 * ignore count. Booster types go through ItemManager.AddItem, which also unlocks a locked item,
 * and any type not listed does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class RewardData {
  public RewardType type;
  public int count;

  public void Accept() {
    AcceptReward(type, count);
  }

  public static void AcceptReward(RewardType rewardType, int count) {
    switch (rewardType) {
    case RewardType.Coins:
      GameSave.inst.AddPrem(count);
      break;
    case RewardType.Life:
      GameSave.inst.AddLife(count);
      break;
    case RewardType.LifeUnlim:
      GameSave.inst.ActiveUnlime(count);
      break;
    case RewardType.UnlockChest:
      // Writes false to the lock flag, so the chest stays unlocked whatever count is.
      GameSave.SetData("chest_lock", false);
      break;
    case RewardType.UnlockRoulette:
      GameSave.SetData("roulettet_lock", false);
      break;
    case RewardType.Steps:
      // Relies on ItemManager.inst already set by its Awake; a locked booster starts from 0 before
      // count is added.
      ItemManager.inst.AddItem(ItemManager.ItemType.Steps, count);
      break;
    case RewardType.Twist:
      ItemManager.inst.AddItem(ItemManager.ItemType.Twist, count);
      break;
    case RewardType.Mix:
      ItemManager.inst.AddItem(ItemManager.ItemType.Mix, count);
      break;
    case RewardType.Firework:
      ItemManager.inst.AddItem(ItemManager.ItemType.Firework, count);
      break;
    case RewardType.Del:
      ItemManager.inst.AddItem(ItemManager.ItemType.Del, count);
      break;
    case RewardType.Broom:
      ItemManager.inst.AddItem(ItemManager.ItemType.Broom, count);
      break;
    case RewardType.Boer:
      ItemManager.inst.AddItem(ItemManager.ItemType.Boer, count);
      break;
    case RewardType.Bomb:
      ItemManager.inst.AddItem(ItemManager.ItemType.Bomb, count);
      break;
    case RewardType.FireworkGame:
      ItemManager.inst.AddItem(ItemManager.ItemType.FireworkGame, count);
      break;
    }
  }
}
