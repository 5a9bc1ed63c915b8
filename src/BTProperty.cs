using System;

/// <summary>
/// A named player value of int, string or float kind. Saved inside BTPlayerData, so field names and
/// types form the save format.
/// </summary>
[Serializable]
public class BTProperty
{
    public string key;
    public int intValue;
    public string stringValue;
    public float floatValue;
}
