using System;
using System.IO;
using System.Reflection;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own data folder and a game started on the stand-ins as Unity would start it.
/// </summary>
public abstract class GameTest
{
    protected GameScene scene;

    protected GameTest()
    {
        string folder = Path.Combine(Path.GetTempPath(), "tank-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
        Restart();
    }

    /// <summary>
    /// Quits and starts the game again: the scripts' statics are dropped and the scene is built anew.
    /// </summary>
    protected void Restart()
    {
        typeof(BTPlayerData).GetField("_intance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        typeof(Mission3Day).GetField("_Instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Lorvoro.BannerManager.Instance.lastBanner = null;
        scene = new GameScene();
    }
}
