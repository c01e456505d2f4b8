using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

/// <summary>A command script for the host, built with the time it has reached.</summary>
public class Script
{
    readonly StringBuilder text = new StringBuilder();
    int frames;
    public float Now => frames * 0.02f;

    static string F(float v) => v.ToString("0.###", CultureInfo.InvariantCulture);

    public Script Line(string line) { text.AppendLine(line); return this; }
    public Script Wait(float seconds)
    {
        int n = (int)Math.Round(seconds / 0.02f);
        if (n <= 0) return this;
        frames += n;
        return Line("wait " + F(n * 0.02f));
    }
    public Script At(float time) => Wait(time - Now);
    public Script Hand(string hand, float x, float y, float z) => Line($"hand {hand} {F(x)} {F(y)} {F(z)}");
    public Script Look() => Line("look");

    /// <summary>The right blade comes down at (x, z) one frame a step, as a slicing swing.</summary>
    public Script Sweep(float x, float z, float fromY, float toY, float step = 0.02f)
    {
        for (float y = fromY; y >= toY; y -= step) Hand("right", x, y, z).Wait(0.02f);
        return Hand("right", 0.3f, 1.0f, 0.1f);
    }

    /// <summary>Slices the main menu item at x (classic -0.4, free 0, time 0.4) at 5 s: its round launches at 8.02 s.</summary>
    public Script StartRound(float itemX) => At(5f).Hand("right", itemX, 1.3f, 0.25f).Wait(0.1f).Hand("right", 0.3f, 1.0f, 0.1f);

    public override string ToString() => text.ToString();
}

/// <summary>The host run in its own process and working folder, as a player starts it.</summary>
public class HostRun
{
    public readonly string Output;
    public readonly string Folder;
    public readonly List<Dictionary<string, string>> Looks = new List<Dictionary<string, string>>();

    public HostRun(Script script, string scene = null, string prefs = null, string language = null, string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("host").FullName;
        if (prefs != null) File.WriteAllText(Path.Combine(Folder, "PlayerPrefs.txt"), prefs);
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll") + (scene == null ? "" : " " + scene))
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            UseShellExecute = false,
            StandardOutputEncoding = Encoding.UTF8
        };
        start.Environment["LANG"] = language ?? "en_US.UTF-8";
        start.Environment["LC_ALL"] = language ?? "en_US.UTF-8";
        using var process = Process.Start(start);
        var reading = process.StandardOutput.ReadToEndAsync();
        process.StandardInput.Write(script.ToString());
        process.StandardInput.Close();
        Assert.True(process.WaitForExit(120000), "host did not finish");
        Output = reading.Result;
        Dictionary<string, string> look = null;
        foreach (var line in Output.Split('\n'))
        {
            if (line.StartsWith("t ")) Looks.Add(look = new Dictionary<string, string>());
            else if (look != null && line.StartsWith("  ")) look[Unique(look, Key(line.Trim()))] = line.Trim();
            else if (look != null && line.StartsWith("camera ")) look[line.Split(' ')[1]] = line.Trim();
            else if (look != null && line.StartsWith("cursor ")) look[line.Trim()] = line.Trim();
        }
    }

    /// <summary>Objects of one name (a pool's clones) are told apart by a count after the first.</summary>
    static string Unique(Dictionary<string, string> look, string key)
    {
        var unique = key;
        for (int i = 2; look.ContainsKey(unique); i++) unique = key + " #" + i;
        return unique;
    }

    /// <summary>An object's full name, or "sound name", "light name", "particles name".</summary>
    static string Key(string line)
    {
        if (line.StartsWith("light ") || line.StartsWith("particles ")) return string.Join(" ", line.Split(' ').Take(2));
        int at = line.IndexOf(" (", StringComparison.Ordinal);
        return line.StartsWith("sound ") || at < 0 ? line : line.Substring(0, at);
    }

    /// <summary>The look's objects whose names contain part.</summary>
    public IEnumerable<string> Seen(int look, string part) => Looks[look].Where(p => p.Key.Contains(part)).Select(p => p.Value);
    public bool Sees(int look, string part) => Seen(look, part).Any();
    public string Text(int look, string name) => Looks[look].TryGetValue(name, out var line) ? line.Split('"')[1] : null;
    public string Prefs => File.ReadAllText(Path.Combine(Folder, "PlayerPrefs.txt"));
}
