using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Match3;

/// <summary>
/// Editor panel of the selected level's settings: mode, steps and goals, the colours' chances,
/// the stars' scores and the rewards. SetSettings shows them, ApplySettings writes them back into
/// LevelManager.selectLevelData.
/// </summary>
public class UISettingLevelPanel : MonoBehaviour
{
    public static UISettingLevelPanel inst { get; private set; }

    // options in Match3LevelMode order
    public Dropdown mode;
    public InputField steps;
    // goal rows: option 0 is no goal, the others are stat names
    public Dropdown[] goalStats;
    public InputField[] goalNeeds;
    // one row per colour: the tick lets it fall, the input is its weight
    public Toggle[] chanceTicks;
    public InputField[] chances;
    public InputField[] stars;
    public UIEditRewardExPanel rewardEx;
    // coins for the first, second ... completion, one row each
    public Transform rewards;
    public UIEditRewardItem rewardPrefab;

    List<UIEditRewardItem> _rewardItems = new List<UIEditRewardItem>();

    void Awake()
    {
        inst = this;
    }

    public void SetSettings()
    {
        LevelManager.LevelData level = LevelManager.inst.selectLevelData;

        mode.value = level.mode;
        steps.text = level.GetRequirementNeed("t_steps").ToString();
        int g = 0;
        foreach (var req in level.requirements)
        {
            if (req.stat != "t_steps")
                SetGoal(g++, req.stat, req.need);
        }
        for (; g < goalStats.Length; g++)
            SetGoal(g, string.Empty, 0);

        for (int i = 0; i < chances.Length; i++)
        {
            // Without chances the board fills with the first six colours alike.
            int chance = level.chances.Length == 0 ? (i < 6 ? 1 : 0) : (i < level.chances.Length ? level.chances[i] : 0);
            chances[i].text = chance.ToString();
            chanceTicks[i].isOn = chance > 0;
        }

        for (int i = 0; i < stars.Length; i++)
            stars[i].text = level.starsScore[i].ToString();

        rewardEx.Init(level);
        foreach (var item in _rewardItems)
        {
            if (item)
                Destroy(item.gameObject);
        }
        _rewardItems.Clear();
        foreach (int coins in level.firstRewards)
            AddReward().Init(RewardType.Coins.ToString(), coins);

        RefreshTickChance();
    }

    void SetGoal(int g, string stat, int need)
    {
        goalStats[g].value = Mathf.Max(goalStats[g].options.FindIndex(o => o.text == stat), 0);
        goalNeeds[g].text = need.ToString();
    }

    public void ApplySettings()
    {
        LevelManager.LevelData level = LevelManager.inst.selectLevelData;

        level.mode = mode.value;
        level.requirements.Clear();
        level.requirements.Add(new LevelManager.LevelData.RequirementData { stat = "t_steps", need = int.Parse(steps.text) });
        for (int g = 0; g < goalStats.Length; g++)
        {
            if (goalStats[g].value > 0)
                level.requirements.Add(new LevelManager.LevelData.RequirementData { stat = goalStats[g].options[goalStats[g].value].text, need = int.Parse(goalNeeds[g].text) });
        }

        level.chances = new int[chances.Length];
        for (int i = 0; i < chances.Length; i++)
            level.chances[i] = chanceTicks[i].isOn ? int.Parse(chances[i].text) : 0;

        for (int i = 0; i < stars.Length; i++)
            level.starsScore[i] = int.Parse(stars[i].text);

        rewardEx.Save(level);
        List<int> coins = new List<int>();
        foreach (var item in _rewardItems)
        {
            // a deleted row is gone at the end of its frame
            if (item)
                coins.Add(int.Parse(item.inputCount.text));
        }
        level.firstRewards = coins.ToArray();
    }

    /// <summary>
    /// A colour put on the board takes part in the level, so its tick goes on.
    /// </summary>
    public void RefreshTickChance()
    {
        Field field = EditorField.inst.gf.field;
        for (int i = 0; i < field.numCells; i++)
        {
            int type = field.GetType(i);
            if (Algorithm.IsValidType(type))
                chanceTicks[type].isOn = true;
        }
    }

    /// <summary> A new reward row (the "add" button); the row's own button deletes it </summary>
    public UIEditRewardItem AddReward()
    {
        UIEditRewardItem item = Instantiate(rewardPrefab, rewards, false);
        item.gameObject.SetActive(true);
        _rewardItems.Add(item);
        return item;
    }
}
