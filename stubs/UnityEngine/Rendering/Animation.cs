// Engine stand-in (written for this project): an Animator plays named states whose normalised time advances with
// time (every state lasts one second); particle systems hold their play state; nothing is drawn.
using System;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Time;
        public float normalizedTime { get { return m_Time; } }
        public float length { get { return 1f; } }
        public bool IsName(string name) { return m_Name == name; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode = AnimatorUpdateMode.Normal;
        public string defaultState = "idle";
        [NonSerialized] string m_State;
        [NonSerialized] float m_Time;

        internal override void EngineEnable() { if (m_State == null) { m_State = defaultState; m_Time = 0f; } }
        internal void Advance()
        {
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            m_Time += dt * speed;
        }

        /// <summary>
        /// Play without a time restarts the state from 0 even when it is already playing. Unity's
        /// default time keeps a playing state at its current time.
        /// </summary>
        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_Time = float.IsInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        /// <summary>
        /// transitionDuration is ignored, so the state switches at once with no blend.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName, -1, 0f); }
        public void CrossFade(string stateName, float transitionDuration, int layer) { Play(stateName, layer, 0f); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { m_Name = m_State ?? defaultState, m_Time = m_Time };
        }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        [NonSerialized] bool m_Playing;
        [NonSerialized] public int emitted;
        public bool isPlaying { get { return m_Playing && gameObject.activeInHierarchy; } }
        public void Play() { m_Playing = true; }
        public void Play(bool withChildren) { m_Playing = true; }
        public void Stop() { m_Playing = false; }
        public void Stop(bool withChildren) { m_Playing = false; }
        public void Clear() { }
        /// <summary>
        /// Emit only adds to a counter and Clear does nothing, since there are no particles.
        /// </summary>
        public void Emit(int count) { emitted += count; }
    }
}
