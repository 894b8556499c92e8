// Stand-in for UnityEngine's Material, Texture, Texture2D, RenderTexture and RenderSettings: plain state holders (nothing is drawn).
namespace UnityEngine
{
    public class Material : Object
    {
        public Material() { }

        /// <summary>
        /// Copies only name, color, mainTexture and renderQueue, while Unity's copy also takes the
        /// shader and every other property.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 2000;

        // shader properties: nothing is drawn and nothing reads them back
        public void SetFloat(string propertyName, float value) { }

        public void SetVector(string propertyName, Vector4 value) { }
    }

    public class Texture : Object
    {
        protected int mWidth = 64, mHeight = 64;

        public int width => mWidth;
        public int height => mHeight;
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D() { }

        public Texture2D(int width, int height) { mWidth = width; mHeight = height; }

        public void SetPixel(int x, int y, Color color) { }

        public void Apply() { }
    }

    public sealed class RenderTexture : Texture
    {
        public RenderTexture() { }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            mWidth = width;
            mHeight = height;
        }
    }

    public sealed class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
