// The start: the editor's part for the stand-in in stubs/. It builds the scenes in code and runs them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// A template made by the static initializer before Boot loads any scene, so Engine never lists
    /// or runs it; the game scene passes it to Falling as downA.
    /// </summary>
    static GameObject arrow = new GameObject("Arrow");
    static List<(GameObject button, ConsoleKey key, Action click)> buttons = new();
    static HashSet<ArrowFall> arrowsShown = new();
    static string menuShown;

    static Program()
    {
        arrow.AddComponent<ArrowFall>();
        arrow.AddComponent<BoxCollider>();
    }

    public static void Main()
    {
        Boot();
        var clock = Stopwatch.StartNew();
        while (Engine.running)
        {
            // This gives roughly 60 frames a second; each frame is told the real time since the
            // last one as measured by the stopwatch, not the 16 ms.
            Thread.Sleep(16);
            var keys = new List<ConsoleKey>();
            while (Console.KeyAvailable)
            {
                keys.Add(Console.ReadKey(true).Key);
            }
            float seconds = (float)clock.Elapsed.TotalSeconds;
            clock.Restart();
            Step(seconds, keys.ToArray());
        }
    }

    public static void Boot()
    {
        Engine.running = true;
        // Each scene is an action that SceneManager.LoadScene runs after killing every object of
        // the previous scene, so each build first clears the old scene's buttons.
        Engine.scenes["TitleScreen"] = () =>
        {
            buttons.Clear();
            var title = new GameObject("Title").AddComponent<TitleScreenManager>();
            Button("Play", ConsoleKey.P, title.LoadGame);
            Button("Quit", ConsoleKey.Q, title.QuitGame);
        };
        Engine.scenes["DanceBattle(GameDesign)"] = () =>
        {
            buttons.Clear();
            var score = new GameObject("Scores").AddComponent<ScoreManager>();
            score.scoreText = new GameObject("Score").AddComponent<TMP_Text>();
            score.scoreText.text = "0";
            var cubes = new GameObject("Cubes").AddComponent<CubeProperties>();
            (cubes.CubeLeft, cubes.CubeD, cubes.CubeU, cubes.CubeR) = (Cube(-8), Cube(-3), Cube(2.5f), Cube(8));
            var game = new GameObject("Game").AddComponent<GameManager>();
            game.TitleScreenButton = Button("Title screen", ConsoleKey.T, game.BackToTitle);
            game.RestartButton = Button("Restart", ConsoleKey.R, game.RestartGame);
            var falling = new GameObject("Falling").AddComponent<Falling>();
            (falling.downA, falling.TitleScreenButton, falling.RestartButton) = (arrow, game.TitleScreenButton, game.RestartButton);
            var music = new GameObject("Music").AddComponent<MusicLooper>();
            (music.introSource, music.loopSource) = (music.gameObject.AddComponent<AudioSource>(), music.gameObject.AddComponent<AudioSource>());
            // 8 × 44100 samples at 44100 Hz makes an 8-second intro clip, and the loop clip is 30
            // seconds.
            music.introClip = AudioClip.Create("intro", 8 * 44100, 2, 44100, false);
            music.loopClip = AudioClip.Create("loop", 30 * 44100, 2, 44100, false);
        };
        SceneManager.LoadScene("TitleScreen");
    }

    // A letter clicks its button while the button is shown; the arrow keys reach Input.
    public static void Step(float seconds, params ConsoleKey[] keys)
    {
        // ToList picks every matching shown button before any click runs, so a click that loads a
        // scene and clears buttons cannot break the enumeration.
        buttons.Where(b => keys.Contains(b.key) && b.button.activeSelf).ToList().ForEach(b => b.click());
        // KeyCode names match ConsoleKey names, so parsing a KeyCode's name yields its console
        // key, for example KeyCode.UpArrow to ConsoleKey.UpArrow.
        Engine.Frame(seconds, Enum.GetValues<KeyCode>().Where(code => keys.Contains(Enum.Parse<ConsoleKey>(code + ""))).ToArray());
        // HashSet.Add returns false for an arrow already seen, so each arrow's key is printed
        // once.
        foreach (var shown in UnityEngine.Object.FindObjectsOfType<ArrowFall>().Where(arrowsShown.Add))
        {
            Console.WriteLine(shown.assignedKey);
        }
        var menu = string.Join("  ", buttons.Where(b => b.button.activeSelf).Select(b => $"[{b.key}] {b.button.name}"));
        // The assignment records every change, including an empty menu, but only a non-empty menu
        // is printed, so a menu that is hidden and then shown again gets printed again.
        if (menu != menuShown && (menuShown = menu) != "")
        {
            Console.WriteLine(menu);
        }
    }

    static GameObject Button(string name, ConsoleKey key, Action click)
    {
        var button = new GameObject(name);
        buttons.Add((button, key, click));
        return button;
    }

    // An arrow touches its lane's cube while its y is from 5.5 to 9.5.
    static GameObject Cube(float x)
    {
        var cube = new GameObject("Cube");
        cube.transform.position = new Vector3(x, 7.5f, 0);
        // Half of 3 plus half of an arrow's default size of 1 is 2, so the zone is 7.5 ± 2.
        cube.AddComponent<BoxCollider>().size = new Vector3(1, 3, 1);
        return cube;
    }
}
