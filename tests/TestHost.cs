using System.IO;
using UnityEngine;
using Xunit;

// The engine's world is static, as the engine's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host as a test drives it: a fresh world, a data folder of its own (or a given one, for a
/// restart), seed 1, and what the game prints kept in Log.
/// </summary>
public class TestHost : GameHost
{
    public readonly string DataDir;
    public readonly StringWriter Log = new StringWriter();

    TestHost(string dataDir, int seed) : base(dataDir, seed) { DataDir = dataDir; }

    public static TestHost New(string scene = "Menu", string dataDir = null, int seed = 1)
    {
        Engine.Reset();
        var host = new TestHost(dataDir ?? Directory.CreateTempSubdirectory("cyf").FullName, seed);
        Engine.Output = host.Log;
        host.Start(scene);
        return host;
    }

    /// <summary>The same data folder, as the next launch of the game.</summary>
    public TestHost Restart(string scene = "Menu") => New(scene, DataDir);

    /// <summary>Runs the commands in order; true while the game has not quit.</summary>
    public bool Run(params string[] commands)
    {
        foreach (string c in commands) if (!Do(c)) return false;
        return true;
    }

    public T Get<T>(string path) => Find(path).GetComponent<T>();

    /// <summary>From the menu: the game's thumb, Play in the challenge window, Play in the instructions.</summary>
    public TestHost Play(string gameId)
    {
        Run("click Canvas/Thumbs/" + gameId, "wait 0.6", "click Canvas/SelectChallengeWindow/Play", "frames 2",
            "click Canvas/InstructionsWindow(Clone)/Play", "wait 0.6");
        return this;
    }
}
