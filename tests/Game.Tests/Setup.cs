using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in keeps one scene, one clock and one input state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Quavelia.PostPoners.Tests
{
    static class Setup
    {
        /// <summary>
        /// PlayerPrefs go to a file of the test run's own, not the working directory's.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            string path = Path.Combine(Path.GetTempPath(), "desk-game-tests-" + Environment.ProcessId + ".txt");
            File.Delete(path);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", path);
        }
    }
}
