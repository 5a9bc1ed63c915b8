/*
 * Checks the player data: the fresh defaults, saving to the userdata file and to bytes, refusing
 * bad bytes, the repairs made on load, properties, the coin event and inventory uids. Restart
 * drops the static instance, so the next access to Intance reads the saved file. Each test's own
 * data folder keeps its saves apart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class PlayerDataTests : GameTest
{
    [Fact]
    public void FreshData_ComesBackFromFileAndMemory()
    {
        // A fresh player has one TANK_01, which is selected, and 1000 coins.
        BTPlayerData fresh = BTPlayerData.Intance;
        Assert.Single(fresh.inventory);
        Assert.Equal("TANK_01", fresh.inventory[0].tankID);
        Assert.Equal(fresh.inventory[0].uid, fresh.currentSelectedTank);
        Assert.Equal(1000, fresh.Coin);

        fresh.Coin = 1234;
        BTPlayerData.Save();
        // Save writes the file userdata under persistentDataPath. After the restart, a new
        // instance reads back the coins and the selected tank.
        Assert.True(File.Exists(Application.persistentDataPath + "/userdata"));
        Restart();
        Assert.NotSame(fresh, BTPlayerData.Intance);
        Assert.Equal(1234, BTPlayerData.Intance.Coin);
        Assert.Equal(fresh.currentSelectedTank, BTPlayerData.Intance.currentSelectedTank);

        // Load(bytes) replaces the instance, so the coins set to 1 return to the 1234 that was
        // saved in the bytes.
        byte[] bytes = BTPlayerData.SaveToMemory();
        BTPlayerData.Intance.Coin = 1;
        BTPlayerData.Load(bytes);
        Assert.Equal(1234, BTPlayerData.Intance.Coin);
    }

    [Fact]
    public void BadBytes_AreRefused()
    {
        BTPlayerData current = BTPlayerData.Intance;
        current.Coin = 77;
        BTPlayerData.Save();
        // CheckData accepts the game's own bytes and refuses both junk and a well-formed stream
        // holding another type. The current instance is not touched by any of these checks.
        Assert.True(BTPlayerData.CheckData(BTPlayerData.SaveToMemory()));
        Assert.False(BTPlayerData.CheckData(new byte[] { 1, 2, 3 }));
        // A type outside the binder's list is refused even in a well-formed stream.
        MemoryStream other = new MemoryStream();
        new BinaryFormatter().Serialize(other, new Version(1, 2));
        Assert.False(BTPlayerData.CheckData(other.ToArray()));
        Assert.Same(current, BTPlayerData.Intance);

        // A failed Load(bytes) drops the data, and the next access reloads the file.
        BTPlayerData.Load(other.ToArray());
        // Coin was saved as 77 before the failed load, so the reload from the file brings it back.
        Assert.NotSame(current, BTPlayerData.Intance);
        Assert.Equal(77, BTPlayerData.Intance.Coin);
    }

    [Fact]
    public void Load_MendsSelectionLevelsAndOldSaves()
    {
        // On load, a selection that matches no uid falls back to the first tank, and a level of 20
        // comes back as 15.
        BTPlayerData.Intance.InventoryAdd(new BTInventoryData() { tankID = "TANK_02", tankLevel = 20 });
        BTPlayerData.Intance.currentSelectedTank = "gone";
        BTPlayerData.Load(BTPlayerData.SaveToMemory());
        Assert.Equal(BTPlayerData.Intance.inventory[0].uid, BTPlayerData.Intance.currentSelectedTank);
        Assert.Equal(15, BTPlayerData.Intance.inventory[1].tankLevel);

        // A save with a null property list comes back with a list, and both tanks are kept.
        BTPlayerData.Intance.property = null;
        BTPlayerData.Save();
        Restart();
        Assert.Equal(2, BTPlayerData.Intance.inventory.Count);
        Assert.NotNull(BTPlayerData.Intance.property);

        // A save marked with ver 0 comes back with a single tank, as fresh data has.
        BTPlayerData.Intance.ver = 0;
        BTPlayerData.Save();
        Restart();
        Assert.Single(BTPlayerData.Intance.inventory);
    }

    [Fact]
    public void Properties_KeptAcrossRestart()
    {
        // Setting an int and then a string under one key keeps both values in the same entry.
        // GetProperty with a default adds the entry on the first call, so the second default, 9,
        // is ignored. Without a default, a missing key gives null.
        BTPlayerData.Intance.SetProperty("level", 3);
        BTPlayerData.Intance.SetProperty("level", "three");
        BTPlayerData.Intance.SetProperty("speed", 1.5f);
        Assert.Equal(7, BTPlayerData.Intance.GetProperty("bonus", 7).intValue);
        Assert.Equal(7, BTPlayerData.Intance.GetProperty("bonus", 9).intValue);
        Assert.Null(BTPlayerData.Intance.GetProperty("missing"));

        // Save is never called in this test, yet every value comes back after the restart.
        Restart();
        BTProperty level = BTPlayerData.Intance.GetProperty("level");
        Assert.Equal(3, level.intValue);
        Assert.Equal("three", level.stringValue);
        Assert.Equal(1.5f, BTPlayerData.Intance.GetProperty("speed").floatValue);
        Assert.Equal(7, BTPlayerData.Intance.GetProperty("bonus").intValue);
    }

    [Fact]
    public void Coin_ChangeEventGivesNewAndOld()
    {
        // The handler receives the new value and then the old one. Setting 800 a second time
        // raises nothing. The event is static, so the finally block unsubscribes to keep the
        // handler out of later tests.
        List<(int, int)> changes = new List<(int, int)>();
        Action<int, int> record = (coin, last) => changes.Add((coin, last));
        BTPlayerData.onCoinChange += record;
        try
        {
            BTPlayerData.Intance.Coin = 1500;
            BTPlayerData.Intance.Coin = 800;
            BTPlayerData.Intance.Coin = 800;
        }
        finally
        {
            BTPlayerData.onCoinChange -= record;
        }
        Assert.Equal(new[] { (1500, 1000), (800, 1500) }, changes);
    }

    [Fact]
    public void Inventory_AddRemoveLookUp()
    {
        BTPlayerData data = BTPlayerData.Intance;
        // InventoryAdd ignores the given uid of 9 and assigns 2.
        BTInventoryData tank = new BTInventoryData() { uid = "9", tankID = "TANK_02" };
        data.InventoryAdd(tank);
        Assert.Equal("2", tank.uid);
        Assert.Same(tank, data.GetByTankID("TANK_02"));
        Assert.Same(tank, data.GetByTankUID("2"));

        data.currentSelectedTank = tank.uid;
        // Removing the selected tank moves the selection to the first tank.
        data.InventoryRemove(tank);
        Assert.Equal(data.inventory[0].uid, data.currentSelectedTank);
        Assert.Null(data.GetByTankUID("2"));
        // The tank comes back as 3, so a removed uid is not handed out again.
        data.InventoryAdd(tank);
        Assert.Equal("3", tank.uid);
    }
}
