using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelsaFen.Tests
{
    internal static class Setup
    {
        /// <summary>
        /// PlayerPrefs go to a file of this test run's own, not to the working folder's.
        /// </summary>
        [ModuleInitializer]
        internal static void PrivatePlayerPrefs()
        {
            Environment.SetEnvironmentVariable("PLAYER_PREFS", Path.Combine(Path.GetTempPath(), "telsafen-tests-" + Environment.ProcessId + ".txt"));
        }
    }
}
