// Engine stand-in (written for this project): Instantiate's deep clone of a whole hierarchy. Every component is
// copied with its serialized fields (public or [SerializeField]; all fields of engine components), and references
// that point inside the original hierarchy are pointed at the clone's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>());
                // The copy keeps the original's name, while Unity's Instantiate adds "(Clone)" to
                // it.
                copy.name = original.name;
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = CloneTree(srcGo, map);
            clone.name = srcGo.name + "(Clone)";
            foreach (KeyValuePair<object, object> kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component && !(kv.Key is Transform)) CopyFields(kv.Key, kv.Value, map);
            Transform t = clone.transform;
            if (position.HasValue)
            {
                t.SetParentSilently(parent);
                t.position = position.Value; t.rotation = rotation.Value;
            }
            else if (parent != null)
            {
                Vector3 p = srcGo.transform.position; Quaternion r = srcGo.transform.rotation;
                t.SetParentSilently(parent);
                if (worldSpace) { t.position = p; t.rotation = r; }
            }
            if (clone.activeInHierarchy && !PlayerLoop.IsLoadingScene) Lifecycle.Activate(clone);
            return original is GameObject ? (Object)clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            Transform st = src.transform;
            Transform tt = (Transform)Activator.CreateInstance(st.GetType(), true);
            GameObject go = new GameObject(src.name, tt);
            tt.CopyLocal(st);
            go.tag = src.tag; go.layer = src.layer; go.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = go; map[st] = tt;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.m_GameObject = go;
                go.m_Components.Add(cc);
                PlayerLoop.RegisterComponent(cc);
                Behaviour b = c as Behaviour;
                if (b != null) ((Behaviour)cc).m_Enabled = b.m_Enabled;
                map[c] = cc;
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.m_Parent = tt;
                tt.m_Children.Add(cg.transform);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (s_Fields.TryGetValue(type, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == s_Engine || t.Assembly.GetName().Name == "Plugins";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !engine) continue;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engine && !Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            result = list.ToArray();
            s_Fields[type] = result;
            return result;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (t.IsGenericType) return false;
            return t.IsSerializable || t.IsValueType && t.Namespace == "UnityEngine";
        }

        // Unity's serializer never leaves a serialized field of a script null: arrays and lists start empty, strings
        // empty, and serializable classes as new instances.
        internal static void InitSerialized(Component c)
        {
            if (c.GetType().Assembly == s_Engine) return;
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                Type t = f.FieldType;
                if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t == typeof(string)) f.SetValue(c, "");
                else if (!t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate) return value;
            if (t.IsArray)
            {
                Array a = (Array)value;
                Array b = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Copy(a.GetValue(i), map), i);
                return b;
            }
            if (value is IList && t.IsGenericType)
            {
                IList l = (IList)Activator.CreateInstance(t);
                foreach (object o in (IList)value) l.Add(Copy(o, map));
                return l;
            }
            if (value is UnityEngine.Events.UnityEventBase) return ((UnityEngine.Events.UnityEventBase)value).CloneForInstantiate();
            if (t.IsValueType && t.Namespace == "UnityEngine") return value;
            if (!t.IsSerializable && !t.IsValueType) return value;
            object copy = t.IsValueType ? value : Activator.CreateInstance(t, true);
            object boxed = copy;
            // Every instance field of a nested serializable object is copied, private ones
            // included, while Unity copies only its public or [SerializeField] fields and leaves
            // the rest as a fresh instance has them.
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(boxed, Copy(f.GetValue(value), map));
            return boxed;
        }
    }
}
