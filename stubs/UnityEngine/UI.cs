// Stand-in for Unity's UI module (UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems):
// graphics, buttons, toggles, sliders, mesh effects and pointer clicks.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction m_Calls;

        public void AddListener(UnityAction call)
        {
            m_Calls += call;
        }

        public void RemoveListener(UnityAction call)
        {
            m_Calls -= call;
        }

        public void Invoke()
        {
            m_Calls?.Invoke();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            // This stand-in keeps no sizes for UI rectangles.
        }
    }

    /// <summary>
    /// A click invokes onClick.
    /// </summary>
    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // Clicks are not gated here, whereas Unity's Button invokes onClick only while it is
            // active and interactable.
            onClick.Invoke();
        }
    }

    /// <summary>
    /// A click flips isOn.
    /// </summary>
    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public bool isOn;

        public void OnPointerClick(PointerEventData eventData)
        {
            // The flip raises no event and ignores toggle groups; Unity's Toggle also fires
            // onValueChanged.
            isOn = !isOn;
        }
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Any value is kept as set, whereas Unity's Slider clamps value to its minimum and
        /// maximum.
        /// </summary>
        public float value;
    }

    /// <summary>
    /// Holds a mesh as a flat list of triangle vertices.
    /// </summary>
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }

        public void Clear()
        {
            m_Vertices.Clear();
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts)
        {
            m_Vertices.AddRange(verts);
        }
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public bool IsActive()
        {
            return gameObject.activeInHierarchy;
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }
}
