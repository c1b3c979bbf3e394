/*
 * Splits a mesh along a plane given in the mesh's own space and returns one mesh for each side.
 * PreVertex sorts every vertex into side 0 or side 1 and records where it went. CalcMesh then runs
 * once per side: it keeps whole triangles, clips crossing triangles at points interpolated along
 * their edges, and closes the opening with a cap whose outline points are ordered by angle and
 * given planar UVs. All of this works through the instance fields, so CutMesh must drive the steps
 * in this order, and each call overwrites the previous call's state.
 */
using UnityEngine;
using System.Collections.Generic;

public class LBMeshCutter
{
    /// <summary>
    /// Where an original vertex went: Side is 0 or 1 from PreVertex, and Index is its position in
    /// that side's vertex list.
    /// </summary>
    protected struct VertexMapping
    {
        public int Side;
        public int Index;

        public VertexMapping(int side, int index)
        {
            this.Side = side;
            this.Index = index;
        }
    }

    /// <summary>
    /// A class rather than a struct, so CalcUvsFromSideVertex can rewrite Uv on the list entries in
    /// place.
    /// </summary>
    protected class VertexInfo
    {
        public Vector3 Pos;
        public Vector2 Uv;

        public VertexInfo(Vector3 pos, Vector2 uv)
        {
            this.Pos = pos;
            this.Uv = uv;
        }
    }

    /// <summary>
    /// Marks that the edge between two original vertices has already been cut on the side being
    /// built, and which side-list index holds its cut point.
    /// </summary>
    protected class CutEdge
    {
        public int VertexIndex1;
        public int VertexIndex2;
        public int CutPointSideIndex;

        public CutEdge(int vindex1, int vindex2, int cutpointsideindex)
        {
            this.VertexIndex1 = vindex1;
            this.VertexIndex2 = vindex2;
            this.CutPointSideIndex = cutpointsideindex;
        }

        public bool IsEqual(int index1, int index2)
        {
            return (index1 == this.VertexIndex1 && index2 == this.VertexIndex2) ||
            (index1 == this.VertexIndex2 && index2 == this.VertexIndex1);
        }
    }

    /// <summary>
    /// One point on the cap outline: SideVertexIndex points into the side list, while SortEdge
    /// fills SectionPos with its 2D position in the cut plane and Dot with its sort key.
    /// </summary>
    protected class ConvexHullPoint
    {
        public Vector2 SectionPos;
        public int SideVertexIndex;
        public float Dot;

        public ConvexHullPoint(int sideVertexIndex)
        {
            this.SideVertexIndex = sideVertexIndex;
            this.SectionPos = Vector2.zero;
        }
    }

    /// <summary>
    /// Parallel to the original vertex array: entry i tells which side original vertex i belongs to
    /// and where it sits in that side's list.
    /// </summary>
    protected List<VertexMapping> mVertiesMappings;
    /// <summary>
    /// CalcMesh appends cut points and cap vertices only to the list of the side it is building;
    /// PreVertex clears both lists at the start of every cut.
    /// </summary>
    protected List<VertexInfo>[] mSideVertexInfo =
    {
        new List<VertexInfo>(), // index 0 
        new List<VertexInfo>(), // index 1
    };

    protected Vector3[] mVerties;
    protected Vector2[] mUvs;
    protected int[] mTriangles;
    protected Plane mLocalPlane;

    /// <summary>
    /// Requires mesh.uv to have one entry per vertex. A vertex strictly on the normal's side of the
    /// plane goes to side 1, and one on the plane or behind it goes to side 0.
    /// </summary>
    protected void PreVertex(Mesh mesh)
    {
        mVerties = mesh.vertices;
        mUvs = mesh.uv;
        mTriangles = mesh.triangles;
        mVertiesMappings = new List<VertexMapping>();
        mSideVertexInfo[0].Clear();
        mSideVertexInfo[1].Clear();
        for (int i = 0; i < mVerties.Length; ++i)
        {
            int side = mLocalPlane.GetSide(mVerties[i]) ? 1 : 0;
            mSideVertexInfo[side].Add(new VertexInfo(mVerties[i], mUvs[i]));
            mVertiesMappings.Add(new VertexMapping(side, mSideVertexInfo[side].Count - 1));
        }
    }

    /// <summary>
    /// Builds one side's mesh from the shared vertex state. New cut points are deduplicated per
    /// edge through cutEdges, and each new one is also recorded in edges so it appears exactly once
    /// on the cap outline.
    /// </summary>
    protected Mesh CalcMesh(int side, Vector2 uvOffset, Vector2 uvSize, bool isQuad, bool isCenter)
    {
        List<ConvexHullPoint> edges = new List<ConvexHullPoint>();
        List<CutEdge> cutEdges = new List<CutEdge>();

        List<int> triangles = new List<int>();
        for (int i = 0; i < mTriangles.Length; i += 3)
        {
            int[] index = new int[3];
            index[0] = mTriangles[i];
            index[1] = mTriangles[i + 1];
            index[2] = mTriangles[i + 2];

            // cornersOnSide counts the corners on this side; vs collects them and ks collects the rest,
            // both in the triangle's own order.
            int cornersOnSide = 0;
            int[] vs = new int[3];
            int[] ks = new int[3];
            int vNum = 0;
            int kNum = 0;
            for (int j = 0; j < index.Length; ++j)
            {
                if (mVertiesMappings[index[j]].Side == side)
                {
                    vs[vNum++] = index[j];
                    ++cornersOnSide;
                }
                else
                {
                    ks[kNum++] = index[j];
                }
            }

            // All three corners on this side means the triangle is copied with remapped indices; a
            // triangle with no corner on this side adds nothing.
            if (3 == cornersOnSide)
            {
                triangles.Add(mVertiesMappings[index[0]].Index);
                triangles.Add(mVertiesMappings[index[1]].Index);
                triangles.Add(mVertiesMappings[index[2]].Index);
            }
            else if (2 == cornersOnSide)
            {
                // Two corners on this side: the kept part is the quad made of vs[0], vs[1] and the
                // cut points on their edges toward ks[0], stored as newPoints 0 to 3.
                int[] newPoints = new int[4];
                newPoints[0] = mVertiesMappings[vs[0]].Index;
                newPoints[1] = mVertiesMappings[vs[1]].Index;
                // A neighbouring triangle may already have cut this edge; reusing its point makes
                // both faces share one vertex and keeps the cap outline free of duplicates.
                CutEdge ce = QueryCutEdge(ref cutEdges, vs[0], ks[0]);
                if (null != ce)
                {
                    newPoints[2] = ce.CutPointSideIndex;
                }
                else
                {
                    VertexInfo newVertexInfo = CalcCutPoint(vs[0], ks[0]);
                    newPoints[2] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(newVertexInfo);
                    cutEdges.Add(new CutEdge(vs[0], ks[0], newPoints[2]));
                    edges.Add(new ConvexHullPoint(newPoints[2]));
                }
                ce = QueryCutEdge(ref cutEdges, vs[1], ks[0]);
                if (null != ce)
                {
                    newPoints[3] = ce.CutPointSideIndex;
                }
                else
                {
                    VertexInfo newVertexInfo = CalcCutPoint(vs[1], ks[0]);
                    newPoints[3] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(newVertexInfo);
                    cutEdges.Add(new CutEdge(vs[1], ks[0], newPoints[3]));
                    edges.Add(new ConvexHullPoint(newPoints[3]));
                }
                // Where the removed corner sat decides how the quad is split so both triangles
                // keep the original winding. For example, the order k, v0, v1 becomes c0, v0, v1
                // and c0, v1, c1.
                if (index[0] == ks[0])
                {
                    triangles.Add(newPoints[2]);
                    triangles.Add(newPoints[0]);
                    triangles.Add(newPoints[1]);
                    triangles.Add(newPoints[2]);
                    triangles.Add(newPoints[1]);
                    triangles.Add(newPoints[3]);
                }
                else if (index[1] == ks[0])
                {
                    triangles.Add(newPoints[0]);
                    triangles.Add(newPoints[2]);
                    triangles.Add(newPoints[1]);
                    triangles.Add(newPoints[1]);
                    triangles.Add(newPoints[2]);
                    triangles.Add(newPoints[3]);
                }
                else
                {
                    triangles.Add(newPoints[0]);
                    triangles.Add(newPoints[1]);
                    triangles.Add(newPoints[3]);
                    triangles.Add(newPoints[0]);
                    triangles.Add(newPoints[3]);
                    triangles.Add(newPoints[2]);
                }
            }
            else if (1 == cornersOnSide)
            {
                // One corner on this side: the kept part is the triangle formed by that corner and
                // the cut points toward ks[0] and ks[1].
                int[] newPoints = new int[3];
                newPoints[0] = mVertiesMappings[vs[0]].Index;
                CutEdge ce = QueryCutEdge(ref cutEdges, vs[0], ks[0]);
                if (null != ce)
                {
                    newPoints[1] = ce.CutPointSideIndex;
                }
                else
                {
                    VertexInfo newVertexInfo = CalcCutPoint(vs[0], ks[0]);
                    newPoints[1] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(newVertexInfo);
                    cutEdges.Add(new CutEdge(vs[0], ks[0], newPoints[1]));
                    edges.Add(new ConvexHullPoint(newPoints[1]));
                }
                ce = QueryCutEdge(ref cutEdges, vs[0], ks[1]);
                if (null != ce)
                {
                    newPoints[2] = ce.CutPointSideIndex;
                }
                else
                {
                    VertexInfo newVertexInfo = CalcCutPoint(vs[0], ks[1]);
                    newPoints[2] = mSideVertexInfo[side].Count;
                    mSideVertexInfo[side].Add(newVertexInfo);
                    cutEdges.Add(new CutEdge(vs[0], ks[1], newPoints[2]));
                    edges.Add(new ConvexHullPoint(newPoints[2]));
                }

                // The order is rotated to match where the kept corner sat in the original
                // triangle, which preserves its winding.
                if (index[0] == vs[0])
                {
                    triangles.Add(newPoints[0]);
                    triangles.Add(newPoints[1]);
                    triangles.Add(newPoints[2]);
                }
                else if (index[1] == vs[0])
                {
                    triangles.Add(newPoints[1]);
                    triangles.Add(newPoints[0]);
                    triangles.Add(newPoints[2]);
                }
                else
                {
                    triangles.Add(newPoints[2]);
                    triangles.Add(newPoints[0]);
                    triangles.Add(newPoints[1]);
                }
            }
        }

        // A cap needs at least three outline points; with fewer, the piece is returned without a
        // cap.
        if (edges.Count >= 3)
        {
            SortEdge(ref edges, side);
            // Cap vertices are copies of the outline points, so they can take planar UVs while the
            // side faces that share those positions keep their interpolated texture UVs.
            int newIndex = mSideVertexInfo[side].Count;
            for (int i = 0; i < edges.Count; ++i)
            {
                VertexInfo v = mSideVertexInfo[side][edges[i].SideVertexIndex];
                mSideVertexInfo[side].Add(new VertexInfo(v.Pos, v.Uv));
            }
            CalcUvsFromSideVertex(side, newIndex, uvOffset, uvSize, isQuad, isCenter);

            // Fans triangles out from the first sorted point. The sign of the cross product
            // against the plane normal shows which way the sorted order turns around the normal,
            // and the two sides take opposite windings so their caps face opposite ways.
            for (int i = 0; i < edges.Count - 1; ++i)
            {
                Vector3 dir1 = mSideVertexInfo[side][newIndex + i].Pos - mSideVertexInfo[side][newIndex].Pos;
                Vector3 dir2 = mSideVertexInfo[side][newIndex + i + 1].Pos - mSideVertexInfo[side][newIndex + i].Pos;
                float dot = Vector3.Dot(Vector3.Cross(dir1, dir2), mLocalPlane.normal);
                bool isNormal = dot > 0;

                int vIndex1 = newIndex, vIndex2 = 0, vIndex3 = 0;
                if (side == 1)
                {
                    if (isNormal)
                    {
                        vIndex2 = newIndex + i + 1;
                        vIndex3 = newIndex + i;
                    }
                    else
                    {
                        vIndex2 = newIndex + i;
                        vIndex3 = newIndex + i + 1;
                    }
                }
                else
                {
                    if (isNormal)
                    {
                        vIndex2 = newIndex + i;
                        vIndex3 = newIndex + i + 1;
                    }
                    else
                    {
                        vIndex2 = newIndex + i + 1;
                        vIndex3 = newIndex + i;
                    }
                }
                triangles.Add(vIndex1);
                triangles.Add(vIndex2);
                triangles.Add(vIndex3);
            }
        }

        int[] trianglesArray = triangles.ToArray();

        Vector3[] vertices = new Vector3[mSideVertexInfo[side].Count];
        Vector2[] uvs = new Vector2[vertices.Length];
        for (int i = 0; i < vertices.Length; ++i)
        {
            vertices[i] = mSideVertexInfo[side][i].Pos;
            uvs[i] = mSideVertexInfo[side][i].Uv;
        }

        // The new mesh carries only positions, triangles and the first UV set.
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = trianglesArray;
        mesh.uv = uvs;

        return mesh;
    }

    /// <summary>
    /// Gives the cap vertices from startIndex onward planar UVs: positions are projected onto two
    /// axes in the cut plane, boxed, normalised to 0..1, then scaled by uvSize and shifted by
    /// uvOffset.
    /// </summary>
    protected void CalcUvsFromSideVertex(int side, int startIndex, Vector2 uvOffset, Vector2 uvSize, bool isQuad, bool isCenter)
    {
        // Builds the in-plane axes from world up; when the normal is parallel to up the cross
        // product is zero, so forward is used instead.
        Vector3 tangent = Vector3.Cross(Vector3.up, mLocalPlane.normal);
        if (tangent == Vector3.zero)
        {
            tangent = Vector3.Cross(mLocalPlane.normal, Vector3.forward);
        }
        Vector3 binormal = Vector3.Cross(mLocalPlane.normal, tangent);
        tangent.Normalize();
        binormal.Normalize();

        Vector2 min = Vector2.one * float.MaxValue;
        Vector2 max = - Vector2.one * float.MaxValue;
        for (int i = startIndex; i < mSideVertexInfo[side].Count; ++i)
        {
            mSideVertexInfo[side][i].Uv.x = Vector3.Dot(mSideVertexInfo[side][i].Pos, tangent);
            mSideVertexInfo[side][i].Uv.y = Vector3.Dot(mSideVertexInfo[side][i].Pos, binormal);
            min = Vector2.Min(min, mSideVertexInfo[side][i].Uv);
            max = Vector2.Max(max, mSideVertexInfo[side][i].Uv);
        }

        Vector2 v = max - min;
        if (isQuad)
        {
            float l = Mathf.Max(v.x, v.y);
            Vector2 dif = new Vector2(l - v.x, l - v.y) / 2;
            min -= dif;
            max += dif;
        }

        // Makes the box symmetric about the projected mesh origin: min (-1, -3) and max (2, 1)
        // become (-2, -3) and (2, 3).
        if (isCenter)
        {
            Vector2 absV = new Vector2(Mathf.Max(Mathf.Abs(max.x), Mathf.Abs(min.x))
                , Mathf.Max(Mathf.Abs(max.y), Mathf.Abs(min.y)));
            min = - absV;
            max = absV;
        }

        // Example: with min.x = -2 and an x extent of 4, a point at x = 1 maps to (1 + 2) / 4 =
        // 0.75 before uvSize and uvOffset are applied.
        v = max - min;
        // Cap points on one line have no extent across it; there the UV stays 0 rather than 0 / 0.
        v = new Vector2(0 == v.x ? 1 : v.x, 0 == v.y ? 1 : v.y);
        for (int i = startIndex; i < mSideVertexInfo[side].Count; ++i)
        {
            Vector2 p = mSideVertexInfo[side][i].Uv;
            p -= min;
            p = new Vector2(p.x / v.x, p.y / v.y);
            p = new Vector2(p.x * uvSize.x, p.y * uvSize.y);
            p += uvOffset;
            mSideVertexInfo[side][i].Uv = p;
        }
    }

    /// <summary>
    /// Linear search over the cuts made so far on this side; returns null when the edge has not
    /// been cut yet.
    /// </summary>
    protected CutEdge QueryCutEdge(ref List<CutEdge> edges, int index1, int index2)
    {
        CutEdge result = null;
        for (int i = 0; i < edges.Count; ++i)
        {
            if (edges[i].IsEqual(index1, index2))
            {
                result = edges[i];
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// vIndex1 is always the corner on the side being built. The ray distance to the plane divided
    /// by the edge length gives the blend for both position and UV; for example, a plane 1 unit
    /// along an edge 4 units long gives a ratio of 0.25, and a corner on the plane gives 0.
    /// </summary>
    protected VertexInfo CalcCutPoint(int vIndex1, int vIndex2)
    {
        VertexInfo vi = new VertexInfo(Vector3.zero, Vector2.zero);
        Vector3 dir = mVerties[vIndex2] - mVerties[vIndex1];
        float length = dir.magnitude;
        float dis = 0;
        if (mLocalPlane.Raycast(new Ray(mVerties[vIndex1], dir.normalized), out dis) || 0 == dis)
        {
            float ratio = dis / length;
            vi.Pos = Vector3.Lerp(mVerties[vIndex1], mVerties[vIndex2], ratio);
            vi.Uv = Vector2.Lerp(mUvs[vIndex1], mUvs[vIndex2], ratio);
        }
        else
        {
            // When the ray misses the plane, the returned vertex keeps a zero position and a zero
            // UV.
            Debug.LogError("Must hit!");
        }
        return vi;
    }

    // try to calc convex-hull
    protected void SortEdge(ref List<ConvexHullPoint> edges, int side)
    {
        // Uses the same in-plane axes as CalcUvsFromSideVertex, so SectionPos is each outline
        // point projected into the cut plane.
        Vector3 tangent = Vector3.Cross(Vector3.up, mLocalPlane.normal);
        if (tangent == Vector3.zero)
        {
            tangent = Vector3.Cross(mLocalPlane.normal, Vector3.forward);
        }
        Vector3 binormal = Vector3.Cross(mLocalPlane.normal, tangent);
        tangent.Normalize();
        binormal.Normalize();

        Vector2 o = Vector2.zero;
        for (int i = 0; i < edges.Count; ++i)
        {
            edges[i].SectionPos.x = Vector3.Dot(tangent, mSideVertexInfo[side][edges[i].SideVertexIndex].Pos);
            edges[i].SectionPos.y = Vector3.Dot(binormal, mSideVertexInfo[side][edges[i].SideVertexIndex].Pos);
            o += edges[i].SectionPos;
        }
        // o is the mean of the outline points and serves as the centre for the angular order.
        o /= edges.Count;

        // A pseudo-angle: points above the centre get cos in (-1, 1] and the rest get -2 - cos in
        // [-3, -1], so ascending keys follow a falling angle. For example, offsets (1, -1), (-1,
        // 0) and (0, 1) get -2.71, -1 and 0.
        for (int i = 0; i < edges.Count; ++i)
        {
            Vector2 dir = (edges[i].SectionPos - o).normalized;
            if (dir.y > 0)
            {
                edges[i].Dot = Vector2.Dot(Vector2.right, dir);
            }
            else
            {
                edges[i].Dot = -2 - Vector2.Dot(Vector2.right, dir);
            }
        }

        edges.Sort(delegate(ConvexHullPoint x, ConvexHullPoint y)
        {
            return x.Dot.CompareTo(y.Dot);
        });
    }

    /// <summary>
    /// Side 0 must be built first, because both calls read the mapping and vertex lists that
    /// PreVertex fills.
    /// </summary>
    public void CutMesh(Mesh mesh, Plane localPlane, out Mesh mesh1, out Mesh mesh2, Vector2 uvOffset, Vector2 uvSize, bool isQuad, bool isCenter)
    {
        mLocalPlane = localPlane;
        PreVertex(mesh);
        mesh1 = CalcMesh(0, uvOffset, uvSize, isQuad, isCenter);
        mesh2 = CalcMesh(1, uvOffset, uvSize, isQuad, isCenter);
    }
}
