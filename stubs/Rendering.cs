// Stand-in for Unity's rendering components, which draw nothing here: Renderer, Material, Texture,
// Texture2D, GUITexture, CanvasGroup, TextMesh, UnityEngine.UI.Text and ParticleSystem.
namespace UnityEngine
{
    public class Renderer : Behaviour
    {
        Material instance;
        public Material sharedMaterial { get; set; }

        /// <summary>The first read copies the shared material, as Unity does.</summary>
        public Material material
        {
            get
            {
                if ((object)instance == null || !ReferenceEquals(instance, sharedMaterial))
                {
                    instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    sharedMaterial = instance;
                }
                return instance;
            }
            set { instance = value; sharedMaterial = value; }
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public int renderQueue = 2000;

        /// <summary>Stand-in: a plain material (Unity makes one from a shader).</summary>
        public Material() { }

        /// <summary>
        /// Copies only these four fields, whereas Unity's copy constructor also takes the shader
        /// and all its properties.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>
        /// Only records the size and holds no pixel data, unlike Unity's Texture2D, which allocates
        /// it.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
        public Rect pixelInset;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class ParticleSystem : Component { }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
