// Engine stand-in (written for this project): Resources.Load over the registry that the game's start fills. An
// audio clip path gives a silent clip named after it (no media files are shipped).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, AudioClip> s_Clips = new Dictionary<string, AudioClip>();

        public static Object Load(string path) { return PlayerLoop.LoadResource(path); }
        public static Object Load(string path, Type type)
        {
            Object o = PlayerLoop.LoadResource(path);
            if (o == null && type == typeof(AudioClip)) return Clip(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        static AudioClip Clip(string path)
        {
            AudioClip clip;
            if (!s_Clips.TryGetValue(path, out clip) || clip == null)
            {
                clip = new AudioClip();
                clip.name = path.Substring(path.LastIndexOf('/') + 1);
                s_Clips[path] = clip;
            }
            return clip;
        }
    }
}
