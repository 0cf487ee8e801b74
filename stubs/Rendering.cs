// Stand-in for Unity (not the engine): renderers, materials and cameras hold their values; nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] Material ownMaterial;

        /// <summary>This renderer's own material instance.</summary>
        public Material material => ownMaterial ??= new Material();
    }

    public class MeshRenderer : Renderer { }

    public class Material
    {
        public Color color = Color.white;
        /// <summary>
        /// Only _Color exists in this stub, whatever the material, unlike Unity, where HasProperty
        /// depends on the material's shader.
        /// </summary>
        public bool HasProperty(int id) => id == Shader.PropertyToID("_Color");
        public Color GetColor(int id) => color;
        public void SetColor(int id, Color value) => color = value;
    }

    public static class Shader
    {
        public static int PropertyToID(string name) => name.GetHashCode();
    }

    public class Sprite : Object { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float aspect = 16f / 9f;

        public Ray ViewportPointToRay(Vector3 viewport)
        {
            float tan = MathF.Tan(fieldOfView * MathF.PI / 360f);
            Vector3 local = new Vector3((viewport.x * 2f - 1f) * tan * aspect, (viewport.y * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    /// <summary>Editor-only drawing: does nothing.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public class Canvas : Behaviour
    {
        public float scaleFactor = 1f;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }
}
