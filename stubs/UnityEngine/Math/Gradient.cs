// Part of the engine stand-in (Unity's maths type Gradient), written for this project.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys;
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys;

        public Gradient()
        {
            m_ColorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { SetKeys(value, m_AlphaKeys); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { SetKeys(m_ColorKeys, value); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = colorKeys == null ? new GradientColorKey[0] : (GradientColorKey[])colorKeys.Clone();
            m_AlphaKeys = alphaKeys == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])alphaKeys.Clone();
            Array.Sort(m_ColorKeys, (p, q) => p.time.CompareTo(q.time));
            Array.Sort(m_AlphaKeys, (p, q) => p.time.CompareTo(q.time));
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            GradientColorKey[] ck = m_ColorKeys;
            if (ck.Length > 0)
            {
                if (time <= ck[0].time) c = ck[0].color;
                else if (time >= ck[ck.Length - 1].time) c = ck[ck.Length - 1].color;
                else
                {
                    int i = 0;
                    while (time >= ck[i + 1].time) i++;
                    float span = ck[i + 1].time - ck[i].time;
                    c = Color.LerpUnclamped(ck[i].color, ck[i + 1].color, span > 0f ? (time - ck[i].time) / span : 0f);
                }
            }
            float alpha = 1f;
            GradientAlphaKey[] ak = m_AlphaKeys;
            if (ak.Length > 0)
            {
                if (time <= ak[0].time) alpha = ak[0].alpha;
                else if (time >= ak[ak.Length - 1].time) alpha = ak[ak.Length - 1].alpha;
                else
                {
                    int i = 0;
                    while (time >= ak[i + 1].time) i++;
                    float span = ak[i + 1].time - ak[i].time;
                    alpha = Mathf.LerpUnclamped(ak[i].alpha, ak[i + 1].alpha, span > 0f ? (time - ak[i].time) / span : 0f);
                }
            }
            c.a = alpha;
            return c;
        }
    }
}
