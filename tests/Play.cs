using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the example as its own process in a folder of its own, commands on its standard input.
/// </summary>
public static class Play
{
    public const string ToShowroom = "wait 16\nclick Start\nwait 3\n";
    public const string ToLevel = ToShowroom + "click Accept\nclick Close\nwait 8\nclick Level1\nwait 22\n";
    /// <summary>Drives 20 units up the road, stops and waits out a cinematic.</summary>
    public const string Stop20 = "drive 0 1\nwait 2\ndrive 0 0\nwait 1\n";

    public static string NewFolder()
    {
        var folder = Path.Combine(Path.GetTempPath(), "taxi-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    public static string Run(string commands, string folder = null)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = folder ?? NewFolder(),
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(start);
        process.StandardInput.Write(commands);
        process.StandardInput.Close();
        var output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Xunit.Assert.Equal(0, process.ExitCode);
        return output;
    }

    /// <summary>The lines each show printed, in order.</summary>
    public static string[][] Shows(string output)
    {
        return output.Split("> show\n").Skip(1).Select(s => s.Split("\n> ")[0].Split('\n')).ToArray();
    }
}
