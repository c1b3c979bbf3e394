/*
 * Makes a mesh object cuttable: Cut moves a world plane into the object's local space, has
 * LBMeshCutter split the mesh, clones this object once per half with the new mesh, and destroys
 * the original. Each clone carries this component, so its Start reruns InitForce with the cut
 * direction that CreateNewObject set, pushing the piece away from the cut. A piece whose rigidbody
 * mass is at or below DiscardMinMass stays locked against further cuts, loses its constraints and
 * is destroyed after DiscardDelay seconds.
 */
using UnityEngine;

public class LBCuttingTool : MonoBehaviour
{
    public bool IsCollision = false;
    public bool IsDebug = false;

    protected MeshFilter mMeshFilter = null;
    protected LBMeshCutter mMeshCutter = null;

    public float CutForce = 100;
    public bool IsAutoDiscard = true;
    public float DiscardMinMass = 0.1f;
    public Vector3 DiscardForceDir = Vector3.one;
    public float DiscardForceScale = 1f;
    public float DiscardDelay = 2;
    public Vector2 SectionUvOffset = Vector2.zero;
    public Vector2 SectionUvSize = Vector2.one;
    public bool IsQuad = true;
    public bool IsCenter = true;

    protected Vector3 mCutForceDir = Vector3.zero;
    /// <summary>
    /// Cut does nothing until InitForce clears this, so an object cannot be cut before its Start,
    /// and a piece chosen for discard can never be cut.
    /// </summary>
    protected bool mIsLocked = true;
    /// <summary>
    /// Bounding-box volume of the mesh taken at Start; pieces get mass in proportion to their own
    /// box volume against it. It stays 1 when MeshFilter or MeshCollider is missing.
    /// </summary>
    protected float mVolume = 1.0f;

    void Start()
    {
        mMeshCutter = new LBMeshCutter();
        mMeshFilter = gameObject.GetComponent<MeshFilter>();
        if (null == mMeshFilter || null == gameObject.GetComponent<MeshCollider>())
        {
            Debug.LogError("Need MeshFilter and MeshCollider!");
        }
        else
        {
            Vector3 size = mMeshFilter.mesh.bounds.size;
            mVolume = size.x * size.y * size.z;
        }

        InitForce();
    }

    void OnDrawGizmos()
    {
        if (IsDebug)
        {
            Gizmos.color = Color.black;
            Gizmos.DrawSphere(rigidbody.worldCenterOfMass, 0.3f);
        }
    }

    protected void DoDestroy()
    {
        GameObject.Destroy(gameObject);
    }

    protected void InitForce()
    {
        if (rigidbody)
        {
            float weight = rigidbody.mass / 1;

            if (IsAutoDiscard && rigidbody.mass <= DiscardMinMass)
            {
                // Turns the local mCutForceDir into a world direction before adding the fixed
                // discard direction.
                Vector3 dir = transform.localToWorldMatrix.MultiplyVector(mCutForceDir);
                rigidbody.AddForce((dir + DiscardForceDir) * DiscardForceScale * weight);
                rigidbody.constraints = RigidbodyConstraints.None;
                // Unless IsCollision is set, the discarded piece becomes a trigger and no longer
                // collides as it is pushed away.
                gameObject.GetComponent<Collider>().isTrigger = !IsCollision;
                Invoke("DoDestroy", DiscardDelay);
            }
            else
            {
                mIsLocked = false;
                rigidbody.AddRelativeForce(mCutForceDir * weight * CutForce);
            }
        }
        else
        {
            mIsLocked = false;
        }
    }

    protected GameObject CreateNewObject(Mesh mesh, Vector3 force)
    {
        GameObject go = GameObject.Instantiate(gameObject) as GameObject;
        go.layer = gameObject.layer;
        go.transform.parent = gameObject.transform.parent;
        go.transform.localPosition = gameObject.transform.localPosition;
        go.transform.localRotation = gameObject.transform.localRotation;
        go.GetComponent<MeshFilter>().mesh = mesh;
        go.GetComponent<MeshCollider>().sharedMesh = mesh;

        if (null != rigidbody)
        {
            Vector3 size = mesh.bounds.size;
            float v = size.x * size.y * size.z;
            // Example: mass 2 and mVolume 8, with piece bounds of 2 by 2 by 1, gives a piece mass
            // of 2 * 4 / 8 = 1.
            float mass = rigidbody.mass * v / mVolume;
            go.rigidbody.mass = mass;
            // Set before the clone's Start runs, so the clone's InitForce pushes along it: -normal
            // for the side-0 piece and normal for the side-1 piece.
            go.GetComponent<LBCuttingTool>().mCutForceDir = force;
        }

        return go;
    }

    public float QueryVolume()
    {
        return mVolume;
    }

    public void Cut(Plane p, out GameObject retGo1, out GameObject retGo2)
    {
        retGo1 = null;
        retGo2 = null;

        if (!mIsLocked)
        {
            // A Plane keeps dot(n, p) + d = 0, so the point -d along the normal lies on it; that
            // point and the normal are then taken into local space.
            Vector3 point0 = transform.InverseTransformPoint(p.normal * -p.distance);
            Vector3 normal = transform.InverseTransformDirection(p.normal);
            normal.Scale(transform.localScale);
            normal.Normalize();

            Plane localPlane = new Plane(normal, point0);

            Mesh mesh1 = null;
            Mesh mesh2 = null;
            mMeshCutter.CutMesh(mMeshFilter.mesh, localPlane, out mesh1, out mesh2, SectionUvOffset, SectionUvSize, IsQuad, IsCenter);
            mesh1.Optimize();
            mesh2.Optimize();
            gameObject.GetComponent<MeshCollider>().sharedMesh = null;

            retGo1 = CreateNewObject(mesh1, -normal);
            retGo2 = CreateNewObject(mesh2, normal);
            // The original is removed in the same frame, so only the two returned pieces remain.
            GameObject.DestroyImmediate(gameObject);
        }
    }
}
