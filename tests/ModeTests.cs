using System.Collections.Generic;
using System.Linq;
using Match3;
using Index = Match3.Index;
using UnityEngine;
using Xunit;

/// <summary>
/// Issue 8: each mode and obstacle of the shipped levels advances its goal, played through the
/// start's Game scene.
/// </summary>
public class ModeTests
{
    static float Stat(string name)
    {
        return GameStatistic.inst.GetStatValue(name);
    }

    /// <summary> Shipped level number n, picked before the Game scene loads, its board filled </summary>
    static GameField Board(int n)
    {
        EngineHost.Reset();
        Scenes.Persistent();
        LevelManager.inst.selectLevel = n - 1;
        Program.Boot("Game");
        Program.Run("wait 3");
        return UnityEngine.Object.FindObjectOfType<GameField>();
    }

    static int Itr(GameField gf, int i, int j)
    {
        return gf.field.IndexToItr(new Index(i, j));
    }

    /// <summary> The cells turn to colour 6, which the levels never spawn, so only they match </summary>
    static void Paint(GameField gf, params int[] itrs)
    {
        foreach (int itr in itrs)
            gf.m3Logic.TurnJewelToJewel(itr, 6);
    }

    /// <summary>
    /// Cells (i, j..j + 2) match in colour 6; the cells above alternate 5 and 6, so their fall makes
    /// no other match.
    /// </summary>
    static void MatchColumn(GameField gf, int i, int j)
    {
        for (int y = 0; y < j + 3; y++)
        {
            int itr = Itr(gf, i, y);
            int type = y >= j ? 6 : 5 + (j - 1 - y) % 2;
            if (gf.GetJewel(itr) && gf.field.GetType(itr) != type)
                gf.m3Logic.TurnJewelToJewel(itr, type);
        }
    }

    /// <summary> A player step at column i: tapping (i + 1, 0) then (i, 0) makes a column of colour 6 </summary>
    static void Step(GameField gf, int i)
    {
        Paint(gf, Itr(gf, i, 1), Itr(gf, i, 2), Itr(gf, i + 1, 0));
        Program.Run("frames 2");
        float steps = Stat("t_steps");
        Program.Run("tap " + (i + 1) + " 0");
        Program.Run("tap " + i + " 0");
        Assert.Equal(steps + 1, Stat("t_steps"));
    }

    /// <summary> The jewels under the down element go, so it falls to the bottom </summary>
    static void DropDownElement(GameField gf)
    {
        int itr = gf.field.GetIndexesByType(7).Single();
        var index = gf.field.ItrToIndex(itr);
        for (int j = index.j + 1; j < gf.field.rows; j++)
            gf.m3Logic.DestroyJewel(Itr(gf, index.i, j), 0);
        EngineHost.Seconds(4);
    }

    [Theory]
    [InlineData(12)]
    [InlineData(16)]
    public void PyramidPartCollectedAtTheBottom(int level)
    {
        var gf = Board(level);
        var pyramid = gf.GetComponent<PyramidLogic>();
        Assert.Equal(level == 16 ? 0.5f : 1f, pyramid.part);
        var ui = UnityEngine.Object.FindObjectOfType<UIPyramid>();
        int shown = ui.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

        DropDownElement(gf);
        Assert.Equal(1, Stat("t_downElem"));
        Assert.Equal(shown + 1, ui.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // the next one comes in from the top
        Assert.Single(gf.field.GetIndexesByType(7));
    }

    [Fact]
    public void SfinksPartShowsItsPiece()
    {
        var gf = Board(14);
        var part = gf.GetJewel(gf.field.GetIndexesByType(7).Single()).GetComponent<SfinksPart>();
        var ui = UnityEngine.Object.FindObjectOfType<UISfinksLogic>();

        DropDownElement(gf);
        Assert.Equal(1, Stat("t_downElem"));
        Assert.True(ui.transform.GetChild(part.activeIndex).gameObject.activeSelf);
    }

    [Fact]
    public void TotemKeyHidesATotemAndAStepFiresTheLaser()
    {
        var gf = Board(17);
        var ui = UnityEngine.Object.FindObjectOfType<UITotemLogic>();

        DropDownElement(gf);
        Assert.Equal(1, Stat("t_downElem"));
        Assert.False(ui.totems[0].activeSelf);

        Step(gf, 4);
        bool laser = false;
        for (int f = 0; f < 240 && !laser; f++)
        {
            EngineHost.Frame();
            laser = GameObject.Find("TotemLaserFx1") != null;
        }
        Assert.True(laser);
    }

    [Fact]
    public void TotemStepThatBringsTheLastKeyEndsTheTurn()
    {
        var gf = Board(17);
        var ui = UnityEngine.Object.FindObjectOfType<UITotemLogic>();
        DropDownElement(gf);
        DropDownElement(gf);

        // the last key stops three rows above the bottom; a step matches the three cells under it
        int last = gf.field.rows - 1;
        var key = gf.field.ItrToIndex(gf.field.GetIndexesByType(7).Single());
        for (int j = key.j + 1; j < last - 2; j++)
            gf.m3Logic.DestroyJewel(Itr(gf, key.i, j), 0);
        EngineHost.Seconds(4);
        int i = gf.field.ItrToIndex(gf.field.GetIndexesByType(7).Single()).i;
        int n = i + 1 < gf.field.cols ? i + 1 : i - 1;
        Paint(gf, Itr(gf, i, last - 1), Itr(gf, i, last), Itr(gf, n, last - 2));
        Program.Run("frames 2");
        Program.Run("tap " + n + " " + (last - 2));
        Program.Run("tap " + i + " " + (last - 2));
        EngineHost.Seconds(4);

        Assert.Equal(3, Stat("t_downElem"));
        Assert.All(ui.totems, t => Assert.False(t.activeSelf));
        // with no totem left none strikes, and the turn ends
        Assert.False(gf.m3Logic.haveActions);
    }

    [Theory]
    [InlineData(13)]
    [InlineData(18)]
    public void RockAndWellReachTheBottom(int level)
    {
        var gf = Board(level);
        Assert.True(gf.GetComponent<RockLogic>() || gf.GetComponent<WellLogic>());
        Assert.Equal(0, Stat("t_downElem"));

        DropDownElement(gf);
        Assert.Equal(1, Stat("t_downElem"));
        // the rock stays on the board; no other comes
        Assert.Single(gf.field.GetIndexesByType(7));
    }

    [Fact]
    public void BatleEnemyStepsAfterEachStep()
    {
        var gf = Board(15);
        Assert.True(UICharEnemyAnims.inst.isActiveAndEnabled);
        // the enemy's step plays its sound (its clip may end under the damage the goals deal)
        var sounds = Sounds.inst.GetComponent<AudioSource>().oneShots;
        Assert.DoesNotContain(sounds, c => c.name == "grandmother_step");

        Step(gf, 2);
        Program.Run("wait 3");
        Assert.Contains(sounds, c => c.name == "grandmother_step");
    }

    [Fact]
    public void SnakeRingTurnsAfterAStep()
    {
        var gf = Board(10);
        // the ring: column 1 down, row 5, column 5 up, row 1, as the snake walks it
        var ring = new List<int>();
        for (int itr = 0; itr < gf.field.numCells; itr++)
            if (gf.field.IsState(itr, CellFlag.Snake))
                ring.Add(itr);
        // colours 5 and 6 on a checkerboard, so the turned ring makes no match
        foreach (int itr in ring)
        {
            var index = gf.field.ItrToIndex(itr);
            gf.m3Logic.TurnJewelToJewel(itr, 5 + (index.i + index.j) % 2);
        }
        // a move kept out of the ring, so the settled board is not mixed
        Paint(gf, Itr(gf, 6, 4), Itr(gf, 6, 5), Itr(gf, 5, 6));
        var before = ring.ToDictionary(itr => itr, itr => gf.GetJewel(itr));

        Step(gf, 0);
        EngineHost.Seconds(2);
        // every ring jewel moved to a neighbouring ring cell
        foreach (int itr in ring)
        {
            int now = ring.Single(r => gf.GetJewel(r) == before[itr]);
            Assert.True(gf.field.IsNext(itr, now));
        }
    }

    /// <summary> Soil (level 9, on the three bottom rows) and brick (level 6) hold no jewel; a match beside them clears them </summary>
    [Theory]
    [InlineData(9, 1, CellFlag.Box, "t_box")]
    [InlineData(6, 0, CellFlag.Brick, "t_brick")]
    public void ObstacleBesideAMatchIsCleared(int level, int column, CellFlag flag, string stat)
    {
        var gf = Board(level);
        int cell = Itr(gf, column, 4);
        Assert.True(gf.field.IsState(cell, flag));
        Assert.Null(gf.GetJewel(cell));

        MatchColumn(gf, column, 1);
        EngineHost.Seconds(2);
        Assert.Equal(1, Stat(stat));
        Assert.False(gf.field.IsState(cell, flag));
        Assert.NotNull(gf.GetJewel(cell));
    }

    [Fact]
    public void SpecialDestroyedCounts()
    {
        var gf = Board(5);
        int itr = Enumerable.Range(0, gf.field.numCells).First(i => gf.GetJewel(i) && gf.GetJewel(i).isSpecial);
        var index = gf.field.ItrToIndex(itr);
        int d = index.j < 2 ? 1 : -1;
        int type = gf.field.GetType(itr);
        gf.m3Logic.TurnJewelToJewel(Itr(gf, index.i, index.j + d), type);
        gf.m3Logic.TurnJewelToJewel(Itr(gf, index.i, index.j + 2 * d), type);

        EngineHost.Seconds(2);
        Assert.True(Stat("t_special") >= 1);
    }

    [Fact]
    public void LadybugMovesAndCountsWhenMatched()
    {
        var gf = Board(7);
        var bugs = Enumerable.Range(0, gf.field.numCells).Where(i => gf.GetJewel(i) && gf.GetJewel(i).GetComponent<Bug>()).ToList();
        Assert.Equal(3, bugs.Count);
        Assert.All(bugs, i => Assert.True(Algorithm.IsValidType(gf.field.GetType(i))));

        // a match of its colour takes the first bug: it turns colour 6 and the two cells above it too
        var first = gf.GetJewel(bugs[0]);
        first.type = 6;
        first.GetComponent<Bug>().RefreshType(6);
        gf.SetJewel(bugs[0], first);
        var index = gf.field.ItrToIndex(bugs[0]);
        MatchColumn(gf, index.i, index.j - 2);
        EngineHost.Seconds(2);
        Assert.Equal(1, Stat("t_bag"));

        // after a step the others crawl to a neighbouring cell (where a match may take them too)
        var others = bugs.Skip(1).Select(gf.GetJewel).ToList();
        var moved = new HashSet<Jewel>();
        Step(gf, 5);
        for (int f = 0; f < 180; f++)
        {
            EngineHost.Frame();
            moved.UnionWith(others.Where(j => j && j.GetComponent<Bug>().animator.currentState == "move"));
        }
        Assert.All(others, j => Assert.True(!j || moved.Contains(j)));
        Assert.Equal(1 + others.Count(j => !j), Stat("t_bag"));
    }

    [Fact]
    public void IceHoldsItsJewelUntilAMatchBreaksIt()
    {
        var gf = Board(4);
        int ice = Itr(gf, 1, 3);
        Assert.True(gf.field.IsState(ice, CellFlag.Freeze));
        Assert.False(gf.m3Logic.SwapJewels(ice, Itr(gf, 0, 3)));

        MatchColumn(gf, 2, 2);
        EngineHost.Seconds(2);
        Assert.Equal(3, Stat("t_freeze"));
        Assert.False(gf.field.IsState(Itr(gf, 2, 3), CellFlag.Freeze));
    }

    [Fact]
    public void BackingGoesWithItsJewelAndTwoLayersTakeTwoHits()
    {
        var gf = Board(11);
        MatchColumn(gf, 1, 1);
        EngineHost.Seconds(2);
        Assert.Equal(3, Stat("t_under"));
        Assert.False(gf.field.IsState(Itr(gf, 1, 2), CellFlag.Backing));

        // Backing2, Freeze2, Backing2 down column 3
        MatchColumn(gf, 3, 2);
        EngineHost.Seconds(2);
        Assert.Equal(5, Stat("t_under"));
        Assert.Equal(1, Stat("t_freeze"));
        Assert.Equal(CellFlag.Backing, gf.field.GetCell(Itr(gf, 3, 2)).flag);
        Assert.Equal(CellFlag.Freeze, gf.field.GetCell(Itr(gf, 3, 3)).flag);
    }
}
