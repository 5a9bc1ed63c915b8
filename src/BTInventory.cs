using UnityEngine;

/// <summary>
/// The inventory popup.
/// </summary>
public class BTInventory : MonoBehaviour
{
    /// <summary>
    /// Adds the tank at index in tankData to the inventory at level 1, and saves.
    /// </summary>
    public void GetFreeTank(int index)
    {
        string tankID = BTMainUI.Instance.gamedata.data.tankData[index].id;
        BTPlayerData.Intance.InventoryAdd(new BTInventoryData() { tankID = tankID, tankLevel = 1 });
        BTPlayerData.Save();
    }
}
