// Engine stand-in (written for this project): the player loop that plays the device's frames (1/60 s of unscaled
// time each), the registries of live objects, scenes and resources, and the test reset.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static event Action onReset;
        // Every error logged and every exception a script threw, for tests to check.
        public static readonly List<string> Errors = new List<string>();

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Behaviour> s_EngineBehaviours = new List<Behaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> s_Destroy = new List<(Object, float)>();
        internal static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        internal static int s_PendingScene = -1;
        static int s_SceneBuild;
        static bool s_InFrame;
        internal static bool IsLoadingScene;
        public static bool QuitRequested { get; private set; }

        class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

        // ---- registries ----
        internal static void Register(GameObject go) { go.m_SceneBuild = s_SceneBuild; s_Objects.Add(go); }
        internal static void Unregister(GameObject go) { s_Objects.Remove(go); }
        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
            else if (c is Behaviour) s_EngineBehaviours.Add((Behaviour)c);
        }
        internal static void UnregisterComponent(Component c)
        {
            if (c is MonoBehaviour) s_Behaviours.Remove((MonoBehaviour)c);
            else if (c is Behaviour) s_EngineBehaviours.Remove((Behaviour)c);
        }
        internal static List<GameObject> AllObjects() { return new List<GameObject>(s_Objects); }
        internal static IEnumerable<T> Live<T>() where T : Behaviour
        {
            foreach (Behaviour b in s_EngineBehaviours.ToArray()) if (b is T && !b.m_Destroyed && b.m_EnableCalled) yield return (T)b;
        }
        internal static void QueueStart(MonoBehaviour mb) { s_PendingStart.Add(mb); }
        internal static void AddCoroutine(Coroutine c) { s_Coroutines.Add(c); }

        public static void RegisterScene(string name, Action build) { s_Scenes.Add((name, build)); }
        public static void RegisterResource(string path, Object asset) { s_Resources[path] = asset; }
        internal static Object LoadResource(string path) { Object o; return s_Resources.TryGetValue(path, out o) ? o : null; }

        // ---- invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_Invokes) if (e.owner == owner && (method == null || e.method == method)) return true;
            return false;
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_Destroy.Add((obj, Time.time + t));
            if (!s_InFrame && t <= 0f) FlushDestroy(true);
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            // A Transform destroys its whole GameObject here, while Unity refuses Destroy on a
            // Transform and logs an error instead.
            if (obj is GameObject) Lifecycle.DestroyGameObject((GameObject)obj, true);
            else if (obj is Transform) Lifecycle.DestroyGameObject(((Transform)obj).gameObject, true);
            else if (obj is Component) Lifecycle.DestroyComponentNow((Component)obj, true, true);
            else obj.m_Destroyed = true;
        }
        static void FlushDestroy(bool all)
        {
            for (int i = 0; i < s_Destroy.Count; i++)
            {
                if (!all && s_Destroy[i].time > Time.time + 1e-5f) continue;
                Object o = s_Destroy[i].obj;
                s_Destroy.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        // ---- scenes ----
        internal static void RequestScene(int index)
        {
            s_PendingScene = index;
            if (!s_InFrame) LoadPendingScene();
        }
        static void LoadPendingScene()
        {
            int index = s_PendingScene;
            s_PendingScene = -1;
            bool first = SceneManager.s_Active < 0;
            foreach (GameObject go in AllObjects())
                if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) Lifecycle.DestroyGameObject(go, true);
            s_Destroy.RemoveAll(d => d.obj.m_Destroyed);
            SceneManager.s_Active = index;
            s_SceneBuild++;
            IsLoadingScene = true;
            try { s_Scenes[index].build(); }
            finally { IsLoadingScene = false; }
            foreach (GameObject go in AllObjects())
                if (go.m_SceneBuild == s_SceneBuild && !go.m_Destroyed && go.transform.parent == null && go.activeInHierarchy) Lifecycle.Activate(go);
            if (!first)
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy && mb.HasMessage("OnLevelWasLoaded")) mb.CallMessage("OnLevelWasLoaded", index);
        }

        // ---- the frame ----
        public static void Frame()
        {
            s_InFrame = true;
            try
            {
                Time.BeginFrame();
                float fixedDt = Time.fixedDeltaTime;
                Time.s_FixedAccumulator += Time.deltaTime;
                while (Time.s_FixedAccumulator >= fixedDt - 1e-6f && fixedDt > 0f)
                {
                    Time.s_FixedAccumulator -= fixedDt;
                    Time.s_FixedTime += fixedDt;
                    Time.s_InFixed = true;
                    try
                    {
                        foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Runs(mb)) mb.CallMessage("FixedUpdate");
                        Physics2D.Simulate(fixedDt);
                        RunCoroutines(Coroutine.Phase.FixedUpdate);
                    }
                    finally { Time.s_InFixed = false; }
                }
                // Starts run only after the FixedUpdate steps, and Runs requires m_Started, so a
                // script that has not started yet gets no FixedUpdate this frame; Unity calls
                // Start before that script's first FixedUpdate.
                RunStarts();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Runs(mb)) mb.CallMessage("Update");
                RunInvokes();
                RunCoroutines(Coroutine.Phase.Update);
                foreach (Animator a in Live<Animator>()) a.Advance();
                foreach (MonoBehaviour mb in s_Behaviours.ToArray()) if (Runs(mb)) mb.CallMessage("LateUpdate");
                RunCoroutines(Coroutine.Phase.EndOfFrame);
                FlushDestroy(false);
                if (s_PendingScene >= 0) LoadPendingScene();
                Input.EndFrame();
            }
            finally { s_InFrame = false; }
        }

        static bool Runs(MonoBehaviour mb) { return !mb.m_Destroyed && mb.m_Started && mb.m_EnableCalled && mb.gameObject.activeInHierarchy; }

        static void RunStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_Destroyed || mb.m_Started) continue;
                    if (!mb.m_EnableCalled || !mb.gameObject.activeInHierarchy) { mb.m_StartQueued = false; continue; }
                    mb.m_Started = true;
                    mb.CallMessage("Start");
                }
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(e)) continue;
                if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (Time.time < e.time - 1e-5f) continue;
                if (e.repeat > 0f) e.time += e.repeat; else s_Invokes.Remove(e);
                if (!e.owner.isActiveAndEnabled && e.repeat > 0f) continue;
                e.owner.CallMessage(e.method);
            }
        }

        static void RunCoroutines(Coroutine.Phase phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.Ready(phase)) c.Step();
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) Frame(); }
        public static void RunFor(float seconds) { RunFrames(Mathf.Max(1, Mathf.RoundToInt(seconds * 60f))); }

        // ---- quit ----
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) mb.CallMessage("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // Ends a run that has not quit (OnApplicationQuit, as when play mode stops, so scripts drop their statics),
        // drops every object (persistent ones too) without other messages, sets time back to zero and opens a fresh
        // PlayerPrefs file: the clean state each test starts from.
        public static void Reset(string playerPrefsFile = null)
        {
            if (!QuitRequested)
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (!mb.m_Destroyed && mb.m_Awoken) mb.CallMessage("OnApplicationQuit");
            foreach (GameObject go in AllObjects()) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear(); s_Behaviours.Clear(); s_EngineBehaviours.Clear(); s_PendingStart.Clear();
            s_Coroutines.Clear(); s_Invokes.Clear(); s_Destroy.Clear(); s_Scenes.Clear(); s_Resources.Clear();
            s_PendingScene = -1; SceneManager.s_Active = -1; IsLoadingScene = false; QuitRequested = false; s_InFrame = false;
            Errors.Clear();
            Time.Reset();
            Input.Reset();
            CommandReader.ClickInterceptors.Clear();
            Physics2D.Reset();
            PlayerPrefs.Open(playerPrefsFile);
            if (onReset != null) onReset();
        }
    }
}
