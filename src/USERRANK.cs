using System;

/// <summary>
/// One entry of the rank list.
/// </summary>
[Serializable]
public class USERRANK
{
    public string nickname;
    public int score;
}
