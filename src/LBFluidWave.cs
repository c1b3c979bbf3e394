/*
 * A liquid surface: a round mesh of its own (PrecisionCircle points around, Precision rings out) lying
 * at BaseHeight in the object's local Y, with ripples added at local (x, z) points. Each ripple rises
 * and falls around its point, fades over its duration and plays its loops (-1 = for ever). Waves may
 * be added before Start; they wait in the list. The object gets a BoxCollider on the surface when it
 * has no collider, so water particles hitting the liquid reach this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LBFluidWave : MonoBehaviour
{
    protected class Wave
    {
        public Vector2 Center;
        public float Radius;
        public float Amplitude;
        public float Frequency;
        public float Delay;
        public int Loops;
        public float WaveLength;
        public float Duration;
        public float Elapse;
    }

    // points around the circle
    public int PrecisionCircle = 16;
    // rings from the centre to the edge
    public int Precision = 8;

    // radius of the surface in local units
    protected const float RADIUS = 0.5f;

    protected float mBaseHeight = 0.0f;
    protected Color mColor = new Color(0.4f, 0.7f, 1.0f, 0.6f);
    protected List<Wave> mWaves = new List<Wave>();

    protected Mesh mMesh;
    protected Vector3[] mVertices;
    protected Material mMaterial;
    protected BoxCollider mSurfaceCollider;

    public float BaseHeight
    {
        get
        {
            return mBaseHeight;
        }

        set
        {
            mBaseHeight = value;
        }
    }

    public Color Color
    {
        get
        {
            return mColor;
        }

        set
        {
            mColor = value;
            if (mMaterial != null)
            {
                mMaterial.color = mColor;
            }
        }
    }

    void Start()
    {
        BuildMesh();

        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        filter.mesh = mMesh;

        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        mMaterial = new Material(Shader.Find("Transparent/Diffuse"));
        mMaterial.color = mColor;
        meshRenderer.material = mMaterial;

        if (collider == null)
        {
            mSurfaceCollider = gameObject.AddComponent<BoxCollider>();
            mSurfaceCollider.size = new Vector3(RADIUS * 2, 0.1f, RADIUS * 2);
        }
    }

    void Update()
    {
        for (int i = mWaves.Count - 1; i >= 0; --i)
        {
            Wave wave = mWaves[i];
            wave.Elapse += Time.deltaTime;
            if (wave.Loops >= 0 && wave.Elapse >= wave.Delay + wave.Duration * Mathf.Max(1, wave.Loops))
            {
                mWaves.RemoveAt(i);
            }
        }

        if (mMesh == null)
        {
            return;
        }

        for (int i = 0; i < mVertices.Length; ++i)
        {
            Vector2 pos = new Vector2(mVertices[i].x, mVertices[i].z);
            mVertices[i].y = mBaseHeight + GetWaveHeight(pos);
        }
        mMesh.vertices = mVertices;

        if (mSurfaceCollider != null)
        {
            mSurfaceCollider.center = new Vector3(0, mBaseHeight, 0);
        }
    }

    // radius, amplitude, frequency (times a second), delay (seconds), loops (-1 = for ever),
    // wave length, duration of one loop (seconds)
    public void AddWaveInLocalPosition(Vector2 localPos, float radius, float amplitude, float frequency, float delay, float loops, float waveLength, float duration)
    {
        Wave wave = new Wave();
        wave.Center = localPos;
        wave.Radius = radius;
        wave.Amplitude = amplitude;
        wave.Frequency = frequency;
        wave.Delay = delay;
        wave.Loops = (int)loops;
        wave.WaveLength = waveLength;
        wave.Duration = duration;
        wave.Elapse = 0;
        mWaves.Add(wave);
    }

    public void AddWaveInWorldPosition(Vector3 worldPos, float radius, float amplitude, float frequency, float delay, float loops, float waveLength, float duration)
    {
        Vector3 localPos = transform.InverseTransformPoint(worldPos);
        AddWaveInLocalPosition(new Vector2(localPos.x, localPos.z), radius, amplitude, frequency, delay, loops, waveLength, duration);
    }

    protected float GetWaveHeight(Vector2 pos)
    {
        float height = 0;
        for (int i = 0; i < mWaves.Count; ++i)
        {
            Wave wave = mWaves[i];
            float time = wave.Elapse - wave.Delay;
            float dist = Vector2.Distance(pos, wave.Center);
            if (time < 0 || dist >= wave.Radius)
            {
                continue;
            }
            // time inside the current loop, and the fade over it
            float fade = 1;
            if (wave.Duration > 0)
            {
                time = time % wave.Duration;
                fade = 1 - time / wave.Duration;
            }
            float phase = wave.Frequency * time;
            if (wave.WaveLength > 0)
            {
                phase -= dist / wave.WaveLength;
            }
            height += wave.Amplitude * (1 - dist / wave.Radius) * fade * Mathf.Sin(2 * Mathf.PI * phase);
        }
        return height;
    }

    // one centre vertex, then Precision rings of PrecisionCircle vertices
    protected void BuildMesh()
    {
        int circle = Mathf.Max(3, PrecisionCircle);
        int rings = Mathf.Max(1, Precision);

        mVertices = new Vector3[1 + rings * circle];
        Vector2[] uv = new Vector2[mVertices.Length];
        mVertices[0] = new Vector3(0, mBaseHeight, 0);
        uv[0] = new Vector2(0.5f, 0.5f);
        for (int r = 1; r <= rings; ++r)
        {
            float radius = RADIUS * r / rings;
            for (int c = 0; c < circle; ++c)
            {
                float angle = 2 * Mathf.PI * c / circle;
                int index = 1 + (r - 1) * circle + c;
                mVertices[index] = new Vector3(Mathf.Cos(angle) * radius, mBaseHeight, Mathf.Sin(angle) * radius);
                uv[index] = new Vector2(mVertices[index].x / (RADIUS * 2) + 0.5f, mVertices[index].z / (RADIUS * 2) + 0.5f);
            }
        }

        // facing up (clockwise seen from above)
        List<int> triangles = new List<int>();
        for (int c = 0; c < circle; ++c)
        {
            int next = (c + 1) % circle;
            triangles.Add(0);
            triangles.Add(1 + next);
            triangles.Add(1 + c);
        }
        for (int r = 1; r < rings; ++r)
        {
            int inner = 1 + (r - 1) * circle;
            int outer = 1 + r * circle;
            for (int c = 0; c < circle; ++c)
            {
                int next = (c + 1) % circle;
                triangles.Add(inner + c);
                triangles.Add(inner + next);
                triangles.Add(outer + c);
                triangles.Add(inner + next);
                triangles.Add(outer + next);
                triangles.Add(outer + c);
            }
        }

        mMesh = new Mesh();
        mMesh.name = "FluidWave";
        mMesh.vertices = mVertices;
        mMesh.uv = uv;
        mMesh.triangles = triangles.ToArray();
    }
}
