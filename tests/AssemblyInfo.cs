using System;
using System.IO;

// The player loop, the scenes and the back-end stand-ins are static state: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestRun
{
    /// <summary>This run's own data folder (PlayerPrefs, the back ends' players), apart from any other run's.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
    }
}
