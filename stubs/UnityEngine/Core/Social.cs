// Engine stand-in (written for this project): UnityEngine.Social forwards to the active social platform, which the
// sign-in stand-in (stubs/Plugins/GooglePlayGames) provides.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
        public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
    }

    public static class JsonUtility
    {
        // Public fields only; references to engine objects are written as their instance id.
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            Write(sb, obj, 0);
            return sb.ToString();
        }
        static void Write(System.Text.StringBuilder sb, object v, int depth)
        {
            if (v == null || depth > 8) { sb.Append("null"); return; }
            if (v is Object) { sb.Append("{\"instanceID\":").Append(((Object)v).GetInstanceID()).Append('}'); return; }
            if (v is string) { sb.Append(System.Text.Json.JsonSerializer.Serialize((string)v)); return; }
            if (v is bool) { sb.Append((bool)v ? "true" : "false"); return; }
            if (v.GetType().IsPrimitive || v is Enum) { sb.Append(Convert.ToString(Convert.ToDouble(v), System.Globalization.CultureInfo.InvariantCulture)); return; }
            if (v is System.Collections.IEnumerable)
            {
                sb.Append('['); bool first = true;
                foreach (object o in (System.Collections.IEnumerable)v) { if (!first) sb.Append(','); first = false; Write(sb, o, depth + 1); }
                sb.Append(']'); return;
            }
            sb.Append('{'); bool f = true;
            foreach (System.Reflection.FieldInfo fi in v.GetType().GetFields())
            {
                if (!f) sb.Append(','); f = false;
                sb.Append('"').Append(fi.Name).Append("\":");
                Write(sb, fi.GetValue(v), depth + 1);
            }
            sb.Append('}');
        }
    }
}
