// Stand-in for the Unity engine (UnityEngine): Mesh (keeps its arrays; its bounds are the real box around its
// vertices) and MeshFilter.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        Vector3[] mVertices = new Vector3[0];
        int[] mTriangles = new int[0];
        Vector2[] mUv = new Vector2[0];

        // The getters hand out copies, as Unity's do: a change counts only once it is set back.
        public Vector3[] vertices { get { return (Vector3[])mVertices.Clone(); } set { mVertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
        public int[] triangles { get { return (int[])mTriangles.Clone(); } set { mTriangles = value != null ? (int[])value.Clone() : new int[0]; } }
        public Vector2[] uv { get { return (Vector2[])mUv.Clone(); } set { mUv = value != null ? (Vector2[])value.Clone() : new Vector2[0]; } }

        // The local box around the vertices.
        public Bounds bounds
        {
            get
            {
                Bounds b = new Bounds();
                if (mVertices.Length == 0) return b;
                Vector3 lo = mVertices[0], hi = mVertices[0];
                foreach (Vector3 v in mVertices)
                {
                    lo = new Vector3(Mathf.Min(lo.x, v.x), Mathf.Min(lo.y, v.y), Mathf.Min(lo.z, v.z));
                    hi = new Vector3(Mathf.Max(hi.x, v.x), Mathf.Max(hi.y, v.y), Mathf.Max(hi.z, v.z));
                }
                b.SetMinMax(lo, hi);
                return b;
            }
        }

        // Unity reorders the data for the graphics card; there is none here.
        public void Optimize() { }
    }

    public class MeshFilter : Component
    {
        Mesh mMesh;

        // A filter without a mesh gets a new empty one, as in Unity.
        public Mesh mesh
        {
            get
            {
                if (mMesh == null) mMesh = new Mesh();
                return mMesh;
            }
            set { mMesh = value; }
        }
    }
}
