/*
 * Checks three saved game types inside the test process: a countdown that catches up on the
 * periods that ended while the game was closed, an inventory that keeps its counts and cards
 * through a save and a load, and a VIP purchase that ends after its days. In these tests,
 * EngineLoop.Reset between steps is the restart between two sessions. PlayerPrefs values live in
 * the folder that each test's constructor picks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Sydelio.Common;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time, so these tests never share EngineLoop with
/// another running test.
/// </summary>
[Collection("Engine")]
public class GameTypesATests
{
    public GameTypesATests()
    {
        // Each test gets a new folder named by a fresh GUID, so no saved value from another test
        // is read back here.
        string dir = Path.Combine(Path.GetTempPath(), "gametypes-a-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
        EngineLoop.Reset();
    }

    /// <summary>
    /// The saved key used below, LocalCountDown_Fuel, follows this object's name. Each period lasts
    /// 60 s.
    /// </summary>
    private static LocalCountDown NewCountDown()
    {
        var countDown = new GameObject("Fuel").AddComponent<LocalCountDown>();
        countDown.MaxTime = 60;
        return countDown;
    }

    [Fact]
    public void CountDownCountsPeriodsThatEndedWhileClosed()
    {
        NewCountDown().StartCountDown(true);
        // Closed for a while: the saved end now lies 150 s in the past, so 210 s have passed
        // since the start.
        PlayerPrefs.SetString("LocalCountDown_Fuel",
            DateTime.Now.AddSeconds(-150).ToString("o", CultureInfo.InvariantCulture));
        // Reset drops the first countdown, so the one made next can only know what was saved.
        EngineLoop.Reset();

        var countDown = NewCountDown();
        countDown.LoadData();
        Assert.True(countDown.Done);
        // 210 s over 60 s periods is 3 whole periods, with 30 s of the fourth already gone.
        Assert.Equal(3, countDown.NumberTimeCount);

        int completed = 0;
        countDown.OnComplete += () => completed++;
        // Started with false, it keeps the part-run period, so 30 s are left. Running 31 s then
        // completes it exactly once.
        countDown.StartCountDown(false);
        Assert.Equal("00:30", countDown.GetTime());
        EngineLoop.Run(31f);
        Assert.Equal(1, completed);
        Assert.True(countDown.Done);
    }

    [Fact]
    public void InventoryAddsUsesAndKeepsItems()
    {
        var inventory = new Inventory();
        inventory.LoadData();
        inventory.AddTreasure(TreasureType.Normal, 2);
        inventory.AddCandy(3);
        inventory.HalloweenItems[(int)HalloweenItemType.Rare] += 4;
        inventory.AddCard(new PlayerCard(10));
        inventory.AddCard(new PlayerCard(11));
        inventory.AddCard(new PlayerCard(12));

        // 3 candies less 2 leaves 1, so the second use of 2 is refused and takes nothing, as the 1
        // loaded later shows.
        Assert.True(inventory.UseCandy(2));
        Assert.False(inventory.UseCandy(2));
        // 4 rare items less 3 leaves 1, which is short of 2.
        Assert.True(inventory.UseHalloweenItem(HalloweenItemType.Rare, 3));
        Assert.False(inventory.IsEnoughPumpkin(HalloweenItemType.Rare, 2));
        // Removing positions 0 and 2 from cards 10, 11 and 12 leaves card 11.
        inventory.RemoveCard(new List<int> { 0, 2 });
        inventory.SaveData();
        // Reset between the save and the load, so the loaded values come from the saved data
        // alone.
        EngineLoop.Reset();

        var loaded = new Inventory();
        loaded.LoadData();
        Assert.Equal(2, loaded.Treasures[(int)TreasureType.Normal].num);
        Assert.Equal(1, loaded.Candies);
        Assert.Equal(1, loaded.HalloweenItems[(int)HalloweenItemType.Rare]);
        Assert.Single(loaded.Cards);
        Assert.Equal(11, loaded.Cards[0].Index);
    }

    [Fact]
    public void VipEndsAfterItsDays()
    {
        // As in a scene: CountDownController's Start reloads the saved player.
        new GameObject("CountDownController").AddComponent<CountDownController>();
        var gameData = new GameObject("GameData").AddComponent<GameData>();
        // One frame runs the new objects' start-up before the pack's days are read.
        EngineLoop.Step();
        int days = gameData.PackData.VipPack.Days;
        gameData.PlayerInfo.SetVip(true);
        GameData.IsRemoveAds = true;
        gameData.VipController.SetBoughtDay();

        // With, say, 30 days, a purchase 29 days ago keeps VIP. At exactly 30 days ago it ends and
        // switches ad removal off with it.
        gameData.VipController.BoughtDay = DateTime.Today.AddDays(1 - days).Ticks;
        gameData.VipController.CheckOutDate();
        Assert.True(gameData.PlayerInfo.PlayerProfile.IsVip);

        gameData.VipController.BoughtDay = DateTime.Today.AddDays(-days).Ticks;
        gameData.VipController.CheckOutDate();
        Assert.False(gameData.PlayerInfo.PlayerProfile.IsVip);
        Assert.False(GameData.IsRemoveAds);
    }
}
