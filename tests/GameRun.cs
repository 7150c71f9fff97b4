/*
 * Runs the built example as a dotnet child process for each Run call, feeding commands on standard
 * input and returning standard output. Each instance owns one temporary data folder, passed as
 * --data, so later Run calls see progress saved by earlier ones, like restarting the game; Dispose
 * deletes that folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    // Starts the built example as the player would, with commands on its standard input.
    public sealed class GameRun : IDisposable
    {
        public string DataDir { get; } = Directory.CreateTempSubdirectory("td-test-").FullName;

        public string Run(params string[] commands)
        {
            string exe = typeof(Example.Runner).Assembly.Location;
            var info = new ProcessStartInfo("dotnet", $"\"{exe}\" --data \"{DataDir}\"")
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            };
            using var process = Process.Start(info);
            // Both streams are read before any input is written, so a full output pipe cannot
            // stall the child while the test waits for it.
            var error = process.StandardError.ReadToEndAsync();
            var output = process.StandardOutput.ReadToEndAsync();
            process.StandardInput.Write(string.Join("\n", commands) + "\n");
            process.StandardInput.Close();
            Assert.True(process.WaitForExit(120000), "the example did not end");
            Assert.DoesNotContain("Exception", error.Result);
            Assert.DoesNotContain("error:", output.Result);
            return output.Result;
        }

        // The lines of one `show`: the block from its "scene:" line on.
        public static string[] Shows(string output) =>
            output.Split("scene: ").Skip(1).Select(s => "scene: " + s).ToArray();

        public void Dispose() => Directory.Delete(DataDir, true);
    }
}
