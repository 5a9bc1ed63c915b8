using System;

/// <summary>
/// One tank the player owns. Saved inside BTPlayerData, so field names and types form the save format.
/// </summary>
[Serializable]
public class BTInventoryData
{
    public string uid;
    public string tankID;
    public int tankLevel;
}
