using System;
using System.Collections.Generic;

/// <summary>
/// The game data, read with JsonUtility from Resources/gamedata.json when the main screen wakes.
/// </summary>
[Serializable]
public class GameData
{
    public GameDataSet data;
}

[Serializable]
public class GameDataSet
{
    public List<TankData> tankData;
    public GameSetting gameSetting;
}

[Serializable]
public class TankData
{
    public string id;
}

/// <summary>
/// The int settings, such as START_GOLD. JsonUtility reads no dictionaries, so they are a list.
/// </summary>
[Serializable]
public class GameSetting
{
    public List<GameSettingData> setting;

    public int GetData(string key)
    {
        return setting.Find(x => x.key == key).value;
    }
}

[Serializable]
public class GameSettingData
{
    public string key;
    public int value;
}
