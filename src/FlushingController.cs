/*
 * Sits on a water gun's particle system. InitFire makes the fires at once, one under each given
 * position, each with a FireController and a BoxCollider, all inactive: the scene lights the ones it
 * wants. Unity sends OnParticleCollision to this object for every object the water hits. A fire
 * (one of allFire, active, collider on) goes out after flushMaxTime seconds of water on it; a hit
 * object with an Entity is a person.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlushingController : MonoBehaviour
{
    public delegate void EventAllFireFightingCompleted();
    public delegate void EventSingleFireFightingCompleted(GameObject fire);
    public delegate void EventHitPerson(GameObject person);

    // all fires are out (currFireCount reached 0)
    public event EventAllFireFightingCompleted OnAllFireFightingCompleted;
    // one fire is out
    public event EventSingleFireFightingCompleted OnSingleFireFightingCompleted;
    // the water hit a person
    public event EventHitPerson OnHitPerson;

    public List<GameObject> allFire = new List<GameObject>();
    // seconds of water a fire needs to go out
    public float flushMaxTime = 10.0f;
    // fires still burning, set by the scene
    public int currFireCount;
    public int FireCount;
    public int PersonCount;

    // seconds of water each fire has had
    protected Dictionary<GameObject, float> mFlushTime = new Dictionary<GameObject, float>();
    // frame of the last hit counted for each fire, so a fire counts once a frame
    protected Dictionary<GameObject, int> mLastFlushFrame = new Dictionary<GameObject, int>();

    public void InitFire(int count, List<GameObject> positions, float scale)
    {
        for (int i = 0; i < count; ++i)
        {
            GameObject fire = new GameObject("Fire0" + (i + 1));
            fire.layer = positions[i].layer;
            fire.transform.parent = positions[i].transform;
            fire.transform.localPosition = Vector3.zero;
            fire.transform.localRotation = Quaternion.identity;
            fire.transform.localScale = Vector3.one;

            fire.AddComponent<FireController>().Init(scale);
            fire.AddComponent<BoxCollider>();
            fire.SetActive(false);

            allFire.Add(fire);
            mFlushTime[fire] = 0;
        }
    }

    void OnParticleCollision(GameObject other)
    {
        if (allFire.Contains(other))
        {
            Flush(other);
        }
        else if (other.GetComponent<Entity>() != null)
        {
            if (OnHitPerson != null)
            {
                OnHitPerson(other);
            }
        }
    }

    protected void Flush(GameObject fire)
    {
        if (!fire.activeInHierarchy || !fire.GetComponent<BoxCollider>().enabled)
        {
            return;
        }

        int last;
        if (mLastFlushFrame.TryGetValue(fire, out last) && last == Time.frameCount)
        {
            return;
        }
        mLastFlushFrame[fire] = Time.frameCount;

        mFlushTime[fire] += Time.deltaTime;
        if (mFlushTime[fire] < flushMaxTime)
        {
            return;
        }

        // put out; the fire can burn again later (P011) and start from zero
        mFlushTime[fire] = 0;
        fire.GetComponent<FireController>().PutOut();

        if (OnSingleFireFightingCompleted != null)
        {
            OnSingleFireFightingCompleted(fire);
        }

        if (currFireCount > 0)
        {
            currFireCount--;
            if (currFireCount == 0 && OnAllFireFightingCompleted != null)
            {
                OnAllFireFightingCompleted();
            }
        }
    }
}
