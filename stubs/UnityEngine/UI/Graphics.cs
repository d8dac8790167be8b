// Engine stand-in (written for this project): the UI graphics. They hold colour, sprite, texture, fill and text as
// the scripts set them; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public bool raycastTarget = true;
        public Material material;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public virtual void SetNativeSize() { }
    }



    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
        public Sprite sprite;
        public Type type;
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
        public override void SetNativeSize() { if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height); }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        public int fontSize = 14;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEngine.Events.UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
        public void OnPointerClick(PointerEventData eventData) { if (IsActive() && interactable) m_OnClick.Invoke(); }
    }


    public abstract class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); }

    [Serializable]
    public class RectOffset { public int left, right, top, bottom; }

    // Lays its active children out in one row, centred on its own position, after every frame's updates.
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
        public Vector2 spacing = Vector2.zero;

        void LateUpdate()
        {
            List<RectTransform> items = new List<RectTransform>();
            foreach (Transform c in transform) if (c.gameObject.activeSelf && c is RectTransform) items.Add((RectTransform)c);
            float step = cellSize.x + spacing.x;
            for (int i = 0; i < items.Count; i++)
            {
                items[i].anchoredPosition = new Vector2((i - (items.Count - 1) * 0.5f) * step, 0f);
                items[i].sizeDelta = cellSize;
            }
        }
    }

    // A horizontal or vertical scroll view: a drag moves its content by the pointer's movement.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnEndDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData)
        {
            if (content == null) return;
            Vector2 d = eventData.delta;
            content.anchoredPosition += new Vector2(horizontal ? d.x : 0f, vertical ? d.y : 0f);
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        public int currentVertCount { get { return m_Verts.Count; } }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); stream.AddRange(m_Verts); }
        public void Clear() { m_Verts.Clear(); }
        public void AddUIVertexTriangleStream(List<UIVertex> verts) { m_Verts.AddRange(verts); }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] Vector2 m_EffectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
        public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }

        public override void ModifyMesh(VertexHelper vh)
        {
            List<UIVertex> verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);
            ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

        // Adds a copy of verts[start..end) moved by (x, y) and tinted with color, in front of the originals.
        protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
        {
            for (int i = start; i < end; i++)
            {
                UIVertex v = verts[i];
                verts.Add(v);
                v.position += new Vector3(x, y, 0f);
                v.color = color;
                verts[i] = v;
            }
        }
    }

    public class Outline : Shadow { }
}
