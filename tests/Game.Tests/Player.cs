// The player's moves that the run tests share: the hero balls in play, a sideways drag on the play area by a world
// distance, and keeping the hero bar under the lowest ball (or coin), where it will come down.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Player
{
    public static List<Ball> Balls()
    {
        return Object.FindObjectsOfType(typeof(Ball)).Cast<Ball>().Where(b => !(b is EnemyBall)).ToList();
    }

    public static string Drag(string name, float worldX)
    {
        float scale = Screen.height / (2f * Camera.main.orthographicSize);
        return string.Format(CultureInfo.InvariantCulture, "drag {0} {1} 0", name, worldX * scale);
    }

    public static void Play(Harness h, float seconds, Func<bool> done, bool coins = true)
    {
        Transform bar = GameManager.Instance.characterBarGroup.transform;
        for (float t = 0f; t < seconds && !done(); t += 0.2f)
        {
            IEnumerable<Component> falling = Balls().Cast<Component>();
            if (coins) falling = falling.Concat(Object.FindObjectsOfType(typeof(ShootObject)).Cast<Component>());
            Component low = falling.OrderBy(c => c.transform.position.y).FirstOrDefault();
            float x = low == null ? bar.position.x : low.transform.position.x;
            Rigidbody2D body = low == null ? null : low.GetComponent<Rigidbody2D>();
            if (body != null && body.velocity.y < 0f)
            {
                x += body.velocity.x * (low.transform.position.y - bar.position.y - 0.9f) / -body.velocity.y;
                x = Mathf.PingPong(x + 2.65f, 5.3f) - 2.65f;
            }
            h.Run(Drag("touchManager", x - bar.position.x));
        }
    }
}
