/*
 * Shows a level's extra-reward coefficient, count and coins in input fields and parses them back
 * on Save. Parse throws if a field does not hold a valid number.
 */
using UnityEngine;
using Match3;
using UnityEngine.UI;

public class UIEditRewardExPanel : MonoBehaviour {

    public InputField coeff;
    public InputField count;
    public InputField coins;

    public void Init(LevelManager.LevelData level)
    {
        coeff.text = level.rewardEx.coeff.ToString();
        count.text = level.rewardEx.count.ToString();
        coins.text = level.rewardEx.coins.ToString();
    }

    public void Save(LevelManager.LevelData level)
    {
        level.rewardEx.coeff = float.Parse(coeff.text);
        level.rewardEx.count = int.Parse(count.text);
        level.rewardEx.coins = int.Parse(coins.text);
    }
}
