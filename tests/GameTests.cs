using UnityEngine;
using UnityEngine.SceneManagement;
using Match3;
using Xunit;

// Issue 7's jobs, played through the start's Game scene with its commands.
public class GameTests
{
    // From the map, as its level-start panel opens the level (the loading panel's scene load).
    static void OpenLevel(int index, int steps = 0)
    {
        EngineHost.Reset();
        Program.Boot("Map");
        Program.Run("wait 2");
        LevelManager.inst.selectLevel = index;
        if (steps > 0)
            LevelManager.inst.selectLevelData.requirements.Find(r => r.stat == "t_steps").need = steps;
        GameController.GotoGame();
        Program.Run("wait 4");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    // The best move of the board as it stands, as two taps, then the board settles.
    internal static void PlayBestMove()
    {
        var gf = Object.FindObjectOfType<GameField>();
        gf.analize.Analize();
        var move = gf.analize.bestMove;
        var a = gf.field.ItrToIndex(move.from);
        var b = gf.field.ItrToIndex(move.to);
        Program.Run("tap " + a.i + " " + a.j);
        Program.Run("tap " + b.i + " " + b.j);
        Program.Run("wait 3");
    }

    static void PlayOutOfSteps(int price = 10)
    {
        while (Level.current.stepsReq.leftVal > 0)
            PlayBestMove();
        Program.Run("wait 1");
        Assert.Contains("Game/GameUI/OutStepsPanel/Buy/Price \"" + price + "\"", Program.Run("screen"));
    }

    [Fact]
    public void WinningALevelGivesCoinsStarsTheNextLevelAndTheLifeBack()
    {
        OpenLevel(0);
        Assert.Equal(4, GameSave.inst.numLife);
        int coins = GameSave.inst.numPrem;
        for (int i = 0; i < 20 && !Level.current.isCompleteAllReq; i++)
            PlayBestMove();
        Program.Run("wait 2");
        Assert.Contains("Game/GameUI/WinPanel/Level \"Level 1\"", Program.Run("screen"));

        Program.Run("click Game/GameUI/WinPanel/Close");
        Program.Run("wait 4");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameSave.inst.currentLevel);
        Assert.True(GameSave.inst.GetResultLevelData(0).st >= 1);
        // the first completion's time is the best time
        Assert.True(GameSave.inst.GetResultLevelData(0).t > 0);
        Assert.Equal(coins + 15, GameSave.inst.numPrem);
        Assert.Equal(5, GameSave.inst.numLife);
        // the map's scripts hear the unlock: the cookies below level 2 have flown off
        Assert.Equal(0f, GameObject.Find("Cookie1").GetComponent<UnityEngine.UI.Image>().color.a);
    }

    [Fact]
    public void OutOfStepsBuysStepsWithCoins()
    {
        OpenLevel(2, 2);
        int coins = GameSave.inst.numPrem;
        PlayOutOfSteps();

        Program.Run("click Game/GameUI/OutStepsPanel/Buy");
        Program.Run("wait 1");
        Assert.Equal(coins - 10, GameSave.inst.numPrem);
        Assert.Equal(3, Level.current.stepsReq.leftVal);
        Assert.Contains("Game/HUD/Steps/Count \"3\"", Program.Run("screen"));
        // the next steps cost more
        PlayOutOfSteps(15);
        Program.Run("click Game/GameUI/OutStepsPanel/Buy");
        Program.Run("wait 1");
        Assert.Equal(coins - 25, GameSave.inst.numPrem);
        Assert.Equal(3, Level.current.stepsReq.leftVal);
    }

    [Fact]
    public void GivingUpRecordsTheFailAndTheLifeStaysLost()
    {
        OpenLevel(2, 1);
        PlayOutOfSteps();

        Program.Run("click Game/GameUI/OutStepsPanel/Close");
        Program.Run("wait 3");
        Assert.Contains("Game/GameUI/SummaryPanel/Title \"Level failed\"", Program.Run("screen"));
        Assert.Equal(1, GameSave.inst.GetResultLevelData(2).fc);
        Program.Run("click Game/GameUI/SummaryPanel/Close");
        Program.Run("wait 4");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(1, GameSave.inst.GetResultLevelData(2).fc);
        Assert.Equal(4, GameSave.inst.numLife);
    }

    [Fact]
    public void PauseStopsTheBoardAndExitAfterAStepCostsTheLife()
    {
        OpenLevel(0);
        PlayBestMove();
        Program.Run("click Game/HUD/Pause");
        Assert.Contains("Game/GameUI/PausePanel/FullScreen [toggle", Program.Run("screen"));
        var gf = Object.FindObjectOfType<GameField>();
        var move = gf.analize.bestMove;
        Assert.False(gf.m3Logic.SwapJewels(move.from, move.to));

        Program.Run("click Game/GameUI/PausePanel/Exit");
        Program.Run("wait 1");
        Assert.Contains("Game/GameUI/LoseLifePanel/Ok", Program.Run("screen"));
        Program.Run("click Game/GameUI/LoseLifePanel/Ok");
        Program.Run("wait 4");
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(4, GameSave.inst.numLife);
    }

    [Fact]
    public void ABoardBoosterGoesOnTheTappedCellAndIsCharged()
    {
        OpenLevel(0);
        ItemManager.inst.AddItem(ItemManager.ItemType.Boer, 2);
        Program.Run("wait 1");
        Program.Run("click Game/HUD/Boosters/Boer/Active/Use");
        var gf = Object.FindObjectOfType<GameField>();
        Program.Run("tap 3 3");
        Program.Run("wait 3");
        // the column of seven, with no step taken
        Assert.True(GameStatistic.inst.GetStatValue("t_score") >= 70);
        Assert.Equal(20, Level.current.stepsReq.leftVal);
        Assert.Equal(1, ItemManager.inst.GetCount(ItemManager.ItemType.Boer));
        Assert.False(ItemManager.inst.isSelectItem);
    }

    [Fact]
    public void TestMatch3SwapsClearsDropsAndRefillsOnTwoTaps()
    {
        EngineHost.Reset();
        // the bench's board is drawn at random: this draw has a move
        Random.InitState(1);
        Program.Boot("TestMatch3");
        Program.Run("wait 1");
        var bench = Object.FindObjectOfType<TestMatch3>();
        var field = bench.field;
        int from = -1, to = -1;
        for (int itr = 0; itr < field.numCells && from < 0; itr++)
            foreach (int next in new[] { itr + 1, itr + field.rows })
                if (from < 0 && next < field.numCells && field.IsNext(field.ItrToIndex(itr), field.ItrToIndex(next)) && Matches(field, itr, next))
                {
                    from = itr;
                    to = next;
                }
        Assert.True(from >= 0);
        int[] before = Types(field);

        var a = field.ItrToIndex(from);
        var b = field.ItrToIndex(to);
        Assert.Equal("", Program.Run("tap " + a.i + " " + a.j));
        Program.Run("tap " + b.i + " " + b.j);
        Program.Run("wait 3");
        int[] after = Types(field);
        int changed = 0;
        for (int itr = 0; itr < after.Length; itr++)
        {
            Assert.True(after[itr] >= 0);
            if (after[itr] != before[itr]) changed++;
        }
        Assert.True(changed >= 3);
        Assert.Contains("TestMatch3/Analize \"combo: ", Program.Run("screen"));
    }

    static int[] Types(Field field)
    {
        var types = new int[field.numCells];
        for (int itr = 0; itr < types.Length; itr++)
            types[itr] = field.GetType(itr);
        return types;
    }

    // Three in a row through either cell once the two are swapped.
    static bool Matches(Field field, int x, int y)
    {
        var types = Types(field);
        int t = types[x];
        types[x] = types[y];
        types[y] = t;
        foreach (int itr in new[] { x, y })
        {
            var c = field.ItrToIndex(itr);
            if (Run(field, types, c, 1, 0) + Run(field, types, c, -1, 0) >= 2 || Run(field, types, c, 0, 1) + Run(field, types, c, 0, -1) >= 2)
                return true;
        }
        return false;
    }

    static int Run(Field field, int[] types, Index c, int di, int dj)
    {
        int n = 0;
        int type = types[field.IndexToItr(c)];
        for (var k = new Index(c.i + di, c.j + dj); field.IsValidIndex(k) && types[field.IndexToItr(k)] == type; k = new Index(k.i + di, k.j + dj))
            n++;
        return n;
    }
}
