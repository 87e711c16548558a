using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Keeps the levels: the ones shipped in Resources/Levels, with the ones the editor saved to the
/// cache laid over them. Indexes start at 0; files are numbered from 1.
/// </summary>
public class LevelManager : MonoBehaviour
{
    public static LevelManager inst { get; private set; }

    List<LevelData> _levels = new List<LevelData>();
    int _selectLevel;

    #region Data
    [Serializable]
    public class LevelData
    {
        public int index;
        // Match3LevelMode as int.
        public int mode;
        public FieldData field = new FieldData();
        public BugsData bugs = new BugsData();
        public SpecialData special = new SpecialData();
        public RewardExData rewardEx = new RewardExData();
        // The goals; "t_steps" is the step limit.
        public List<RequirementData> requirements = new List<RequirementData>();
        // Score for one, two and three stars.
        public int[] starsScore = new int[3];
        // Coins for the first, second ... completion; none after the list ends.
        public int[] firstRewards = new int[0];
        // Spawn weight of each jewel type by its index; 0 keeps the type out.
        public int[] chances = new int[0];

        [Serializable]
        public class FieldData
        {
            public int cols = 7;
            public int rows = 7;
            // Per cell, column-major: the type plus one (0 is empty), and (int)CellFlag.
            public string types = "";
            public string flags = "";
            // "itr:BonusType" joined by ';'.
            public string bonuses = "";
            // Itrs of the special jewels, joined by ' '.
            public string specials = "";
        }

        [Serializable]
        public class BugsData
        {
            // Itrs joined by ' ', and the type of each bug joined by ';'.
            public string indexes = "";
            public string types = "";
        }

        [Serializable]
        public class SpecialData
        {
            // Every chance-th new jewel turns special while the goal wants more.
            public int chance = 5;
        }

        [Serializable]
        public class RewardExData
        {
            public float coeff;
            public int count;
            public int coins;
        }

        [Serializable]
        public class RequirementData
        {
            public string stat;
            public int need;
        }

        public int GetStarsByScore(int score)
        {
            int stars = 0;
            while (stars < starsScore.Length && score >= starsScore[stars])
                stars++;
            return stars;
        }

        public int GetScoreByStars(int stars)
        {
            if (stars <= 0)
                return 0;
            return starsScore[Mathf.Min(stars, starsScore.Length) - 1];
        }

        /// <summary>
        /// completeCount is how many times the level was completed before.
        /// </summary>
        public int GetFirstRewardCount(int completeCount)
        {
            if (completeCount < 0 || completeCount >= firstRewards.Length)
                return 0;
            return firstRewards[completeCount];
        }

        public int GetRequirementNeed(string stat)
        {
            foreach (var req in requirements)
            {
                if (req.stat == stat)
                    return req.need;
            }
            return 0;
        }
    }
    #endregion

    public int countLevels
    {
        get { return _levels.Count; }
    }

    /// <summary>
    /// Callers step it by one with no check, so it is kept within the levels here.
    /// </summary>
    public int selectLevel
    {
        get { return _selectLevel; }
        set { _selectLevel = Mathf.Clamp(value, 0, _levels.Count - 1); }
    }

    public LevelData selectLevelData
    {
        get { return _levels[_selectLevel]; }
    }

    void Awake()
    {
        if (inst != null)
            return;
        inst = this;

        // Shipped levels are read until the first missing number.
        for (int n = 1; ; n++)
        {
            var text = Resources.Load<TextAsset>("Levels/level_" + n);
            if (text == null)
                break;
            var level = JsonUtility.FromJson<LevelData>(text.text);
            level.index = _levels.Count;
            _levels.Add(level);
        }
        LoadFromCash();
    }

    public LevelData GetLevelData(int index)
    {
        return _levels[index];
    }

    /// <summary>
    /// Levels saved by the editor replace the shipped ones of the same number.
    /// </summary>
    public void LoadFromCash()
    {
        for (int i = 0; i < _levels.Count; i++)
        {
            string path = FileUtils.GetFilePath(CashName(i));
            if (File.Exists(path))
            {
                var level = JsonUtility.FromJson<LevelData>(File.ReadAllText(path));
                level.index = i;
                _levels[i] = level;
            }
        }
    }

    public void SaveLevel(int index)
    {
        File.WriteAllText(FileUtils.GetFilePath(CashName(index)), JsonUtility.ToJson(_levels[index], true));
    }

    /// <summary>
    /// Moves the selected level to the place numbered value (from 1, as shown). The levels between
    /// are renumbered and saved, so the cache keeps the new order.
    /// </summary>
    public void MoveToSelectLevel(int value)
    {
        int from = _selectLevel;
        int to = Mathf.Clamp(value - 1, 0, _levels.Count - 1);
        var level = _levels[from];
        _levels.RemoveAt(from);
        _levels.Insert(to, level);
        _selectLevel = to;

        for (int i = Mathf.Min(from, to); i <= Mathf.Max(from, to); i++)
        {
            _levels[i].index = i;
            SaveLevel(i);
        }
    }

    static string CashName(int index)
    {
        return "level_" + (index + 1) + ".json";
    }
}
