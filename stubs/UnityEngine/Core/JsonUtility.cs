// Engine stand-in (written for this project): JsonUtility.ToJson, the public fields of an object as JSON.
using System;

namespace UnityEngine
{
    public static class JsonUtility
    {
        // Public fields only; references to engine objects are written as their instance id.
        public static string ToJson(object obj)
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
            // GetFields writes every public field, including [NonSerialized] ones that Unity
            // skips, and leaves out private [SerializeField] fields, which Unity writes.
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
