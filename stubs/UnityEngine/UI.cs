// A stand-in for the Unity engine's UI: graphics that build their mesh through the subclass, and images.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        [System.NonSerialized] List<UIVertex> vertices = new List<UIVertex>();

        /// <summary>The corners of the mesh built at the last SetVerticesDirty, four to a quad.</summary>
        public IReadOnlyList<UIVertex> meshVertices => vertices;

        public void SetVerticesDirty()
        {
            var helper = new VertexHelper();
            OnPopulateMesh(helper);
            vertices = helper.vertices;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh) => vh.Clear();
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class VertexHelper
    {
        internal List<UIVertex> vertices = new List<UIVertex>();

        public void Clear() => vertices.Clear();

        /// <summary>Adds a quad of four corners in order.</summary>
        public void AddUIVertexQuad(UIVertex[] verts) => vertices.AddRange(verts);
    }
}
