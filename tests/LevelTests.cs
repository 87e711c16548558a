/*
 * Checks level data and progress: a requirement following a shared statistic, star thresholds and
 * first rewards, the loading of every shipped level, a cached level that replaces the shipped one,
 * level reordering, and map features unlocking after a win. Most tests start with
 * EngineHost.Reset. NeedStats builds the single GameStatistic on first use and resets its values
 * on every call, so sends from one test do not reach the next. The cache tests destroy one
 * LevelManager and build a new one, so the new manager can only see saved changes through
 * LoadFromCash.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // GameStatistic keeps one process-wide Statistic: made once from the shipped definitions, as the Preloader makes it.
    static void NeedStats(params string[] names)
    {
        // Later calls find the instance in place, skip the construction and only reset values.
        if (GameStatistic.inst == null)
        {
            var go = new GameObject("GameStatistic");
            // The object is inactive while the component is added and filled, so Unity delays the
            // component's Awake until activation, after the definitions are loaded.
            go.SetActive(false);
            Scenes.Json(go.AddComponent<GameStatistic>(), "Statistics");
            go.SetActive(true);
        }
        // Fails early if a stat the test needs is not among the definitions.
        foreach (var name in names)
            Assert.NotNull(GameStatistic.GetStat(name));
        GameStatistic.inst.Reset();
    }

    static LevelManager NewLevelManager()
    {
        return new GameObject("LevelManager").AddComponent<LevelManager>();
    }

    [Fact]
    public void RequirementFollowsItsStatAndCompletesOnce()
    {
        EngineHost.Reset();
        NeedStats("t_score");
        var req = new Requirement("t_score", 100);
        int changes = 0, completes = 0;
        req.OnChange += r => changes++;
        req.OnComplete += r => completes++;

        // 60 of a need of 100 gives val 60 and leftVal 40.
        GameStatistic.SendScore(60);
        Assert.Equal(60, req.val);
        Assert.Equal(40, req.leftVal);
        Assert.False(req.isComplete);

        // 60 + 50 + 10 = 120 passes 100. leftVal stops at 0, and the completion fires once even
        // though the last send adds more.
        GameStatistic.SendScore(50);
        GameStatistic.SendScore(10);
        Assert.True(req.isComplete);
        Assert.Equal(0, req.leftVal);
        Assert.Equal(1, completes);

        // A new need keeps the stat's current 120 as val, so 200 − 120 = 80 is left and the
        // requirement is open again. The four changes match the three sends plus the reset.
        req.Reset(200);
        Assert.Equal(120, req.val);
        Assert.Equal(80, req.leftVal);
        Assert.False(req.isComplete);
        Assert.Equal(4, changes);
        req.Release();
    }

    [Fact]
    public void StarsAndFirstRewardsFollowTheLevelData()
    {
        // Thresholds are inclusive lower bounds. 199 gives 0 stars, 200 gives 1, 799 stays at 2
        // because 800 is the third threshold, and any score above that is capped at 3. Star count
        // 2 reads starsScore[1], which is 500.
        var data = new LevelManager.LevelData { starsScore = new[] { 200, 500, 800 }, firstRewards = new[] { 10, 5 } };
        Assert.Equal(0, data.GetStarsByScore(199));
        Assert.Equal(1, data.GetStarsByScore(200));
        Assert.Equal(2, data.GetStarsByScore(799));
        Assert.Equal(3, data.GetStarsByScore(5000));
        Assert.Equal(500, data.GetScoreByStars(2));

        // Rewards are read by position. Index 2 is past both entries and gives 0.
        Assert.Equal(10, data.GetFirstRewardCount(0));
        Assert.Equal(5, data.GetFirstRewardCount(1));
        Assert.Equal(0, data.GetFirstRewardCount(2));
    }

    [Fact]
    public void ShippedLevelsLoadWithABoardAndAStepLimit()
    {
        EngineHost.Reset();
        var lm = NewLevelManager();
        Assert.True(lm.countLevels >= 20);
        for (int i = 0; i < lm.countLevels; i++)
        {
            var data = lm.GetLevelData(i);
            Assert.Equal(i, data.index);
            // types and flags hold one space-separated token per cell, so a 9 × 9 board needs 81
            // tokens.
            int cells = data.field.cols * data.field.rows;
            // left out, the board is the loader's default: every cell empty, no flags
            Assert.True(data.field.types == "" || cells == data.field.types.Split(' ').Length);
            Assert.True(data.field.flags == "" || cells == data.field.flags.Split(' ').Length);
            // Every shipped level must set a positive step limit.
            Assert.True(data.GetRequirementNeed("t_steps") > 0);
        }
        // selectLevel clamps: five past the end is stored as the last index.
        lm.selectLevel = lm.countLevels + 5;
        Assert.Equal(lm.countLevels - 1, lm.selectLevel);
    }

    [Fact]
    public void CachedLevelOverridesTheShippedOne()
    {
        EngineHost.Reset();
        var lm = NewLevelManager();
        // Level 3 (index 2) is changed in memory and saved. The destroy drops that memory, so the
        // value 99 can reach the next manager only through the cache.
        lm.selectLevel = 2;
        lm.selectLevelData.requirements[0].need = 99;
        lm.SaveLevel(2);
        Object.DestroyImmediate(lm.gameObject);

        lm = NewLevelManager();
        lm.LoadFromCash();
        // Index 1 was never saved, so it keeps its shipped need. The cached copy keeps its own
        // index 2.
        Assert.Equal(99, lm.GetLevelData(2).requirements[0].need);
        Assert.Equal(2, lm.GetLevelData(2).index);
        Assert.NotEqual(99, lm.GetLevelData(1).requirements[0].need);
    }

    [Fact]
    public void MovingALevelRenumbersAndKeepsTheOrder()
    {
        EngineHost.Reset();
        var lm = NewLevelManager();
        var moved = lm.GetLevelData(3);
        var first = lm.GetLevelData(0);
        lm.selectLevel = 3;
        // The argument is a level number counted from 1. Level 1 means index 0, so the moved level
        // goes first and the selection follows it.
        lm.MoveToSelectLevel(1);

        Assert.Equal(0, lm.selectLevel);
        // The same objects change places. The former first level moves to index 1, and every index
        // is rewritten to match its position.
        Assert.Same(moved, lm.GetLevelData(0));
        Assert.Same(first, lm.GetLevelData(1));
        for (int i = 0; i < lm.countLevels; i++)
            Assert.Equal(i, lm.GetLevelData(i).index);

        // The new order outlives the run.
        Object.DestroyImmediate(lm.gameObject);
        lm = NewLevelManager();
        lm.LoadFromCash();
        // After the reload the objects are new, so they are compared through their JSON.
        Assert.Equal(JsonUtility.ToJson(moved), JsonUtility.ToJson(lm.GetLevelData(0)));
        Assert.Equal(JsonUtility.ToJson(first), JsonUtility.ToJson(lm.GetLevelData(1)));
    }

    [Fact]
    public void WinningLevel22TakesTheLocksOffTheChestAndRoulette()
    {
        EngineHost.Reset();
        // Fixed seed for UnityEngine.Random, so every run plays out the same way.
        Random.InitState(1);
        Program.Boot("Map");
        Program.Run("wait 2");
        // levels 1 to 21 won
        GameSave.inst.Debug_SetCurrLevel(21);
        // Index 21 is level 22.
        LevelManager.inst.selectLevel = 21;
        GameController.GotoGame();
        Program.Run("wait 4");
        // At most 25 moves. The loop stops as soon as all requirements are met.
        for (int i = 0; i < 25 && !Level.current.isCompleteAllReq; i++)
            GameTests.PlayBestMove();
        Program.Run("wait 2");
        Program.Run("click Game/GameUI/WinPanel/Close");
        Program.Run("wait 6");

        // currentLevel 22 means level 22 was won. The chest is now a plain button with no lock,
        // and the roulette has lost its lock too.
        Assert.Equal(22, GameSave.inst.currentLevel);
        string screen = Program.Run("screen");
        Assert.Contains("Map/MainPanel/MobileLandscape/Chest [button]", screen);
        Assert.DoesNotContain("Chest/Lock", screen);
        Assert.DoesNotContain("Roulette/Lock", screen);
    }
}
