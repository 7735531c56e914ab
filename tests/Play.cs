using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// Plays the game through its start, the example, in a process of its own and in a folder of its own (the saved
// data is kept there), with the player's moves; show returns what the example shows.
public class Play : IDisposable
{
    public static readonly string[] s_colors = { "blue", "red", "cyan", "yellow", "pink", "purple" };
    public string m_dir;
    bool m_ownDir;
    Process m_process;
    StringBuilder m_errors = new StringBuilder();

    public Play(string dir = null)
    {
        m_ownDir = dir == null;
        m_dir = dir ?? Directory.CreateTempSubdirectory("tower").FullName;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = m_dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true
        };
        m_process = Process.Start(start);
        m_process.ErrorDataReceived += (sender, e) => m_errors.Append(e.Data);
        m_process.BeginErrorReadLine();
    }

    public void run(params string[] moves)
    {
        foreach (string move in moves)
        {
            m_process.StandardInput.WriteLine(move);
        }
    }

    public string show()
    {
        run("show");
        StringBuilder block = new StringBuilder();
        string line;
        do
        {
            line = m_process.StandardOutput.ReadLine();
            block.Append(line + "\n");
        }
        while (!line.StartsWith("saved:"));
        return block.ToString();
    }

    // The level started and its intro sweep over.
    public string start()
    {
        run("click start", "wait 1.2");
        return show();
    }

    // Wins level 1 with a score: one group broken by a ball, the rest landed on the ground.
    public string win()
    {
        string s = start();
        run("tap 360 640", "hit " + tile(s, ball(s)), "wait 1");
        run(many("ground", 9, 160).ToArray());
        run("wait 1");
        return show();
    }

    public void Dispose()
    {
        m_process.StandardInput.Close();
        m_process.WaitForExit();
        if (m_ownDir)
        {
            Directory.Delete(m_dir, true);
        }
        Assert.Equal("", m_errors.ToString());
    }

    public static string value(string shown, string key)
    {
        return shown.Split('\n').Last(l => l.StartsWith(key + ": ")).Substring(key.Length + 2);
    }

    public static string[] floors(string shown)
    {
        return shown.Split('\n').Where(l => l.StartsWith("floor ")).Reverse().Select(l => l.Split(' ')[2]).ToArray();
    }

    // The colour letter of the ball in the launcher.
    public static char ball(string shown)
    {
        return "brcypv"[Array.IndexOf(s_colors, value(shown, "ball").Split(',')[0])];
    }

    // A tile whose letter is (or is not) the given one, on the given floors.
    public static string tile(string shown, char letter, bool same = true)
    {
        string[] tower = floors(shown);
        for (int f = tower.Length - 1; f >= 0; f--)
        {
            int i = tower[f].IndexOf(tower[f].FirstOrDefault(c => (c == letter) == same && char.IsLetter(c)));
            if (i >= 0)
            {
                return f + " " + i;
            }
        }
        return null;
    }

    public static IEnumerable<string> many(string move, int floorFrom, int count)
    {
        return Enumerable.Range(0, count).Select(n => move + " " + (floorFrom - n / 16) + " " + n % 16);
    }

    public static int count(string shown, char letter)
    {
        return floors(shown).Sum(f => f.Count(c => c == letter));
    }
}
