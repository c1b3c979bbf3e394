// Stand-in for the Unity engine (UnityEngine): rendering as plain data. Renderers, materials, shaders, lights and
// meshes keep what is set on them; nothing is drawn (GL, Graphics and Gizmos calls do nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] mMaterials = new Material[0];
        bool[] mOwn = new bool[0];   // which slots hold this renderer's own copy

        public Material sharedMaterial
        {
            get { return mMaterials.Length > 0 ? mMaterials[0] : null; }
            set { SetFirst(value, false); }
        }

        public Material[] sharedMaterials { get { return (Material[])mMaterials.Clone(); } }

        // The renderer's own copy of its first material, made on first use, so a change does not reach the
        // other renderers that share the material.
        public Material material
        {
            get { return Own(0); }
            set { SetFirst(value, true); }
        }

        // Its own copies of all its materials.
        public Material[] materials
        {
            get
            {
                Material[] all = new Material[mMaterials.Length];
                for (int i = 0; i < all.Length; i++) all[i] = Own(i);
                return all;
            }
        }

        Material Own(int slot)
        {
            if (slot >= mMaterials.Length) return null;
            if (!mOwn[slot] && mMaterials[slot] != null)
            {
                mMaterials[slot] = mMaterials[slot].Copy();
                mOwn[slot] = true;
            }
            return mMaterials[slot];
        }

        void SetFirst(Material m, bool own)
        {
            if (mMaterials.Length == 0)
            {
                mMaterials = new Material[1];
                mOwn = new bool[1];
            }
            mMaterials[0] = m;
            mOwn[0] = own;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] mPositions = new Vector3[0];
        internal Color mStartColor = Color.white, mEndColor = Color.white;
        internal float mStartWidth = 1f, mEndWidth = 1f;

        public void SetVertexCount(int count) { System.Array.Resize(ref mPositions, count); }
        public void SetPosition(int index, Vector3 position) { mPositions[index] = position; }
        public void SetColors(Color start, Color end) { mStartColor = start; mEndColor = end; }
        public void SetWidth(float start, float end) { mStartWidth = start; mEndWidth = end; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> sShaders = new Dictionary<string, Shader>();

        // Every shader name is known here: the same Shader comes back for the same name.
        public static Shader Find(string name)
        {
            Shader shader;
            if (!sShaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                sShaders[name] = shader;
            }
            return shader;
        }
    }

    // Keeps its properties by name: color is "_Color", mainTexture and its offset are "_MainTex".
    public class Material : Object
    {
        Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        Dictionary<string, float> mFloats = new Dictionary<string, float>();
        Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> mOffsets = new Dictionary<string, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
            renderQueue = 2000;
        }

        // A copy with its own property tables, as Renderer.material makes.
        internal Material Copy()
        {
            Material copy = (Material)MemberwiseClone();
            copy.mColors = new Dictionary<string, Color>(mColors);
            copy.mFloats = new Dictionary<string, float>(mFloats);
            copy.mTextures = new Dictionary<string, Texture>(mTextures);
            copy.mOffsets = new Dictionary<string, Vector2>(mOffsets);
            copy.name = name + " (Instance)";
            return copy;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; }

        // A color never set reads as white.
        public Color color
        {
            get { Color c; return mColors.TryGetValue("_Color", out c) ? c : Color.white; }
            set { mColors["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { Texture t; return mTextures.TryGetValue("_MainTex", out t) ? t : null; }
            set { mTextures["_MainTex"] = value; }
        }

        public Vector2 mainTextureOffset
        {
            get { Vector2 o; return mOffsets.TryGetValue("_MainTex", out o) ? o : Vector2.zero; }
            set { mOffsets["_MainTex"] = value; }
        }

        public void SetFloat(string propertyName, float value) { mFloats[propertyName] = value; }
    }

    public sealed class Light : Behaviour
    {
    }

    public sealed class GUILayer : Behaviour
    {
    }

    // Nothing is drawn.
    public sealed class GL
    {
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
    }

    // Nothing is drawn.
    public class Graphics
    {
        public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
    }

    // Nothing is drawn.
    public sealed class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
