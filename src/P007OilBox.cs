/*
 * Shows an oil box whose fluid surface rises while the oil stream hits it, and reports when the
 * box is full. Start finds the "point" and "fluid" children and attaches one reusable oil particle
 * effect under the emit point. Show, Open, Close and Hide all use those references, so they must
 * come after Start. Each particle hit on the fluid schedules a wave that adds 0.6 s of pour time.
 * Update spends that time raising the fluid until it passes 2.5, then raises OnPourCompleted once.
 */
using UnityEngine;
using Holoville.HOTween;

public class P007OilBox : MonoBehaviour
{
    //流体，
    public LBFluidWave Fluid;
    //油流出口
    public GameObject EmitPoint;
    //油特效
    public ParticleSystem OilEffect;
    //油流量，
    protected float mPourOilDuration;
    //灌油结束事件
    public event EventPourCompleted OnPourCompleted;
    //灌油结束事件委托，
    public delegate void EventPourCompleted();

    // Use this for initialization
    void Start()
    {
        EmitPoint = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "point");
        Fluid = WJUtils.FindGameObjectByNameInAllChildren(this.gameObject, "fluid").GetComponent<LBFluidWave>();
        Fluid.Color = new Color32(170, 173, 23, 185);
        // The starting height is random between 0.1 and 0.3, so the amount of pouring needed to
        // fill varies a little between runs.
        Fluid.BaseHeight = UnityEngine.Random.Range(0.1f, 0.3f);
        Fluid.gameObject.SetActive(false);
        //加油特效，
        OilEffect = AutoDestructParticleSystem.Generate("Particles/oil/oil", Vector3.zero);
        // The generated effect's AutoDestructParticleSystem is removed because Open and Close
        // reuse this one effect for the box's whole lifetime.
        GameObject.Destroy(OilEffect.gameObject.GetComponent<AutoDestructParticleSystem>());
        // The effect is parented to the spout with a reset local transform so particles leave from
        // EmitPoint. The collision hook added below is what drives the filling.
        OilEffect.gameObject.transform.parent = EmitPoint.transform;
        OilEffect.gameObject.transform.localPosition = Vector3.zero;
        OilEffect.gameObject.transform.localRotation = Quaternion.identity;
        OilEffect.gameObject.transform.localScale = Vector3.one;
        OilEffect.gameObject.AddComponent<ParticleCollision>().OnCollision += OnParCollision;
        OilEffect.Stop();
    }
    //显示，
    public void Show()
    {
        Fluid.gameObject.SetActive(true);
        AddRandomWave(2);
        TweenParms parms = new TweenParms();
        // Absolute local target: the box slides in over 0.3 s.
        parms.Prop("localPosition", new Vector3(85, 0, 500), false);
        parms.Ease(EaseType.Linear);
        HOTween.To(this.transform, 0.3f, parms);
    }
    //隐藏，
    public void Hide(float delay)
    {
        TweenParms parms = new TweenParms();
        parms.Prop("localPosition", new Vector3(-100, 0, 500), false);
        parms.Ease(EaseType.Linear);
        parms.Delay(delay);
        parms.OnComplete(delegate()
        {
            this.gameObject.SetActive(false);
        });
        HOTween.To(this.transform, 0.3f, parms);
    }
    //开始加油，
    public void Open()
    {
        OilEffect.Play();
    }
    //停止加油，
    public void Close()
    {
        OilEffect.Stop();
    }
    //添加随机波流，
    protected void AddRandomWave(int num)
    {
        for (int i = 0; i < num; i++)
        {
            Fluid.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f)),
    0.3f, UnityEngine.Random.Range(0.05f, 0.1f), 2, 0.1f, -1, 0.1f, 5);
        }
    }
    //添加波流，
    protected void AddWave()
    {
        Fluid.AddWaveInLocalPosition(new Vector2(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f)),
    0.5f, UnityEngine.Random.Range(0.05f, 0.2f), 4, 0.1f, 1, 0.1f, 3);
        mPourOilDuration += 0.6f;
    }
    //波流碰撞粒子系统事件，
    protected void OnParCollision(ParticleSystem.CollisionEvent info)
    {
        if (info.collider.gameObject == Fluid.gameObject)
        {
            // The IsInvoking guard keeps at most one AddWave pending. A steady stream therefore
            // yields one wave, and 0.6 s of pour time, about every 0.6 s however many particles
            // hit.
            if (!IsInvoking("AddWave"))
            {
                Invoke("AddWave", 0.6f);
            }
            if (!Common.IsPlaySoundEffect("P007:006_1"))
            {
                Common.PlaySoundEffect("P007:006_1");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (mPourOilDuration > 0)
        {
            mPourOilDuration -= Time.deltaTime;
            Fluid.BaseHeight += Time.deltaTime * 0.2f;
            if (Fluid.BaseHeight > 2.5f)
            {
                // Setting -1 stops the rise. An AddWave still pending only brings it up to -0.4,
                // so filling never restarts. Example: each wave gives 0.6 s at 0.2 per second, a
                // rise of 0.12, so a start height of 0.3 needs about 19 waves and 0.1 about 21 to
                // pass 2.5.
                mPourOilDuration = -1;
                OilEffect.gameObject.GetComponent<ParticleCollision>().OnCollision -= OnParCollision;
                OilEffect.Stop();
                if (OnPourCompleted != null)
                {
                    OnPourCompleted();
                }
            }
        }
    }
}
