/*
 * Starts the program twice under mono, both sharing a fresh temporary directory that is their
 * working directory and their TMPDIR. A tray process runs alongside them. Once the first instance
 * has written settings.json, the second start must exit with code 0 and no "Exception" on stderr,
 * while the first keeps running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace HBClient.Tests
{
    public class SingleInstanceTests
    {
        [Fact]
        public void SecondStart_EndsAtOnceAndTheFirstKeepsRunning()
        {
            // A GUID in the directory name keeps files from earlier runs out of this test.
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "hbclient-instance-" + Guid.NewGuid().ToString("N"))).FullName;
            // A tray, as on a desktop: the second start's icon must go again without an error.
            var tray = Process.Start(new ProcessStartInfo("trayer") { UseShellExecute = false });
            Thread.Sleep(1000);
            var first = Start(dir, false);
            try
            {
                // settings.json appearing is taken as the first instance being up.
                Assert.True(AppFixture.WaitFor(() => File.Exists(Path.Combine(dir, "settings.json")), 30000));
                var second = Start(dir, true);
                Assert.True(second.WaitForExit(15000));
                Assert.Equal(0, second.ExitCode);
                // Only the second start redirects stderr, so it is the only one read here.
                Assert.DoesNotContain("Exception", second.StandardError.ReadToEnd());
                Assert.False(first.HasExited);
            }
            finally
            {
                // Both processes are killed even when an assertion fails.
                first.Kill();
                tray.Kill();
            }
        }

        private static Process Start(string dir, bool readErrors)
        {
            var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HBClient.exe")}\"")
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardError = readErrors
            };
            // The same TMPDIR for both starts means anything the program keeps in the temp folder
            // is shared between them, and kept apart from other runs.
            start.EnvironmentVariables["TMPDIR"] = dir;
            return Process.Start(start);
        }
    }
}
