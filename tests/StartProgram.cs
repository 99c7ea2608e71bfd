using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>
/// Runs the start program as a player does: in a fresh working directory of its own, with typed
/// commands in, and its printed screens back.
/// </summary>
public sealed class StartProgram
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "icepuzzle-" + Guid.NewGuid().ToString("N"));

    public StartProgram(string prefs = null)
    {
        Directory.CreateDirectory(Folder);
        if (prefs != null)
        {
            File.WriteAllText(Path.Combine(Folder, "PlayerPrefs.txt"), prefs);
        }
    }

    /// <summary>The saved progress line of a season: its levels passed in order.</summary>
    public static string Passed(int season, int levels)
    {
        return "PELVILIA_Game_LifeJourney_Stage_" + season + "=" + levels + "\n";
    }

    public string Prefs
    {
        get { return File.ReadAllText(Path.Combine(Folder, "PlayerPrefs.txt")); }
    }

    /// <summary>Runs the commands, one a line; gives what was printed, one screen per `look`.</summary>
    public string[] Run(string commands, params string[] args)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = Folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "example.dll"));
        args.ToList().ForEach(start.ArgumentList.Add);
        using (var process = Process.Start(start))
        {
            var log = process.StandardError.ReadToEndAsync();
            process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            log.Wait();
            return output.Split("Main Camera ").Skip(1).Select(s => "Main Camera " + s).ToArray();
        }
    }

    /// <summary>Commands that open a level: season page, start button, the level's cell.</summary>
    public static string Open(int season, int level)
    {
        return "drag gb_ScrollStage " + (-192 * (season - 1)) + ";click gb_Button_cell_start;click gb_cell_" + ((level - 1) % 3 + 1) + " " + ((level - 1) / 3 + 1);
    }
}
