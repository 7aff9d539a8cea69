using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Runs the start as a player would: commands on standard input, the screen on standard output.</summary>
public sealed class Player : IDisposable
{
    public readonly string Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    public string SaveFolder => Path.Combine(Data, "SaveData");

    /// <summary>The player's locale (LC_ALL), when not the machine's.</summary>
    public string Locale;

    /// <summary>What the last run wrote to standard error: the game's log.</summary>
    public string Log { get; private set; }

    /// <summary>Starts the game on this player's data folder, runs the commands, and returns what it printed.</summary>
    public string Run(params string[] commands)
    {
        var start = new ProcessStartInfo("mono", "Player.exe --data \"" + Data + "\"")
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        if (Locale != null) start.EnvironmentVariables["LC_ALL"] = Locale;
        using (var p = Process.Start(start))
        {
            var error = p.StandardError.ReadToEndAsync();
            p.StandardInput.Write(string.Join("\n", commands) + "\n");
            p.StandardInput.Close();
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            error.Wait();
            Log = error.Result;
            return output;
        }
    }

    /// <summary>The printed screens in an output, in order.</summary>
    public static string[] Screens(string output) => output.Split(new[] { "--- screen" }, StringSplitOptions.None).Skip(1).ToArray();

    public void Dispose()
    {
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
    }
}
