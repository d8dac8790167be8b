// Engine stand-in (written for this project): the keys that the command reader presses, down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static void Press(KeyCode key) { s_Down.Add(key); }
        internal static void EndFrame() { s_Down.Clear(); }
        internal static void Reset() { s_Down.Clear(); }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
    }
}
