// Stand-in for UnityEngine's Material, Texture, Texture2D, RenderTexture and RenderSettings: plain state holders (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Replaced (never mutated) on each write, so a memberwise copy of a Material shares nothing mutable.
        Dictionary<string, Vector4> mProps = new Dictionary<string, Vector4>();

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            renderQueue = source.renderQueue;
            mProps = source.mProps;
        }

        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 2000;

        public void SetFloat(string propertyName, float value) => SetVector(propertyName, new Vector4(value, 0f, 0f, 0f));

        public void SetVector(string propertyName, Vector4 value)
        {
            var props = new Dictionary<string, Vector4>(mProps);
            props[propertyName] = value;
            mProps = props;
        }
    }

    public class Texture : Object
    {
        protected int mWidth = 64, mHeight = 64;

        public int width => mWidth;
        public int height => mHeight;
    }

    public sealed class Texture2D : Texture
    {
        Color[] mPixels;

        public Texture2D() { }

        public Texture2D(int width, int height) { mWidth = width; mHeight = height; }

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= mWidth || y >= mHeight) return;
            if (mPixels == null) mPixels = new Color[mWidth * mHeight];
            mPixels[y * mWidth + x] = color;
        }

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
