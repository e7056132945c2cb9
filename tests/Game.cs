using System.Diagnostics;
using System.Text.Json;

/// <summary>
/// Runs the host in a process of its own, with a prefs file of this game's, on a command script.
/// </summary>
public sealed class Game
{
    public readonly string Prefs = Path.Combine(Path.GetTempPath(), "tuoluo-" + Guid.NewGuid().ToString("N") + ".json");
    readonly Dictionary<string, int> ints = new Dictionary<string, int>();

    /// <summary>
    /// Saves an int before the next run, as a save from an earlier session would.
    /// </summary>
    public Game Set(string key, int value)
    {
        ints[key] = value;
        return this;
    }

    public string Run(params string[] commands)
    {
        if (ints.Count > 0)
        {
            File.WriteAllText(Prefs, JsonSerializer.Serialize(new { ints }));
            ints.Clear();
        }
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            WorkingDirectory = Path.GetTempPath()
        };
        start.Environment["TUOLUO_PREFS"] = Prefs;
        using Process host = Process.Start(start);
        Task<string> output = host.StandardOutput.ReadToEndAsync();
        host.StandardInput.Write(string.Join("\n", commands) + "\n");
        host.StandardInput.Close();
        Assert.True(host.WaitForExit(120000), "the host did not end");
        return output.Result;
    }

    /// <summary>
    /// The lines that a command printed, up to the next command.
    /// </summary>
    public static string After(string output, string command, int occurrence = 0)
    {
        int at = -1;
        for (int i = 0; i <= occurrence; i++)
        {
            at = output.IndexOf("> " + command + "\n", at + 1);
            Assert.True(at >= 0, "no output for " + command);
        }
        int end = output.IndexOf("\n> ", at + 1);
        return end < 0 ? output.Substring(at) : output.Substring(at, end - at + 1);
    }
}
