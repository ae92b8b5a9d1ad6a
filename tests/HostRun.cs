using System;
using System.Diagnostics;
using System.IO;

// Runs the game in the host program, as a player would: a fresh data folder, commands on standard
// input, and what the host printed.
public class HostRun
{
    public string Data;
    public string Output;

    public HostRun(bool tutorialsDone = true)
    {
        Data = Path.Combine(Path.GetTempPath(), "lowpoly-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        if (tutorialsDone)
        {
            System.IO.File.WriteAllText(Path.Combine(Data, "playerprefs.json"),
                "{\"ints\":{\"Tutorial1HasConplate\":1,\"Tutorial2HasConplate\":1},\"floats\":{},\"strings\":{}}");
        }
    }

    public static string Repo
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "StreamingAssets")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }

    public string Run(string commands, string options = "")
    {
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + Data + "\" " + options)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Repo,
        };
        using (var process = Process.Start(start))
        {
            var error = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
            process.StandardInput.Close();
            Output = process.StandardOutput.ReadToEnd() + error.Result;
            process.WaitForExit();
        }
        return Output;
    }

    // The lines of the last `screen` the commands asked for.
    public string LastScreen
    {
        get
        {
            int start = Output.LastIndexOf("--- screen ---", StringComparison.Ordinal);
            int end = Output.IndexOf("\n---", start + 5, StringComparison.Ordinal);
            return Output.Substring(start, end - start);
        }
    }

    public string File(string relative)
    {
        return Path.Combine(Data, relative);
    }
}
