/*
 * Spawns particle prefabs from Resources, either at a world position or as a child of a given
 * object, and makes sure each spawned object carries this component. Once enabled, the component
 * polls every half second and destroys its whole GameObject when no particles remain.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]

public class AutoDestructParticleSystem : MonoBehaviour
{
    public static ParticleSystem Generate(string particlepath, Vector3 positionInWorld)
    {
        GameObject go = Object.Instantiate(Resources.Load(particlepath)) as GameObject;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.transform.position = positionInWorld;
        // Prefabs may already carry this component; adding a second one would start a second
        // polling loop.
        AutoDestructParticleSystem adp = go.GetComponent<AutoDestructParticleSystem>();
        if (adp == null)
        {
            adp = go.AddComponent<AutoDestructParticleSystem>();
        }
        return go.GetComponent<ParticleSystem>();
    }

    // if justoneInGameobject is true
    // then every time call this function
    // gameobject will detach all children
    // only generate one particle child and return it
    public static ParticleSystem Generate(GameObject parent, string particlepath, bool justoneInGameobject=true)
    {

        if (justoneInGameobject)
        {
            // Detached children are only unparented, not destroyed, so they stay in the scene and
            // remove themselves only if they carry this component.
            parent.transform.DetachChildren();
        }
        GameObject go = Object.Instantiate(Resources.Load(particlepath)) as GameObject;
        go.transform.parent = parent.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = Vector3.zero;
        // Copies the parent's layer so the particles are culled and rendered the same way as the
        // parent.
        go.layer = parent.layer;
        AutoDestructParticleSystem adp = go.GetComponent<AutoDestructParticleSystem>();
        if (adp == null)
        {
            adp = go.AddComponent<AutoDestructParticleSystem>();
        }
        return go.GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while(true)
        {
            yield return new WaitForSeconds(0.5f);
            // IsAlive(true) also checks child particle systems, so the object lives until the last
            // child's particles are gone.
            if (!particleSystem.IsAlive(true))
            {
                GameObject.Destroy(gameObject);
            }
        }
    }
}
