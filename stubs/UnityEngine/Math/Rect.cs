// Part of the engine stand-in (Unity's maths type Rect), written for this project: the members the scroll view reads.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        [SerializeField] private float m_XMin;
        [SerializeField] private float m_YMin;
        [SerializeField] private float m_Width;
        [SerializeField] private float m_Height;

        public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

        public Vector2 size { get { return new Vector2(m_Width, m_Height); } }
        public Vector2 min { get { return new Vector2(m_XMin, m_YMin); } }
        public Vector2 max { get { return new Vector2(m_XMin + m_Width, m_YMin + m_Height); } }
    }
}
