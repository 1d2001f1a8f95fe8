using System;
using System.IO;
using Xunit;

// The tests change the library's shared settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValraLin.FrameWork.Tests
{
    /// <summary>
    /// Sets application settings for the life of a using block and puts the old values back.
    /// </summary>
    internal sealed class SettingScope : IDisposable
    {
        private readonly string[] names;
        private readonly object[] old;

        public SettingScope(params object[] nameValuePairs)
        {
            names = new string[nameValuePairs.Length / 2];
            old = new object[names.Length];
            for (var i = 0; i < names.Length; i++)
            {
                names[i] = (string)nameValuePairs[2 * i];
                old[i] = Properties.Settings.Default[names[i]];
                Properties.Settings.Default[names[i]] = nameValuePairs[2 * i + 1];
            }
        }

        /// <summary>
        /// Points the log file at a new temporary folder under the base name "test".
        /// </summary>
        public static SettingScope LogToTemp(out string dir, params object[] more)
        {
            dir = TempDir();
            var pairs = new object[4 + more.Length];
            pairs[0] = "Log_OutputDir"; pairs[1] = dir; pairs[2] = "Log_OutputFileName"; pairs[3] = "test";
            more.CopyTo(pairs, 4);
            return new SettingScope(pairs);
        }

        public static string TempDir()
        {
            var dir = Path.Combine(Path.GetTempPath(), "valralin-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public void Dispose()
        {
            for (var i = 0; i < names.Length; i++)
                Properties.Settings.Default[names[i]] = old[i];
        }
    }
}
