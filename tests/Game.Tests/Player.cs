// What the run tests share: a new run from the menu, what is on the screen, the hero balls in play, a monster's health,
// a sideways drag on the play area by a world distance, and keeping the hero bar under the lowest ball (or coin) by
// what `show` prints.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player
{
    // The menu's Play, a drag through the hero cards (none: the mage), then Select on the focused card starts a new run;
    // the first run's tutorial is put away unless it is kept.
    public static Harness NewRun(Harness h = null, string browse = "wait 0", bool keepTutorial = false)
    {
        h = h ?? new Harness().Start();
        h.Run("click Play", "wait 3", browse, "wait 2", "click btnPlay", "wait 1");
        if (!keepTutorial) h.Run("click tutorialObj");
        return h;
    }

    public static bool Shown(string name) { return Harness.Find(name) != null; }

    public static List<Ball> Balls()
    {
        return Object.FindObjectsOfType(typeof(Ball)).Cast<Ball>().Where(b => !(b is EnemyBall)).ToList();
    }

    public static string Drag(string name, float worldX)
    {
        float scale = Screen.height / (2f * Camera.main.orthographicSize);
        return string.Format(CultureInfo.InvariantCulture, "drag {0} {1} 0", name, worldX * scale);
    }

    // Keeps the bar under the lowest ball (or coin) as a player does, by the screen positions that `show` prints: where
    // it was and is now tell where it will come down (off the walls), and the play area is dragged by the difference.
    public static void Play(Harness h, float seconds, Func<bool> done, bool coins = true)
    {
        Vector2 last = Vector2.zero;
        float vx = 0f;
        for (float t = 0f; t < seconds && !done(); t += 0.2f)
        {
            Vector2 bar = At(h.Run("show CharacterBarGroup"), "CharacterBarGroup").First();
            // The lowest ball (or coin) still above the bar (one below it is lost); off a wall (x 31 or 1049) between two
            // looks, a ball's sideways speed keeps its size.
            Vector2 low = At(h.Run("show ObjectPoolManager"), coins ? @"(?:Ball|Coin)\(Clone\)" : @"Ball\(Clone\)")
                .Where(p => p.y > bar.y + 120f).OrderBy(p => p.y).DefaultIfEmpty(bar).First();
            vx = new[] { low.x - last.x, 2098f - low.x - last.x, 62f - low.x - last.x }.OrderBy(d => Math.Abs(Math.Abs(d) - Math.Abs(vx))).First();
            float vy = low.y - last.y, x = low.x;
            if (vy < 0f && vy > -300f && Math.Abs(vx) < 300f)
            {
                x = (last.x + vx * (1f + (low.y - bar.y - 170f) / -vy) - 31f) % 2036f;   // the bar 170 px up
                x = 31f + Math.Min(Math.Abs(x), 2036f - Math.Abs(x));
            }
            last = low;
            h.Run(string.Format(CultureInfo.InvariantCulture, "drag touchManager {0} 0", Mathf.RoundToInt(x - bar.x)));
        }
    }

    // The screen positions that `show` printed for the active objects whose names match the pattern.
    public static IEnumerable<Vector2> At(string shown, string name)
    {
        return Regex.Matches(shown, name + @" \[on\] @(-?\d+),(-?\d+)").Select(m => new Vector2(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value)));
    }

    public static float Hp(Enemy e)
    {
        return (float)typeof(EnemyHealth).GetField("hpNow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(e.enemyHealth);
    }
}
