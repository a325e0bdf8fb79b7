using System;
using System.Diagnostics;
using System.IO;

/// <summary>
/// Runs the host example as a user runs it: its options, commands typed on standard input, and
/// what it printed. Each run gets its own save folder unless a test hands one on.
/// </summary>
public static class HostRun
{
    public static string NewSaveDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Run(string commands, params string[] options)
    {
        return RunIn(NewSaveDir(), commands, options);
    }

    public static string RunIn(string saveDir, string commands, params string[] options)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet");
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
        start.ArgumentList.Add("--save");
        start.ArgumentList.Add(saveDir);
        foreach (string option in options)
        {
            start.ArgumentList.Add(option);
        }
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        using (Process process = Process.Start(start))
        {
            process.StandardInput.Write(commands.Replace("\r", ""));
            process.StandardInput.Close();
            var error = process.StandardError.ReadToEndAsync();
            string output = process.StandardOutput.ReadToEnd();
            if (!process.WaitForExit(120000))
            {
                process.Kill();
                throw new TimeoutException("the host did not end:\n" + output);
            }
            return output + error.Result;
        }
    }

    /// <summary>A new save folder holding a prepared savedata.json (SaveData's JSON; fields left
    /// out keep their defaults).</summary>
    public static string SaveDirWith(string json)
    {
        string dir = NewSaveDir();
        File.WriteAllText(Path.Combine(dir, "savedata.json"), json);
        return dir;
    }

    /// <summary>A cleared game (game state 0 = 1) whose side-story episodes `read` are read.</summary>
    public static string ClearedSave(params int[] read)
    {
        int[] dlc1 = new int[31];
        foreach (int episode in read)
        {
            dlc1[episode] = 2;
        }
        return SaveDirWith("{\"gameStates\":[{\"id\":0,\"value1\":1},{\"id\":3,\"value1\":0}],\"readDataOnDLC\":{\"language\":1,\"DLC1\":[" + string.Join(",", dlc1) + "]}}");
    }

    /// <summary>What each screen command printed, after what came before the first (index 0).</summary>
    public static string[] Screens(string output)
    {
        return output.Split("== scene ");
    }

    /// <summary>The save file a run left.</summary>
    public static string SaveFile(string saveDir)
    {
        return File.ReadAllText(Path.Combine(saveDir, "savedata.json"));
    }
}
