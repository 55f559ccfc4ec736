/*
 * Runs the game scenes through Program.Boot and Program.Step alone, passing arrow keys and menu
 * letters as ConsoleKey values, and reads the results back through FindObjectsOfType and the
 * stub's null equality for destroyed objects. Each test calls StartGame, which boots again and
 * presses P, so every test begins from a freshly built title screen and game scene. Until and
 * Press advance frames and fail the test if ten minutes of game go by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Plays the start's scenes at 0.02 s a frame, one test at a time (one class).
public class GameTests
{
    static T Find<T>() => UnityEngine.Object.FindObjectsOfType<T>().Single();
    static ArrowFall[] Arrows() => UnityEngine.Object.FindObjectsOfType<ArrowFall>();
    static bool MenuShown() => Find<GameManager>().RestartButton.activeSelf;

    // Steps until done, ten minutes of game at most; returns the frames.
    static int Until(Func<bool> done)
    {
        int frames = 0;
        for (; !done(); frames++)
        {
            // 30000 frames of 0.02 s make 600 s.
            Assert.True(frames < 30000);
            Program.Step(0.02f);
        }
        return frames;
    }

    static void StartGame(int maxTotalArrows)
    {
        Program.Boot();
        // P clicks Play, and the arrow limit is set after the Step that built the game scene.
        Program.Step(0.02f, ConsoleKey.P);
        Find<Falling>().maxTotalArrows = maxTotalArrows;
    }

    // Presses the key, else the arrow's own, in the frame that brings the highest arrow to y.
    static ArrowFall Press(float y, KeyCode? key = null)
    {
        Until(() => Arrows().Any());
        var arrow = Arrows().MaxBy(a => a.transform.position.y);
        Until(() => arrow.transform.position.y >= y - 0.1f);
        Program.Step(0.02f, Enum.Parse<ConsoleKey>((key ?? arrow.assignedKey).ToString()));
        return arrow;
    }

    [Fact]
    public void PlayOpensTheGameAndQuitEndsTheLoop()
    {
        StartGame(0);
        Assert.Equal("DanceBattle(GameDesign)", SceneManager.GetActiveScene().name);
        Program.Boot();
        Program.Step(0.02f, ConsoleKey.Q);
        Assert.False(Engine.running);
    }

    [Fact]
    public void ArrowsRiseInTheirKeysLaneFromEightSecondsWhileTheMenuIsHidden()
    {
        StartGame(120);
        // The 8-second intro takes 400 frames of 0.02 s, and float rounding may add one more.
        Assert.InRange(Until(() => Arrows().Any()), 400, 401);
        var lanes = new Dictionary<KeyCode, float> { [KeyCode.LeftArrow] = -8, [KeyCode.DownArrow] = -3, [KeyCode.UpArrow] = 2.5f, [KeyCode.RightArrow] = 8 };
        var heights = new Dictionary<ArrowFall, float>();
        Until(() =>
        {
            foreach (var arrow in Arrows())
            {
                Assert.Equal(lanes[arrow.assignedKey], arrow.transform.position.x);
                Assert.True(arrow.transform.position.y > heights.GetValueOrDefault(arrow));
                heights[arrow] = arrow.transform.position.y;
            }
            return MenuShown();
        });
        Assert.Equal(4, heights.Keys.Select(a => a.assignedKey).Distinct().Count());
    }

    [Fact]
    public void KeyInTheZoneScoresItsBandAndRemovesTheArrow()
    {
        StartGame(4);
        var arrow = Press(5);
        // A wrong key at y 5.8, inside the zone, must leave the arrow in place.
        Press(5.8f, arrow.assignedKey == KeyCode.UpArrow ? KeyCode.DownArrow : KeyCode.UpArrow);
        Assert.True(arrow != null);
        // These are running totals: hits at y 6, 7, 8 and 9 add 2, 5, 3 and 1.
        foreach (var (y, score) in new[] { (6f, "2"), (7f, "7"), (8f, "10"), (9f, "11") })
        {
            Assert.True(Press(y) == null);
            Assert.Equal(score, ScoreManager.Instance.scoreText.text);
        }
    }

    [Fact]
    public void ArrowLeavingTheZoneUnhitIsRemoved()
    {
        StartGame(1);
        Until(() => Arrows().Any());
        var arrow = Arrows()[0];
        // At y 9.5 the arrow is on the zone's top edge, so it must still exist there and vanish
        // only later.
        Until(() => arrow.transform.position.y >= 9.5f);
        Assert.True(arrow != null);
        Until(() => arrow == null);
    }

    [Fact]
    public void MenuAfterTheLastArrowRestartsOrGoesToTheTitle()
    {
        StartGame(3);
        var seen = new HashSet<ArrowFall> { Press(7) };
        Until(() => { seen.UnionWith(Arrows()); return MenuShown(); });
        Assert.Equal(3, seen.Count);
        Program.Step(0.02f, ConsoleKey.R);
        Assert.Equal(0, ScoreManager.Instance.score);
        // Find<Falling>().Single() on the next line throws unless the game scene is still loaded,
        // so this T must not load the title screen.
        Program.Step(0.02f, ConsoleKey.T);
        Find<Falling>().maxTotalArrows = 0;
        Until(MenuShown);
        Program.Step(0.02f, ConsoleKey.T);
        Assert.Equal("TitleScreen", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LoopMusicStartsWhenTheIntroEnds()
    {
        StartGame(0);
        // The loop clip must start once the 8-second intro has run, which is 400 frames.
        Assert.InRange(Until(() => Find<MusicLooper>().loopSource.isPlaying), 400, 401);
    }
}
