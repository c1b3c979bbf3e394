/*
 * One fire. Its emitters are, in this order: [0] the flame, [1] a second flame layer set a little
 * above it, [2] the smoke. The fire prefab's art is not in the project, so when a fire is made in
 * code (FlushingController.InitFire) Init creates the three emitters and the light as child objects.
 * smokeScale sizes the smoke every frame (0 = no smoke). PutOut stops every emitter and the light.
 */
using UnityEngine;

public class FireController : MonoBehaviour
{
    public ParticleEmitter[] particleEmitters;
    public Light mLight;
    public float smokeScale = 1.0f;

    // size of the particles, set by Init
    protected float mScale = 1.0f;

    public void Init(float scale)
    {
        mScale = scale;
        if (particleEmitters == null || particleEmitters.Length == 0)
        {
            particleEmitters = new ParticleEmitter[3];
            particleEmitters[0] = CreateEmitter("Flame", Vector3.zero);
            particleEmitters[1] = CreateEmitter("FlameTop", new Vector3(0, 0.5f, 0));
            particleEmitters[2] = CreateEmitter("Smoke", new Vector3(0, 1.0f, 0));
        }
        if (mLight == null)
        {
            GameObject go = new GameObject("Light");
            go.layer = gameObject.layer;
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, 1.0f, 0);
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;
            mLight = go.AddComponent<Light>();
        }
    }

    protected ParticleEmitter CreateEmitter(string name, Vector3 offset)
    {
        GameObject go = new GameObject(name);
        go.layer = gameObject.layer;
        go.transform.parent = transform;
        go.transform.localPosition = offset;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one * mScale;

        ParticleEmitter emitter = go.AddComponent<ParticleEmitter>();
        emitter.emit = true;
        return emitter;
    }

    void Update()
    {
        if (particleEmitters == null || particleEmitters.Length < 3)
        {
            return;
        }
        particleEmitters[2].transform.localScale = Vector3.one * (mScale * smokeScale);
        if (smokeScale <= 0)
        {
            particleEmitters[2].emit = false;
        }
    }

    // the water has put this fire out
    public void PutOut()
    {
        for (int i = 0; i < particleEmitters.Length; ++i)
        {
            particleEmitters[i].emit = false;
        }
        if (mLight != null)
        {
            mLight.enabled = false;
        }
    }
}
