using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Plays the game in the host program, as a player would: its own process with a fresh data folder,
// commands on standard input, and what the host prints.
public class HostRun
{
    public const string TutorialsDone = "\"Tutorial1HasConplate\":1,\"Tutorial2HasConplate\":1";

    public string Data;
    readonly Process process;
    readonly StringBuilder output = new StringBuilder();
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();

    // ints, strings: PlayerPrefs ints and strings saved before the start, as JSON members.
    // pad: the saved faces of the first model (.pad/id00000013.dat); remote: remote_settings.json.
    // data: an existing data folder to start on as it is (a restart), instead of a fresh one.
    public HostRun(string ints = TutorialsDone, string options = "", string strings = "", string data = null, string pad = null, string remote = null)
    {
        Data = data ?? Path.Combine(Path.GetTempPath(), "lowpoly-test-" + Guid.NewGuid().ToString("N"));
        if (data == null)
        {
            Directory.CreateDirectory(Data);
            System.IO.File.WriteAllText(File("playerprefs.json"), "{\"ints\":{" + ints + "},\"floats\":{},\"strings\":{" + strings + "}}");
            if (pad != null)
            {
                Directory.CreateDirectory(File(".pad"));
                System.IO.File.WriteAllText(File(".pad/id00000013.dat"), pad);
            }
            if (remote != null)
            {
                System.IO.File.WriteAllText(File("remote_settings.json"), remote);
            }
        }
        var start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --data \"" + Data + "\" " + options)
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = Repo,
        };
        process = Process.Start(start);
        process.OutputDataReceived += (sender, e) => Add(e.Data);
        process.ErrorDataReceived += (sender, e) => Add(e.Data);
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
    }

    // Starts the game and opens a model from the gallery.
    public static HostRun Open(string ints = TutorialsDone, string strings = "", string pad = null, string remote = null, string item = "Item_1")
    {
        var game = new HostRun(ints, strings: strings, pad: pad, remote: remote);
        game.Send("wait 3;click " + item + ";wait 3");
        return game;
    }

    void Add(string line)
    {
        if (line == null)
        {
            return;
        }
        lock (output)
        {
            output.AppendLine(line);
        }
        lines.Add(line);
    }

    public static string Repo
    {
        get
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "StreamingAssets")))
            {
                dir = dir.Parent;
            }
            // Built outside the repo (--artifacts-path): the repo this file was compiled from.
            return dir != null ? dir.FullName : Path.GetDirectoryName(Path.GetDirectoryName(SourceFile()));
        }
    }

    static string SourceFile([System.Runtime.CompilerServices.CallerFilePath] string path = "")
    {
        return path;
    }

    // Commands separated by ';'.
    public void Send(string commands)
    {
        process.StandardInput.Write(commands.Replace(";", "\n") + "\n");
        process.StandardInput.Flush();
    }

    // Sends `screen` and returns what it printed, between its marker lines.
    public string Screen()
    {
        Send("screen");
        var sb = new StringBuilder();
        bool inside = false;
        while (true)
        {
            string line;
            if (!lines.TryTake(out line, TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("no screen: " + Output);
            }
            if (line == "--- screen ---")
            {
                inside = true;
            }
            else if (inside && line == "---")
            {
                return sb.ToString();
            }
            else if (inside)
            {
                sb.AppendLine(line);
            }
        }
    }

    // The screen position of an item such as "piece 3" or "number 3" in a screen's lines.
    public static (int x, int y) At(string screen, string item)
    {
        var m = Regex.Match(screen, "^" + item + " at (-?\\d+),(-?\\d+)", RegexOptions.Multiline);
        Assert.True(m.Success, item + " not on screen:\n" + screen);
        return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
    }

    // Drags what is shown at one screen point to another: up out of the bar first, then across.
    public void Drag((int x, int y) from, (int x, int y) to)
    {
        Send("touch " + from.x + " " + from.y + ";move " + from.x + " " + (from.y + 100) + ";move " + (from.x + to.x) / 2 + " " + (from.y + to.y) / 2
            + ";move " + to.x + " " + to.y + ";wait 0.2;release;wait 1");
    }

    // Places the piece with this number on its face, as shown on the current screen.
    public void Place(int number)
    {
        string screen = Screen();
        Drag(At(screen, "piece " + number), At(screen, "number " + number));
    }

    // Ends the input and waits for the host to exit; returns all it printed.
    public string Finish()
    {
        process.StandardInput.Close();
        process.WaitForExit();
        return Output;
    }

    // Places the 20 faces of the first model with both bombs and returns the share screen that fades in.
    public string Complete()
    {
        Send("click BombBtn;wait 5;click BombBtn;wait 25");
        return Screen();
    }

    // Finishes the run (if not yet finished) and returns the PlayerPrefs it saved.
    public string Prefs()
    {
        Finish();
        return System.IO.File.ReadAllText(File("playerprefs.json"));
    }

    public string Output
    {
        get
        {
            lock (output)
            {
                return output.ToString();
            }
        }
    }

    public string File(string relative)
    {
        return Path.Combine(Data, relative);
    }
}
