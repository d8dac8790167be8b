// Plain stand-in for Anima2D's SpriteMeshInstance, written for this project from its callers: only the tint colour.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMeshInstance : MonoBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }
}
