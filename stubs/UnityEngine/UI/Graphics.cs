// Engine stand-in (written for this project): the UI graphics. They hold colour, sprite, texture, fill and text as
// the scripts set them; nothing is drawn. The scroll view moves its content as the engine's does.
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

    /// <summary>
    /// Image keeps the base SetNativeSize, which does nothing here; Unity's Image sizes itself to
    /// its sprite.
    /// </summary>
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
        /// <summary>
        /// Any pointer button triggers the click here; Unity's Button answers only the left button.
        /// </summary>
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

        /// <summary>
        /// Padding and spacing.y are ignored and there is only one row, where Unity's grid wraps
        /// from a start corner; three children with a step of 100 land at x = -100, 0 and 100.
        /// </summary>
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

    // A horizontal or vertical scroll view with the engine's default settings; its own rect is the viewport. A drag moves
    // the content, which past its ends follows the finger less and less; after release the content glides on, slowing
    // down (inertia, deceleration rate 0.135 a second), and springs back within its ends (elastic movement, elasticity
    // 0.1 s), every frame in unscaled time.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Both values are fixed here, as are inertia and elastic movement, and mouse-wheel
        /// scrolling (Unity's IScrollHandler) is not handled.
        /// </summary>
        const float Elasticity = 0.1f, DecelerationRate = 0.135f;
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        Vector2 m_Velocity, m_PointerStart, m_ContentStart, m_PrevPosition;
        bool m_Dragging;

        RectTransform viewRect { get { return (RectTransform)transform; } }

        // The engine stops a glide when the finger touches; here that is when the drag begins, a frame later.
        public void OnBeginDrag(PointerEventData eventData)
        {
            m_Velocity = Vector2.zero;
            m_PointerStart = viewRect.InverseTransformPoint(eventData.position);
            m_ContentStart = content.anchoredPosition;
            m_Dragging = true;
        }

        public void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }

        void OnDisable() { m_Dragging = false; m_Velocity = Vector2.zero; }

        public void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging) return;
            Vector2 position = m_ContentStart + (Vector2)viewRect.InverseTransformPoint(eventData.position) - m_PointerStart;
            Vector2 offset = Offset(position - content.anchoredPosition);
            for (int axis = 0; axis < 2; axis++)
            {
                float o = offset[axis], size = viewRect.rect.size[axis];
                if (o != 0f) position[axis] += o - (1f - 1f / (Mathf.Abs(o) * 0.55f / size + 1f)) * size * Math.Sign(o);
            }
            SetPosition(position);
        }

        void LateUpdate()
        {
            float dt = Time.unscaledDeltaTime;
            Vector2 offset = Offset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    float v = m_Velocity[axis];
                    if (offset[axis] != 0f)
                    {
                        // A critically damped spring towards the end (the engine's SmoothDamp over the elasticity).
                        float omega = 2f / Elasticity, x = omega * dt, exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
                        float temp = (v - omega * offset[axis]) * dt;
                        v = (v - omega * temp) * exp;
                        position[axis] += offset[axis] + (temp - offset[axis]) * exp;
                        if (offset[axis] > 0f == temp > offset[axis]) { position[axis] = content.anchoredPosition[axis] + offset[axis]; v = 0f; }
                    }
                    else
                    {
                        v *= (float)Math.Pow(DecelerationRate, dt);
                        position[axis] += Mathf.Abs(v) < 1f ? 0f : v * dt;
                    }
                    m_Velocity[axis] = Mathf.Abs(v) < 1f ? 0f : v;
                }
                SetPosition(position);
            }
            if (m_Dragging) m_Velocity = Vector2.Lerp(m_Velocity, (content.anchoredPosition - m_PrevPosition) / dt, dt * 10f);
            m_PrevPosition = content.anchoredPosition;
        }

        // How far the content, moved by delta, must go to cover the view (or, when smaller, to lie within it).
        Vector2 Offset(Vector2 delta)
        {
            Rect view = viewRect.rect;
            Vector2 min = (Vector2)viewRect.InverseTransformPoint(content.TransformPoint(content.rect.min)) + delta;
            Vector2 max = (Vector2)viewRect.InverseTransformPoint(content.TransformPoint(content.rect.max)) + delta;
            Vector2 offset = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                if (!(axis == 0 ? horizontal : vertical)) continue;
                float excess = view.size[axis] - (max[axis] - min[axis]);
                if (excess > 0f) { min[axis] -= excess * content.pivot[axis]; max[axis] = min[axis] + view.size[axis]; }
                if (view.min[axis] - min[axis] < -0.001f) offset[axis] = view.min[axis] - min[axis];
                else if (view.max[axis] - max[axis] > 0.001f) offset[axis] = view.max[axis] - max[axis];
            }
            return offset;
        }

        void SetPosition(Vector2 position)
        {
            if (!horizontal) position.x = content.anchoredPosition.x;
            if (!vertical) position.y = content.anchoredPosition.y;
            content.anchoredPosition = position;
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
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
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
        public Vector2 effectDistance { get { return m_EffectDistance; } set { m_EffectDistance = value; } }

        /// <summary>
        /// Unity's Shadow returns at once when the effect is not active; this one adds the copy
        /// without that check.
        /// </summary>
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
                // The copy takes effectColor's alpha as it is; Unity by default (useGraphicAlpha)
                // multiplies it by the vertex's own alpha.
                v.color = color;
                verts[i] = v;
            }
        }
    }

    /// <summary>
    /// Adds nothing to Shadow, so it draws one offset copy where Unity's Outline draws four, one
    /// towards each diagonal of effectDistance.
    /// </summary>
    public class Outline : Shadow { }
}
