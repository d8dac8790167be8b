// Part of the engine stand-in (Unity's maths type GradientAlphaKey), written for this project.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
