/*
 * Drives the game through its text command runner to check the boosters on the Level1 start panel.
 * OpenStartPanel resets the engine, boots the map, grants the given item counts and clicks Level1.
 * It returns the screen dump, which each test searches for panel lines. The tests then click,
 * toggle or wait through Program.Run and read game state directly from GameField, ItemManager and
 * GameSave.
 */
using System.Linq;
using UnityEngine;
using Match3;
using Xunit;

// Issue 7: the boosters picked on the level-start panel, played through the start.
public class StartBoosterTests
{
    // From the map with these boosters owned, Level1's start panel as the screen shows it.
    static string OpenStartPanel(params (ItemManager.ItemType type, int count)[] items)
    {
        // Each call starts from a reset engine and a fresh boot, and items are granted before
        // Level1 is clicked, so the panel opens with these counts.
        EngineHost.Reset();
        Program.Boot("Map");
        Program.Run("wait 2");
        foreach (var item in items)
            ItemManager.inst.AddItem(item.type, item.count);
        Program.Run("click Map/Levels/Level1");
        Program.Run("wait 1");
        return Program.Run("screen");
    }

    [Fact]
    public void TwistAndFireworkFromTheStartPanelLandOnTheFilledBoard()
    {
        // the owned boosters are offered taken
        string screen = OpenStartPanel((ItemManager.ItemType.Twist, 1), (ItemManager.ItemType.Firework, 1));
        Assert.Contains("StartLevelPanel/Bonuses/Twist [toggle off]", screen);
        Assert.Contains("StartLevelPanel/Bonuses/Firework [toggle off]", screen);
        Program.Run("click Map/Panels/StartLevelPanel/Play");
        Program.Run("wait 5");

        // The board is read cell by cell by index, and a negative type counts as an unfilled cell.
        var field = Object.FindObjectOfType<GameField>().field;
        var cells = Enumerable.Range(0, field.numCells).Select(field.GetCell).ToList();
        Assert.DoesNotContain(cells, c => c.type < 0);
        Assert.Contains(cells, c => c.bonus == BonusType.Super);
        Assert.Contains(cells, c => c.bonus != BonusType.None && c.bonus != BonusType.Super);
        // The Twist count of 1 has dropped to 0, so starting the level spent it.
        Assert.Equal(0, ItemManager.inst.GetCount(ItemManager.ItemType.Twist));
    }

    [Fact]
    public void AnOwnedBombIsOfferedAndThePriceFollowsTheTips()
    {
        string screen = OpenStartPanel((ItemManager.ItemType.Bomb, 1), (ItemManager.ItemType.Steps, 0));
        Assert.Contains("StartLevelPanel/Bonuses/Bomb [toggle off]", screen);
        // The expected price comes from the Steps item data, priceAtOne, rather than a fixed
        // number, and Steps was granted with count 0.
        Assert.Contains("StartLevelPanel/Price \"" + ItemManager.inst.GetItemData(ItemManager.ItemType.Steps).priceAtOne + "\"", screen);

        // Steps not taken: nothing to pay
        Program.Run("toggle Map/Panels/StartLevelPanel/Bonuses/Steps on");
        Assert.DoesNotContain("StartLevelPanel/Price", Program.Run("screen"));
    }

    [Fact]
    public void FourBoostersOfferTheSameThreeAgainAfterTheCoinShop()
    {
        string first = OpenStartPanel((ItemManager.ItemType.Steps, 0), (ItemManager.ItemType.Twist, 0), (ItemManager.ItemType.Firework, 0), (ItemManager.ItemType.Bomb, 0));
        GameSave.SetData("prem", 0);
        // too few coins: the coin shop covers the start panel, which shows again when it closes
        Program.Run("click Map/Panels/StartLevelPanel/Play");
        Program.Run("wait 1");
        Program.Run("click Map/Panels/CoinsShopPanel/Close");
        Program.Run("wait 1");
        string again = Program.Run("screen");
        // Of the four boosters granted at count 0, exactly three Bonuses lines show toggle off.
        Assert.Equal(3, first.Split('\n').Count(l => l.StartsWith("Map/Panels/StartLevelPanel/Bonuses/") && l.EndsWith("[toggle off]")));
        // The panel's lines are compared in order before and after the shop, so any added, dropped
        // or reordered line fails.
        Assert.Equal(first.Split('\n').Where(l => l.StartsWith("Map/Panels/StartLevelPanel/")), again.Split('\n').Where(l => l.StartsWith("Map/Panels/StartLevelPanel/")));
    }
}
