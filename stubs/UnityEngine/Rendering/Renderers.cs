// Engine stand-in (written for this project): renderers, materials, sprites and textures hold the values the
// scripts set and read; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
        [NonSerialized] Material m_Material;
        public Material material { get { if (m_Material == null) m_Material = new Material(); return m_Material; } set { m_Material = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] m_Positions = new Vector3[2];
        public void SetPositions(Vector3[] positions) { m_Positions = (Vector3[])positions.Clone(); }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient = new Gradient();
        public float time = 5f;
        /// <summary>
        /// Does nothing here; Unity's Clear removes the trail's points.
        /// </summary>
        public void Clear() { }
    }

    public class SkinnedMeshRenderer : Renderer { }
    public class MeshRenderer : Renderer { }

    [Serializable]
    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { Color c; return m_Colors.TryGetValue(name, out c) ? c : Color.white; }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    // A texture holds the real bytes of its image; the size is read from a PNG header.
    public class Texture2D : Texture
    {
        [NonSerialized] byte[] m_Bytes;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>
        /// Accepts only PNG (Unity also loads JPG) and reads no pixels, just the big-endian width
        /// and height at bytes 16 to 23.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            m_Bytes = (byte[])data.Clone();
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
        /// <summary>
        /// Returns the loaded bytes, or null if none were loaded; Unity encodes the current pixels.
        /// </summary>
        public byte[] EncodeToPNG() { return m_Bytes == null ? null : (byte[])m_Bytes.Clone(); }
    }

    public static class SortingLayer
    {
        public static int NameToID(string name) { return name == null ? 0 : name.GetHashCode() & 0x7fffffff; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawIcon(Vector3 center, string name) { }
    }
}
