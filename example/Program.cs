using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: the engine's part for one level. Each line of standard input is a key with an
/// optional number of frames to hold it ("D 30", "Space", "Escape"), "wait N" or "quit".
/// </summary>
public static class Program
{
    public static void Main()
    {
        PlayerPrefs.FilePath = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        Host.Scene("1", Level.Build);
        SceneManager.LoadScene("1");
        Host.Run(1);
        Report();
        string line;
        while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            int frames = words.Length > 1 && int.TryParse(words[1], out var n) ? n : 1;
            if (words[0] == "quit") Application.Quit();
            else if (words[0] == "wait") Host.Run(frames);
            else if (Enum.TryParse(words[0], true, out KeyCode key)) Host.Hold(key, frames);
            else Console.WriteLine("unknown key: " + words[0]);
            Report();
        }
    }

    private static void Report()
    {
        var player = GameObject.Find("Player");
        string checkpoint = PlayerPrefs.HasKey("Checkpoint") ? PlayerPrefs.GetInt("Checkpoint").ToString() : "none";
        Console.WriteLine(player == null ? "player: not in the scene, checkpoint " + checkpoint
            : $"player {player.transform.position} hp {player.GetComponent<Health>().HitPoints} checkpoint {checkpoint}");
    }
}
