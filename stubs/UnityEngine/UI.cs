// Stand-in for Unity's UI (UnityEngine.UI): graphics with their colour, Text with the mesh it would
// draw (four vertices a character, rebuilt at the end of a frame when dirty and passed through
// every mesh effect on its object), Image's fill, InputField, ScrollRect and Button, whose
// onClick the start wires as the scene would. No picture is made.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        Color tint = Color.white;
        public Color color { get => tint; set { tint = value; SetVerticesDirty(); } }
        public void SetVerticesDirty() => Engine.dirty.Add(this);
        internal virtual void Rebuild() { }
    }

    public class Text : Graphic
    {
        string content = string.Empty;
        public string text { get => content; set { content = value ?? string.Empty; SetVerticesDirty(); } }
        public TextAnchor alignment = TextAnchor.MiddleCenter;
        /// <summary>The mesh drawn at the last rebuild: per character its top-left, top-right,
        /// bottom-right and bottom-left corners.</summary>
        [NonSerialized] public UIVertex[] vertices = new UIVertex[0];

        internal override void Rebuild()
        {
            var mesh = new List<UIVertex>();
            float x = 0;
            foreach (char c in content.Where(c => c != '\n'))
            {
                foreach (var corner in new[] { new Vector3(x, 10, 0), new Vector3(x + 10, 10, 0), new Vector3(x + 10, 0, 0), new Vector3(x, 0, 0) })
                {
                    mesh.Add(new UIVertex { position = corner, color = color });
                }
                x += 10;
            }
            var helper = new VertexHelper(mesh);
            foreach (var effect in gameObject.components.OfType<BaseMeshEffect>().Where(e => e.enabled).ToList())
            {
                effect.ModifyMesh(helper);
            }
            vertices = mesh.ToArray();
        }
    }

    public class Image : Graphic
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class InputField : Behaviour
    {
        public Text textComponent;
        public Graphic placeholder;
        string content = string.Empty;

        /// <summary>What was typed, shown in its text component.</summary>
        public string text
        {
            get => content;
            set
            {
                content = value;
                if (textComponent != null) textComponent.text = value;
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }

    public class Button : Behaviour
    {
        public Action onClick;
    }

    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public Graphic graphic => GetComponent<Graphic>();
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        readonly List<UIVertex> mesh;
        internal VertexHelper(List<UIVertex> mesh) { this.mesh = mesh; }
        public int currentVertCount => mesh.Count;
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = mesh[i];
        public void SetUIVertex(UIVertex vertex, int i) => mesh[i] = vertex;
    }
}
