/*
 * Runs a water-gun scene with six slots, where each slot alternates between a burning bucket and a
 * character that rise, wait to be sprayed and sink again. InitGame builds the slots, the water gun
 * and the characters. OnNotifyTrainingStart starts a coroutine that opens slots in random order
 * and subscribes to the flushing controller's hit and extinguish events. ShowFireBucket and
 * ShowPerson pass each slot back and forth through tween callbacks, and the hit handlers take over
 * a slot whose collider was switched off before the wait ended. Touch events on a drag control aim
 * the gun by raycast and switch the water effect on and off.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween.Core;
using System.Collections.Generic;
using Holoville.HOTween;

public class P011Scene : PTraining {
    /// <summary>
    /// Lives on the water effect's object and owns allFire, which this scene reads by slot index;
    /// its OnHitPerson and OnSingleFireFightingCompleted events drive scoring.
    /// </summary>
    private FlushingController mFlushingController;
    protected GameObject mWaterGun;
    protected ParticleSystem mWaterGunEffect;
    protected DragObject mControlDragobject;
    private GameObject fireMan;
    /// <summary>
    /// True between touch begin and touch end on the gun control; OnNotifyTrainingResume reads it
    /// to restart the water only while a touch is still held.
    /// </summary>
    private bool bTouchingGun = false;

    /// <summary>
    /// Index i (0..5) in firePos, personPos, allPerson, the Top/Bottom marker lists and both flag
    /// lists all refer to the same slot, so they must be filled in the same order.
    /// </summary>
    private List<GameObject> firePos = new List<GameObject>();
    private List<GameObject> personPos = new List<GameObject>();
    private List<GameObject> allPerson = new List<GameObject>();
   
    private List<GameObject> bucketTopPos = new List<GameObject>();
    private List<GameObject> bucketBottomPos = new List<GameObject>();
    private List<GameObject> personTopPos = new List<GameObject>();
    private List<GameObject> personBottomPos = new List<GameObject>();
    /// <summary>
    /// Per-slot flags: true means the bucket (or character) is down and the next ShowFireBucket (or
    /// ShowPerson) call raises it; false means it is up, so the call waits and then lowers it.
    /// </summary>
    private List<bool> bFireBucketUP = new List<bool>();
    private List<bool> bPersonUP = new List<bool>();
    /// <summary>
    /// Maps objects to one-based slot ids, hence the "- 1" on every lookup; for example the fourth
    /// bucket maps to 4 and reads index 3 of the lists.
    /// </summary>
    private Dictionary<GameObject, int> PersonIDMap = new Dictionary<GameObject, int>();
    private Dictionary<GameObject, int> FireIDMap = new Dictionary<GameObject, int>();
    private Dictionary<GameObject, int> BucketIDMap = new Dictionary<GameObject, int>();

    public enum P011GameState
    {
        Start,
        Pause,
        Running,
        Failure,
        Completed
    }
    /// <summary>
    /// Only Running triggers any work in SetGameState; the other states are just recorded.
    /// </summary>
    P011GameState mGameState = P011GameState.Start;

    protected override void SuperAwake()
    {
        base.SuperAwake();
    }

    protected override void SuperStart()
    {
        base.SuperStart();
    }

    protected override void InitGame()
    {
        base.InitGame();

        InitAll();
    }

    /// <summary>
    /// Order matters: InitOthers fills personPos for InitAllPerson and firePos for InitAllFire, and
    /// InitWaterGun creates the mFlushingController that InitAllFire configures.
    /// </summary>
    protected void InitAll()
    {
        InitOthers();
        InitWaterGun();
        InitAllPerson();
        InitAllFire();

        SetGameState(P011GameState.Start);
    }

    protected void InitOthers()
    {
        // This reference is replaced by the generated player in ShowFireMan once the state becomes
        // Running.
        fireMan = GameObject.Find("Screen_Bottom").FindGameObjectByNameInAllChildren("FireMan");
        // Slot numbers 1 to 6 are spliced into object names, so the scene must contain
        // Pos01..Pos06 under PersonPos and P01..P06, each with the named children.
        for (int i = 1; i <= 6; i++)
        {
            personPos.Add(GameObject.Find("PersonPos").FindGameObjectByNameInAllChildren("Pos0"+i));
            personTopPos.Add(personPos[i-1].transform.FindChild("Top").gameObject);
            personBottomPos.Add(personPos[i-1].transform.FindChild("Bottom").gameObject);

            firePos.Add(GameObject.Find("P0" + i).FindGameObjectByNameInAllChildren("fireBucket"));
            // Bucket i gets id i, its list index plus one.
            BucketIDMap.Add(firePos[i-1], i);
            
            bucketTopPos.Add(GameObject.Find("P0" + i).FindGameObjectByNameInAllChildren("Top"));
            bucketBottomPos.Add(GameObject.Find("P0" + i).FindGameObjectByNameInAllChildren("Bottom"));
            bFireBucketUP.Add(true);
            bPersonUP.Add(true);
        }
    }

    protected void InitWaterGun()
    {
        // Add water gun
        mWaterGun = GameObject.Find("fireGun_head");

        // shine2
        mWaterGunEffect = AutoDestructParticleSystem.Generate(mWaterGun, "Particles/watergun2/watergun2", true);
        // Puts the spray one unit ahead of the gun head along local z and removes gravity from its
        // particles.
        mWaterGunEffect.transform.localPosition = new Vector3(0, 0, 1);
        mWaterGunEffect.gravityModifier = 0;

        // remove self destruct
        GameObject.Destroy(mWaterGunEffect.gameObject.GetComponent<AutoDestructParticleSystem>());

        // Stays stopped until the gun control is touched.
        mWaterGunEffect.Stop();

        // Add water gun control object
        GameObject control = GameObject.Find("GunControlObj");
        mControlDragobject = control.GetComponent<DragObject>();
        if (mControlDragobject == null)
        {
            mControlDragobject = control.AddComponent<DragObject>();
        }
        mControlDragobject.CanDragMove = false;
        mControlDragobject.NoTouchEffect = true;
        mControlDragobject.OnTouchBegin += OnTouchWaterGunControlBegin;
        mControlDragobject.OnMoving += OnWaterGunControlMoving;
        mControlDragobject.OnTouchEnd += OnTouchWaterGunControlEnd;
        // Physics.Raycast with its default layer mask skips the Ignore Raycast layer, so
        // TurnWaterGunToTouchPos aims at whatever lies behind the control rather than at the
        // control itself.
        mControlDragobject.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");

        // attach FlushingController for waterGun
        mWaterGunEffect.gameObject.AddComponent<FlushingController>();
        mFlushingController = mWaterGunEffect.gameObject.GetComponent<FlushingController>();
    }

    private void InitAllPerson()
    {
        // One character per person slot; ids run from 1 to personPos.Count.
        for (int i = 1; i <= personPos.Count;i++) 
        {
            // Unity's integer Random.Range excludes the maximum, so num is 1, 2 or 3 and every
            // case adds exactly one object, which keeps allPerson[i-1] pointing at the one just
            // added.
            int num = Random.Range(1,4);
            switch (num)
            {
                case 1:
                    allPerson.Add(Instantiate(Resources.Load("Entity/prefab/CH_Tortoise")) as GameObject);
                    break;
                case 2:
                     allPerson.Add(Instantiate(Resources.Load("Entity/prefab/CH_Bunny")) as GameObject);
                    break;
                case 3:
                    allPerson.Add(Instantiate(Resources.Load("Entity/prefab/CH_Raccon")) as GameObject);
                    break;
            }
            allPerson[i-1].AddComponent<Entity>();
            allPerson[i-1].transform.parent = personPos[i-1].transform;
            // Starts three units below the slot anchor; ShowPerson later tweens it to the slot's
            // Top marker.
            allPerson[i-1].transform.localPosition = new Vector3(0, -3, 0);
            allPerson[i-1].name = "Person0" + i;
            // Animation completion drives PersonAnimationCompelete, which ends a hit by sinking
            // the character.
            allPerson[i-1].GetComponent<Entity>().OnAnimationCompletedWithName += PersonAnimationCompelete;
            PersonIDMap.Add(allPerson[i-1],i);
        }
    }

    private void InitAllFire()
    {
        // allFire must hold one fire per firePos entry in the same order, since index i - 1 here
        // and in ShowFireBucket pairs fire i with bucket i.
        mFlushingController.InitFire(firePos.Count,firePos,0.1f);
        mFlushingController.flushMaxTime = 10.0f;
        for (int i = 1; i <= firePos.Count; i++)
        {
            // Fires start active but silent: both emitters off, no smoke, third emitter and light
            // hidden; ShowFireBucket later turns emitters 0 and 1 on.
            mFlushingController.allFire[i - 1].SetActive(true);
            mFlushingController.allFire[i - 1].GetComponent<FireController>().particleEmitters[0].emit = false;
            mFlushingController.allFire[i - 1].GetComponent<FireController>().particleEmitters[1].emit = false;
            mFlushingController.allFire[i - 1].GetComponent<FireController>().smokeScale = 0;
            mFlushingController.allFire[i - 1].GetComponent<FireController>().particleEmitters[2].gameObject.SetActive(false);
            mFlushingController.allFire[i - 1].GetComponent<FireController>().mLight.gameObject.SetActive(false);
       
            // Resizes the fire's box collider to a 2 x 1.5 x 2 box centred one unit up.
            mFlushingController.allFire[i - 1].GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
            mFlushingController.allFire[i - 1].GetComponent<BoxCollider>().size = new Vector3(2, 1.5f, 2);
            mFlushingController.allFire[i - 1].transform.localPosition = Vector3.zero + new Vector3(0, 1, 0);
            FireIDMap.Add(mFlushingController.allFire[i - 1],i);
        }
    }

    /// <summary>
    /// Ends a hit character's turn: after Wateron plays once, the character idles, sinks to its
    /// Bottom marker in 2 s and hands the slot to ShowFireBucket. The flag is false during the sink
    /// and set true on arrival, so the next ShowPerson call raises the character again.
    /// </summary>
    private void PersonAnimationCompelete(string name, Entity entity)
    {
        if (name == "Wateron")
        {
            entity.gameObject.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop,0.1f,0.9f);
                bPersonUP[PersonIDMap[entity.gameObject] - 1] = false;
                Move(entity.gameObject, personBottomPos[PersonIDMap[entity.gameObject] - 1], 2, 0.0f, () =>
                {
                    StartCoroutine(ShowFireBucket(firePos[PersonIDMap[entity.gameObject] - 1], entity.gameObject, 6.0f));
                    bPersonUP[PersonIDMap[entity.gameObject] - 1] = true;
                });
        }
    }

    /// <summary>
    /// Scores the hit, then disables the character's collider, which is what makes the waiting
    /// ShowPerson coroutine stop at its check; Wateron's completion continues the slot in
    /// PersonAnimationCompelete.
    /// </summary>
    private void OnWaterFlushingPerson(GameObject person)
    {
        PlusGameTarget();
        person.GetComponent<BoxCollider>().enabled = false;
        person.GetComponent<Entity>().PlayAnimation("Wateron", WrapMode.Once, 0.1f, 0.9f);
        fireMan.GetComponent<Entity>().PlayAnimation("Cheer03", WrapMode.Once, 0.1f, 0.9f);
        Common.PlaySoundEffect("P011:007");
        Common.PlaySoundEffect("P011:008");
    }

    /// <summary>
    /// Scores the fire and disables its collider so ShowFireBucket's pending wait ends without
    /// lowering the bucket itself; the bucket then sinks after a 1 s delay and the slot passes to
    /// ShowPerson. Lookups chain ids: for the third fire FireIDMap gives 3, firePos[2] maps back to
    /// bucket id 3, so bucketBottomPos[2] is the target.
    /// </summary>
    private void OnSingleFireFightingCompleted(GameObject fire)
    {
        CompleteGameTarget();
        mFlushingController.allFire[FireIDMap[fire] - 1].GetComponent<BoxCollider>().enabled = false;
        fireMan.GetComponent<Entity>().PlayAnimation("Cheer02", WrapMode.Once, 0.1f, 0.9f);
        bFireBucketUP[FireIDMap[fire] - 1] = false;
        Move(firePos[FireIDMap[fire] - 1], bucketBottomPos[BucketIDMap[firePos[FireIDMap[fire] - 1]] - 1], 2, 1.0f, () =>
        {
            bFireBucketUP[FireIDMap[fire] - 1] = true;
            StartCoroutine(ShowPerson(firePos[FireIDMap[fire] - 1], allPerson[FireIDMap[fire] - 1], 6.0f));
        });
        // Flames stop at once, while the bucket stays up for the 1 s delay plus the 2 s tween.
        fire.GetComponent<FireController>().particleEmitters[1].emit = false;
        Common.PlaySoundEffect("P011:005");
        Common.PlaySoundEffect("P012:004");
    }

    /// <summary>
    /// Tweens the character three world units down from its current position over 3 s with sine
    /// easing, then runs callback.
    /// </summary>
    private void PersonMoveDown(GameObject bucket, GameObject person, TweenDelegate.TweenCallback callback)
    {
        var tweenParms = new TweenParms();
        tweenParms.Prop("position", person.transform.position + new Vector3(0, -3, 0));
        tweenParms.Ease(EaseType.EaseInOutSine);
        tweenParms.OnComplete(callback);
        HOTween.To(person.transform, 3, tweenParms);
    }
    

    /// <summary>
    /// Starts the slot-opening coroutine and finishes after one second; the scheduling itself
    /// happens in RandomExchangeFireBucketAndPerson.
    /// </summary>
    private IEnumerator StartRandomAppearFire(List<GameObject> fire, FlushingController fireController)
    {
        StartCoroutine(RandomExchangeFireBucketAndPerson());
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Tweens obj's world position to endPos's current world position over time seconds after delay
    /// seconds; HOTween runs callback on completion, which is how each slot step chains to the
    /// next.
    /// </summary>
    private void Move(GameObject obj,GameObject endPos,float time,float delay, TweenDelegate.TweenCallback callback)
    {
        TweenParms tweenParms = new TweenParms();
        tweenParms.Delay(delay);
        tweenParms.Prop("position", endPos.transform.position);
        tweenParms.OnComplete(callback);
        HOTween.To(obj.transform, time, tweenParms);
    }

    private IEnumerator RandomExchangeFireBucketAndPerson()
    {
        // Values of arr are used directly as zero-based slot indices, so they must lie in 0..5.
        int[] arr = ArrayRandomNoRepeatElement(6,6);
        for (int i = 0; i < arr.Length; i++)
        {
            // Integer Random.Range(1, 3) yields 1 or 2, so each slot opens with either its bucket
            // or its character, one slot every 2 s.
            int j = Random.Range(1,3);
            switch (j)
            {
                case 1:
                    StartCoroutine(ShowFireBucket(firePos[arr[i]], allPerson[arr[i]],6.0f));
                    break;
                case 2:
                    StartCoroutine(ShowPerson(firePos[arr[i]], allPerson[arr[i]],6.0f));
                    break;
            }
            yield return new WaitForSeconds(2);
        }
    }

    /// <summary>
    /// One step of a bucket's turn: when the flag is true the bucket rises in 2 s, the fire becomes
    /// hittable and the method restarts itself to take the other branch, which waits, then sinks
    /// the bucket and starts ShowPerson unless the fire was already put out. Uninterrupted, a slot
    /// spends 2 s rising, 6 s up and 2 s sinking per bucket turn, then 2 + 5 + 2 s per character
    /// turn, 19 s per cycle.
    /// </summary>
    private IEnumerator ShowFireBucket(GameObject bucket, GameObject person,float waittime)
    {
        mFlushingController.allFire[BucketIDMap[bucket] - 1].GetComponent<FireController>().particleEmitters[0].emit = true;
        if (bFireBucketUP[BucketIDMap[bucket] - 1])
        {
        Move(bucket, bucketTopPos[BucketIDMap[bucket] - 1], 2, 0.0f, () =>
            {
                mFlushingController.allFire[BucketIDMap[bucket] - 1].GetComponent<BoxCollider>().enabled = true;
                mFlushingController.allFire[BucketIDMap[bucket] - 1].GetComponent<FireController>().particleEmitters[1].emit = true;
                bFireBucketUP[BucketIDMap[bucket] - 1] = false;
                StartCoroutine(ShowFireBucket(bucket, person,6.0f));
        });
        }
        else
        {
            // Reached when the bucket is up, normally through the restart from the rise callback.
            yield return new WaitForSeconds(waittime);
            if (!mFlushingController.allFire[BucketIDMap[bucket] - 1].GetComponent<BoxCollider>().enabled)
            {
                yield break;    // put out meanwhile: OnSingleFireFightingCompleted goes on with this bucket
            }
            // The fire timed out unhit: it becomes unhittable and its flames stop before the
            // bucket is lowered.
            mFlushingController.allFire[BucketIDMap[bucket] - 1].GetComponent<BoxCollider>().enabled = false;
            mFlushingController.allFire[BucketIDMap[bucket] - 1].GetComponent<FireController>().particleEmitters[1].emit = false;
            // Rechecked after the wait; if the flag was set back to true meanwhile, the bucket is
            // left in place and no ShowPerson is started.
            if (!bFireBucketUP[BucketIDMap[bucket] - 1])
            {
                Move(bucket, bucketBottomPos[BucketIDMap[bucket] - 1], 2, 0.0f, () =>
                    {
                        bFireBucketUP[BucketIDMap[bucket] - 1] = true;
                        StartCoroutine(ShowPerson(bucket, person,6.0f));
                              }); 
            }
        }
    }

    /// <summary>
    /// Same pattern for a character: rise in 2 s, become hittable with a random looping Hitme
    /// animation, wait 5 s on the restart, then idle, sink and hand the slot to ShowFireBucket,
    /// unless a hit has passed the slot to PersonAnimationCompelete.
    /// </summary>
    private IEnumerator ShowPerson(GameObject bucket, GameObject person, float waittime)
    {
          if (bPersonUP[PersonIDMap[person] - 1])
          {
              Move(person, personTopPos[PersonIDMap[person] - 1], 2, 0.0f, () =>
                  {
                      person.GetComponent<BoxCollider>().enabled = true;
                      bPersonUP[PersonIDMap[person] - 1] = false;
                      StartCoroutine(ShowPerson(bucket, person, 5.0f));
                      // num is 1, 2 or 3, one per Hitme animation.
                      int num = Random.Range(1,4);
                      switch (num)
                      {
                          case 1:
                              person.GetComponent<Entity>().PlayAnimation("Hitme01", WrapMode.Loop, 0.1f, 0.9f);
                              break;
                          case 2:
                              person.GetComponent<Entity>().PlayAnimation("Hitme02", WrapMode.Loop, 0.1f, 0.9f);
                              break;
                          case 3:
                              person.GetComponent<Entity>().PlayAnimation("Hitme03", WrapMode.Loop, 0.1f, 0.9f);
                              break;
                      }
                  }); 
          }
          else
          {
              yield return new WaitForSeconds(waittime);
              if (!person.GetComponent<BoxCollider>().enabled)
              {
                  yield break;    // hit meanwhile: PersonAnimationCompelete goes on with this person
              }
              person.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
              person.GetComponent<BoxCollider>().enabled = false;
              if (!bPersonUP[PersonIDMap[person] - 1])
              {
                  Move(person, personBottomPos[PersonIDMap[person] - 1], 2, 0.0f, () =>
                      {
                          bPersonUP[PersonIDMap[person] - 1] = true;
                          StartCoroutine(ShowFireBucket(bucket, person,6.0f));
                                }); 
              }
      }
    }

 

    /// <summary>
    /// Replaces the character in zero-based slot id with a new random prefab, stored at the same
    /// list index and mapped to id + 1. Unity defers Destroy to the end of the frame, so
    /// allPerson[id] is still a usable key for Remove on the next line. A freshly created object is
    /// never already in allPerson, so each Contains check passes and the list entry is replaced.
    /// </summary>
    private void ExchangePerson(int id)
    {
        Destroy(allPerson[id]);
        PersonIDMap.Remove(allPerson[id]);
        int num = Random.Range(1, 4);
        switch (num)
        {
            case 1:
                 GameObject temp1 = Instantiate(Resources.Load("Entity/prefab/CH_Tortoise")) as GameObject;
                 temp1.transform.parent = personPos[id].transform;
                 temp1.transform.localPosition = new Vector3(0, -3, 0);
                 temp1.AddComponent<Entity>();
                 temp1.GetComponent<Entity>().OnAnimationCompletedWithName += PersonAnimationCompelete;
                 temp1.name = "Person0" + (id + 1);  
                if (!allPerson.Contains(temp1))
                {
                    allPerson.RemoveAt(id);
                    allPerson.Insert(id, temp1);
                }
                break;
            case 2:
                    GameObject temp2 = Instantiate(Resources.Load("Entity/prefab/CH_Bunny")) as GameObject;
                    temp2.transform.parent = personPos[id].transform;
                    temp2.transform.localPosition = new Vector3(0, -3, 0);
                    temp2.AddComponent<Entity>();
                    temp2.GetComponent<Entity>().OnAnimationCompletedWithName += PersonAnimationCompelete;
                    temp2.name = "Person0" + (id + 1);   
                if (!allPerson.Contains(temp2))
                {
                    allPerson.RemoveAt(id);
                    allPerson.Insert(id, temp2);
                }
                break;
            case 3:
                    GameObject temp3 = Instantiate(Resources.Load("Entity/prefab/CH_Raccon")) as GameObject;
                    temp3.transform.parent = personPos[id].transform;
                    temp3.transform.localPosition = new Vector3(0, -3, 0);
                    temp3.AddComponent<Entity>();
                    temp3.GetComponent<Entity>().OnAnimationCompletedWithName += PersonAnimationCompelete;
                    temp3.name = "Person0" + (id + 1);   
                if (!allPerson.Contains(temp3))
                {
                    allPerson.RemoveAt(id);
                    allPerson.Insert(id, temp3);
                }
                break;
        }
        // Registers the new object under the one-based id the old one had.
        if (!PersonIDMap.ContainsKey(allPerson[id]))
        {
            PersonIDMap.Add(allPerson[id], id+1);
        }
    }

    // Turn the water gun toward the touch position
    protected void TurnWaterGunToTouchPos()
    {
        // Kills any running rotation tween first so successive touch moves do not stack competing
        // tweens; if the ray hits nothing, the gun keeps the rotation the killed tween had
        // reached.
        HOTween.Kill(mWaterGun.transform);

        RaycastHit hit;
        if (Physics.Raycast(Camera.main.ScreenPointToRay(UICamera.currentTouch.pos), out hit))
        {
            // LookRotation points the gun's forward axis at the hit point, the axis along which
            // InitWaterGun offset the spray.
            Quaternion rotation = Quaternion.LookRotation(hit.point - mWaterGun.transform.position);
            HOTween.To(mWaterGun.transform, 0.15f, "rotation", rotation);
        }
    }

    protected bool OnTouchWaterGunControlBegin(DragObject sender)
    {
        bTouchingGun = true;
        mWaterGunEffect.Play();
        TurnWaterGunToTouchPos();
        // Started here and stopped by the same id in OnTouchWaterGunControlEnd.
        Common.PlaySoundEffect("P011:004", 0, true);
        return false;
    }

    protected bool OnWaterGunControlMoving(DragObject sender, Vector2 delta)
    {
        TurnWaterGunToTouchPos();
        return false;
    }

    protected bool OnTouchWaterGunControlEnd(DragObject sender)
    {
        HOTween.Kill(mWaterGun.transform);
        // Eases the gun back to zero local rotation in 0.3 s after the touch ends.
        HOTween.To(mWaterGun.transform, 0.3f, "localRotation", Vector3.zero);
        bTouchingGun = false;
        mWaterGunEffect.Stop();
        Common.StopSoundEffect("P011:004");
        return false;
    }


    /// <summary>
    /// Only Running does work, spawning the fire man; every case then records the new state.
    /// </summary>
    private void SetGameState(P011GameState state)
    {
        switch (state)
        {
            case P011GameState.Start:
                break;
            case P011GameState.Running:
                ShowFireMan();
                break;
            case P011GameState.Failure:
                break;
            case P011GameState.Completed:
                break;
            case P011GameState.Pause:
                break;
        }

        mGameState = state;
    }

    protected void ShowFireMan()
    {
        // Replaces the reference found in InitOthers with a generated player placed under
        // FireManPos.
        fireMan = Singleton<GameManager>.Instance.GeneratePlayer(GameObject.Find("Screen_BottomRight").FindGameObjectByNameInAllChildren("FireManPos")).gameObject;
        fireMan.SetShader(Shader.Find("Unlit/Texture"));
        fireMan.GetComponent<Entity>().PlayAnimation("Cheer01", WrapMode.Loop,0.1f,0.9f);
        // Starts three units below its anchor and springs up to local zero in 0.6 s with
        // EaseInOutBack.
        fireMan.transform.localPosition = new Vector3(0,-3,0);
        fireMan.GetComponent<Entity>().OnAnimationCompletedWithName += FireManAnimationComplete;
        var tweenParms = new TweenParms();
            tweenParms.Prop("localPosition", Vector3.zero);
            tweenParms.Ease(EaseType.EaseInOutBack);
            HOTween.To(fireMan.transform, 0.6f, tweenParms);

            if (!mFlushingController.gameObject.activeInHierarchy)
            {
            mWaterGunEffect.Play();
            }
    }

    /// <summary>
    /// Returns the fire man to looping Cheer01 after the one-shot Cheer02 (fire out) or Cheer03
    /// (character hit).
    /// </summary>
    private void FireManAnimationComplete(string name, Entity entity)
    {
        if (name == "Cheer02")
        {
            fireMan.GetComponent<Entity>().PlayAnimation("Cheer01", WrapMode.Loop, 0.1f, 0.9f);
        }
        if (name == "Cheer03")
        {
            fireMan.GetComponent<Entity>().PlayAnimation("Cheer01", WrapMode.Loop, 0.1f, 0.9f);
        }
    }

    protected override PageNumber GetPageNum()
    {
        return PageNumber.P011;
    }
    
    /// <summary>
    /// Starts slot scheduling, hooks the controller's hit and extinguish events, then enters
    /// Running, which spawns the fire man.
    /// </summary>
    protected override void OnNotifyTrainingStart()
    {
        base.OnNotifyTrainingStart();
        StartCoroutine(StartRandomAppearFire(mFlushingController.allFire, mFlushingController));
        mFlushingController.OnHitPerson += OnWaterFlushingPerson;
        mFlushingController.OnSingleFireFightingCompleted += OnSingleFireFightingCompleted;
        SetGameState(P011GameState.Running);
    }

    /// <summary>
    /// Turns the water off and disables the control's box collider until resume.
    /// </summary>
    protected override void OnNotifyTrainingPause()
    {
        base.OnNotifyTrainingPause();
        mWaterGunEffect.Stop();
        mControlDragobject.GetComponent<BoxCollider>().enabled = false;
    }

    protected override void OnNotifyTrainingResume()
    {
        base.OnNotifyTrainingResume();
        // Water resumes only if the touch begun before the pause has not ended.
        if (bTouchingGun)
        {
            mWaterGunEffect.Play();
        }
        mControlDragobject.GetComponent<BoxCollider>().enabled = true;
    }

    protected override void OnNotifyTrainingUnsuccessfully()
    {
        base.OnNotifyTrainingUnsuccessfully();
        mWaterGunEffect.Stop();
    }

    /// <summary>
    /// The fire man slides 1.9 units down over 2 s and is then deactivated.
    /// </summary>
    protected override void OnNotifyTrainingSuccessfully()
    {
        base.OnNotifyTrainingSuccessfully();
        mWaterGunEffect.Stop();
        TweenParms tweenParms = new TweenParms();
        tweenParms.Prop("localPosition", fireMan.transform.localPosition + new Vector3(0f, -1.9f, 0)).OnComplete(() =>
            {
                fireMan.SetActive(false);
            });
        HOTween.To(fireMan.transform, 2, tweenParms);
    }

    /// <summary>
    /// The fire man is hidden for the snapshot and shown again when it closes; both handlers guard
    /// against fireMan being null.
    /// </summary>
    protected override void OnNotifySnapshotBefore()
    {
        base.OnNotifySnapshotBefore();
        if (fireMan != null)
        {
            fireMan.gameObject.SetActive(false);
        }
    }

    protected override void OnNotifySnapshotClose()
    {
        base.OnNotifySnapshotClose();
        if (fireMan != null)
        {
            fireMan.gameObject.SetActive(true);
        }
    }
}
