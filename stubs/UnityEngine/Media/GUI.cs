// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIUtility, GUISkin, GUIStyle) and GUIElement/GUITexture: state holders; nothing is drawn, GUI.Button answers a finger lifted inside its rect
// when the press began on that button (its control, the n-th Button call of the frame, was hot), as Unity's IMGUI does.
namespace UnityEngine
{
    public class GUI
    {
        static GUISkin sSkin;

        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

        public static GUISkin skin
        {
            get => sSkin != null ? sSkin : (sSkin = new GUISkin { name = "GameSkin" });
            set => sSkin = value;
        }

        /// <summary>
        /// Draws nothing in this stub; Unity renders the text.
        /// </summary>
        public static void Label(Rect position, string text) { }

        /// <summary>
        /// Draws nothing in this stub; Unity draws the texture in the rect.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }

        static int sFrame = -1, sCall, sHot = -1;

        /// <summary>
        /// Draws nothing and ignores text and style, which Unity uses to render the button.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            if (Time.frameCount != sFrame) { sFrame = Time.frameCount; sCall = 0; }
            int id = sCall++;
            if (!enabled) return false;
            Vector3 m = Input.mousePosition;
            Vector3 p = matrix.inverse.MultiplyPoint(new Vector3(m.x, Screen.height - m.y, 0f));
            bool inside = position.Contains(p);
            if (Input.GetMouseButtonDown(0) && inside) sHot = id;
            if (!Input.GetMouseButtonUp(0) || sHot != id) return false;
            sHot = -1;
            return inside;
        }

        internal static void HostReset()
        {
            sSkin = null;
            sFrame = sHot = -1;
            color = Color.white;
            enabled = true;
            matrix = Matrix4x4.identity;
        }
    }

    public sealed class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
        {
            Vector3 pivot = new Vector3(pivotPoint.x, pivotPoint.y, 0f);
            GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1f))
                * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }

    public sealed class GUISkin : ScriptableObject { }

    public sealed class GUIStyle { }

    public class GUIElement : Behaviour { }

    public sealed class GUITexture : GUIElement
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset { get; set; }
    }
}
