// The start: plays Unity's part for the game. It reads one frame a line from standard input and prints
// what a player would see after each line.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Play(line);
            Print();
        }
    }

    /// <summary>
    /// "click NAME" calls a button's method and plays a frame; otherwise the line names the keys held,
    /// with "*N" at the end to play N frames.
    /// </summary>
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        if (words.Count == 2 && words[0] == "click")
        {
            var button = Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
                .FirstOrDefault(b => b.GetType().GetMethod(words[1]) != null);
            button?.GetType().GetMethod(words[1]).Invoke(button, null);
            words.Clear();
        }
        int frames = 1;
        if (words.Count > 0 && words[^1].StartsWith("*"))
        {
            frames = int.Parse(words[^1].Substring(1));
            words.RemoveAt(words.Count - 1);
        }
        var keys = words.Select(Enum.Parse<KeyCode>).ToList();
        for (int i = 0; i < frames && !Engine.Quit; i++)
            Engine.Frame(keys);
    }

    static void Print()
    {
        Console.WriteLine($"frame {Time.frameCount} scene {SceneManager.GetActiveScene().name} timeScale {Time.timeScale}");
        foreach (var shown in Engine.Objects)
        {
            var sprite = shown.GetComponent<SpriteRenderer>();
            var text = shown.GetComponent<TextMeshPro>();
            if (sprite == null && text == null && !(shown.transform is RectTransform))
                continue;
            bool shows = sprite != null ? sprite.enabled : text == null || text.text != "";
            var line = $"  {shown.name} {shown.transform.position} {(shows ? "shows" : "hidden")}";
            if (text != null)
                line += $" \"{text.text}\"";
            var animator = shown.GetComponent<Animator>();
            if (animator != null)
                line += " MOVE " + animator.GetInteger("MOVE");
            if (shown.GetComponent<AudioSource>()?.isPlaying == true)
                line += " plays";
            Console.WriteLine(line);
        }
    }
}
