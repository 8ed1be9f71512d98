using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace HBClient.Tests
{
    public class SingleInstanceTests
    {
        [Fact]
        public void SecondStart_EndsAtOnceAndTheFirstKeepsRunning()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "hbclient-instance-" + Guid.NewGuid().ToString("N"))).FullName;
            var first = Start(dir, false);
            try
            {
                Assert.True(AppFixture.WaitFor(() => File.Exists(Path.Combine(dir, "settings.json")), 30000));
                var second = Start(dir, true);
                Assert.True(second.WaitForExit(15000));
                Assert.Equal(0, second.ExitCode);
                Assert.Equal("", second.StandardError.ReadToEnd());
                Assert.False(first.HasExited);
            }
            finally
            {
                first.Kill();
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
            start.EnvironmentVariables["TMPDIR"] = dir;
            return Process.Start(start);
        }
    }
}
