using System.Collections.Generic;
using System.Linq;
using Match3;
using UnityEngine;
using Xunit;

public class BoardTests
{
    // A board of colours 3-6 with no match and no move; tests lay colour 0 over it.
    static Algorithm NewBoard(int cols, int rows)
    {
        var algorithm = new Algorithm();
        algorithm.field.Init(cols, rows);
        for (int i = 0; i < cols; i++)
            for (int j = 0; j < rows; j++)
                algorithm.field.SetType(new Index(i, j).ToItr(rows), 3 + (i + 2 * j) % 4);
        return algorithm;
    }

    static int Itr(Algorithm a, int i, int j)
    {
        return a.field.IndexToItr(new Index(i, j));
    }

    [Fact]
    public void CellsAreColumnMajor()
    {
        var field = new Field();
        field.Init(4, 3);
        Assert.Equal(12, field.numCells);
        Assert.Equal(7, field.IndexToItr(new Index(2, 1)));
        var index = field.ItrToIndex(7, new Index());
        Assert.Equal(2, index.i);
        Assert.Equal(1, index.j);
        Assert.True(field.IsValidIndex(new Index(3, 2)));
        Assert.False(field.IsValidIndex(new Index(2, 3)));
        Assert.True(field.IsNext(7, 8));
        Assert.True(field.IsNext(7, 10));
        Assert.False(field.IsNext(8, 9));

        field.AddState(0, CellFlag.Snake);
        Assert.True(field.IsState(new Index(0, 0), CellFlag.Snake));
        Assert.False(field.IsState(new Index(-1, 0), CellFlag.Snake));
        Assert.False(field.IsState(new Index(0, 3), CellFlag.Snake));
    }

    [Theory]
    [InlineData("0,0 1,0 2,0", 3, BonusType.None)]
    [InlineData("0,1 1,1 2,1 3,1", 4, BonusType.VLine)]
    [InlineData("2,0 2,1 2,2 2,3", 4, BonusType.HLine)]
    [InlineData("0,2 1,2 2,2 3,2 4,2", 5, BonusType.Super)]
    [InlineData("0,0 0,1 0,2 1,2 2,2", 5, BonusType.Bomb)]
    [InlineData("1,0 1,1 1,2 0,2 2,2", 5, BonusType.Bomb)]
    public void MatchShapesLeaveTheirBonus(string cells, int destroyed, BonusType bonus)
    {
        EngineHost.Reset();
        var a = NewBoard(6, 6);
        foreach (var cell in cells.Split(' '))
        {
            var ij = cell.Split(',');
            a.field.SetType(Itr(a, int.Parse(ij[0]), int.Parse(ij[1])), 0);
        }
        var gone = new List<int>();
        a.OnDestroyElementEvent += gone.Add;

        Assert.True(a.Step());
        Assert.Equal(destroyed - (bonus == BonusType.None ? 0 : 1), gone.Count);
        var left = Enumerable.Range(0, a.field.numCells).Where(itr => a.field.GetBonus(itr) != BonusType.None).ToList();
        if (bonus == BonusType.None)
            Assert.Empty(left);
        else
            Assert.Equal(bonus, a.field.GetBonus(left.Single()));
    }

    [Fact]
    public void SwapLeavesTheBonusOnTheSwappedCellOrSwapsBack()
    {
        EngineHost.Reset();
        var a = NewBoard(6, 6);
        foreach (int i in new[] { 0, 1, 3 })
            a.field.SetType(Itr(a, i, 2), 0);
        a.field.SetType(Itr(a, 2, 3), 0);
        int swaps = 0;
        a.OnSwapElementsEvent += (from, to) => swaps++;

        // a move that matches nothing comes back on the next step
        int t1 = a.field.GetType(Itr(a, 5, 0)), t2 = a.field.GetType(Itr(a, 5, 1));
        Assert.False(a.StartSwapElements(Itr(a, 5, 0), Itr(a, 5, 1), false));
        Assert.Equal(t2, a.field.GetType(Itr(a, 5, 0)));
        Assert.True(a.Step());
        Assert.Equal(t1, a.field.GetType(Itr(a, 5, 0)));
        Assert.Equal(2, swaps);

        Assert.True(a.StartSwapElements(Itr(a, 2, 3), Itr(a, 2, 2), false));
        Assert.True(a.Step());
        Assert.Equal(BonusType.VLine, a.field.GetBonus(Itr(a, 2, 2)));
        Assert.Equal(0, a.field.GetType(Itr(a, 2, 2)));
        Assert.Equal(-1, a.field.GetType(Itr(a, 0, 2)));
    }

    [Theory]
    [InlineData(BonusType.HLine, 7)]
    [InlineData(BonusType.VLine, 7)]
    [InlineData(BonusType.Cross, 13)]
    [InlineData(BonusType.Bomb, 9)]
    [InlineData(BonusType.Bomb2, 25)]
    public void BonusReach(BonusType bonus, int destroyed)
    {
        EngineHost.Reset();
        var a = NewBoard(7, 7);
        int centre = Itr(a, 3, 3);
        a.field.SetBonus(centre, bonus);
        var gone = new List<int>();
        a.OnDestroyElementEvent += gone.Add;

        a.DestroyElement(centre);
        Assert.Equal(destroyed, gone.Count);
        Assert.All(gone, itr => Assert.Equal(-1, a.field.GetType(itr)));
    }

    [Fact]
    public void SuperTakesTheColourItIsSwappedWith()
    {
        EngineHost.Reset();
        var a = NewBoard(7, 7);
        int super = Itr(a, 3, 3), other = Itr(a, 4, 3);
        a.field.SetBonus(super, BonusType.Super);
        int colour = a.field.GetType(other);
        int count = a.field.GetIndexesByType(colour).Count;
        var gone = new List<int>();
        a.OnDestroyElementEvent += gone.Add;

        Assert.True(a.StartSwapElements(super, other, false));
        Assert.True(a.Step());
        Assert.Equal(count + 1, gone.Count);
        Assert.Empty(a.field.GetIndexesByType(colour));

        // fired by another bonus it takes one colour of the board
        a = NewBoard(7, 7);
        a.field.SetBonus(super, BonusType.Super);
        var colours = new List<int>();
        a.OnDestroyElementEvent += itr => colours.Add(a.field.GetType(itr));
        a.DestroyElement(super);
        Assert.True(colours.Count > 1);
        Assert.Single(colours.Skip(1).Distinct());
    }

    [Fact]
    public void JewelsFallPastHolesAndNewOnesFillTheTop()
    {
        EngineHost.Reset();
        var a = NewBoard(3, 5);
        int hole = Itr(a, 1, 2);
        a.field.SetType(hole, -1);
        a.field.AddState(hole, CellFlag.Blank);
        a.field.AddState(Itr(a, 1, 4), CellFlag.Blank);
        a.field.SetType(Itr(a, 1, 4), -1);
        a.field.SetType(Itr(a, 1, 3), -1);
        int fallen = a.field.GetType(Itr(a, 1, 1));
        var falls = new List<(int, int)>();
        var news = new List<int>();
        a.OnFallElementEvent += (from, to) => falls.Add((from, to));
        a.OnNewElementEvent += news.Add;

        Assert.Equal(3, a.GetBottomCell(1).j);
        Assert.True(a.IsBottomCell(new Index(1, 3)));
        Assert.True(a.Step());
        Assert.Equal(new[] { (Itr(a, 1, 1), Itr(a, 1, 3)), (Itr(a, 1, 0), Itr(a, 1, 1)) }, falls);
        Assert.Equal(fallen, a.field.GetType(Itr(a, 1, 3)));
        Assert.Equal(new[] { Itr(a, 1, 0) }, news);
        Assert.Equal(-1, a.field.GetType(hole));
        Assert.True(a.field.GetType(Itr(a, 1, 0)) >= 0);
    }

    [Fact]
    public void RefillsMakeNoMatch()
    {
        EngineHost.Reset();
        for (int n = 0; n < 20; n++)
        {
            var a = new Algorithm();
            a.typeGenerator.SetDefault(3);
            a.field.Init(9, 9);
            Assert.True(a.CheckNew());
            Assert.All(Enumerable.Range(0, 81), itr => Assert.InRange(a.field.GetType(itr), 0, 2));
            Assert.Empty(a.SearchMatchAll());
        }
    }

    [Fact]
    public void BoardWithNoMoveIsMixed()
    {
        EngineHost.Reset();
        new GameObject("Params").AddComponent<Params>();
        new GameObject("LevelManager").AddComponent<LevelManager>();
        var spawnerGo = new GameObject("Spawner");
        var assets = spawnerGo.AddComponent<Assets>();
        spawnerGo.AddComponent<Spawner>();
        for (int t = 0; t < 7; t++)
        {
            var prefab = new GameObject("Jewel" + t);
            prefab.AddComponent<Jewel>();
            assets.data.Add(new Assets.Data { name = prefab.name, prefab = prefab });
        }
        var go = new GameObject("GameField");
        var gf = go.AddComponent<GameField>();
        var logic = go.AddComponent<Match3Logic>();
        go.AddComponent<Match3Analize>();
        var field = gf.field;
        for (int itr = 0; itr < field.numCells; itr++)
        {
            var index = field.ItrToIndex(itr);
            field.SetType(itr, (index.i + 2 * index.j) % 5);
            gf.CreateJewel(itr);
        }
        Assert.False(gf.algorithm.HaveMove());
        var before = Enumerable.Range(0, field.numCells).Select(field.GetType).OrderBy(t => t).ToList();
        int mixes = 0;
        logic.PreMixFieldEvent += () => mixes++;

        // a swap that matches nothing settles the board, which then has no move
        Assert.True(logic.SwapJewels(0, 1));
        EngineHost.Seconds(2);

        Assert.Equal(1, mixes);
        Assert.True(gf.algorithm.HaveMove());
        Assert.Empty(gf.algorithm.SearchMatchAll());
        Assert.Equal(before, Enumerable.Range(0, field.numCells).Select(field.GetType).OrderBy(t => t).ToList());
        Assert.All(Enumerable.Range(0, field.numCells), itr => Assert.Equal(field.GetType(itr), gf.GetJewel(itr).type));
        Assert.False(logic.haveActions);
    }

    [Fact]
    public void TheHammerLeavesAPieceThatMustReachTheBottom()
    {
        EngineHost.Reset();
        Scenes.Persistent();
        LevelManager.inst.selectLevel = 11; // the pyramid level
        ItemManager.inst.AddItem(ItemManager.ItemType.Del, 1);
        Program.Boot("Game");
        Program.Run("wait 3");
        var gf = Object.FindObjectOfType<GameField>();
        int itr = gf.field.GetIndexesByType(JewelDownLogic.downType).Single();
        var piece = gf.GetJewel(itr);
        var index = gf.field.ItrToIndex(itr);

        Program.Run("click Game/HUD/Boosters/Del/Active/Use");
        Program.Run("tap " + index.i + " " + index.j);
        Program.Run("wait 2");
        Assert.True(piece);
        Assert.Equal(1, ItemManager.inst.GetCount(ItemManager.ItemType.Del));
    }
}
