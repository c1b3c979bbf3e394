/*
 * Shows a selectable character on the choose screen. Generate instantiates the character prefab
 * for a template id and attaches this component, and Start adds a platform light, a lock icon and
 * a halo particle beside it. Setting Id or IsSelected only marks the object Dirty. On the next
 * OnTick from the Entity base, one Refresh shows only the template's outfit, toggles the lock and
 * switches the halo emitters. Refresh depends on mLock and mHalo, which Start creates.
 */
using UnityEngine;

public class Player : Entity
{
    protected bool mIsSelected = false;
    protected GameObject mPlatform;
    protected GameObject mLock;
    protected GameObject mHalo;

    protected string mId = "Player:1001";

    public static Player Generate(string id, GameObject parent)
    {
        // The prefab path comes from the character template looked up by the given id.
        GameObject go = WJUtils.InstantiatePrefab(CharacterTemplate.Tem(id).Path, parent, true);
        Player player = go.AddComponent<Player>();
        player.Id = id;
        // Both property setters raise Dirty, so the first tick after creation refreshes the
        // visuals even though false is already the default.
        player.IsSelected = false;
        return player;
    }

    public string Id
    {
        get
        {
            return mId;
        }
        set
        {
            mId = value;
            Dirty = true;
        }
    }

    public bool IsSelected
    {
        get
        {
            return mIsSelected;
        }

        set
        {
            mIsSelected = value;
            Dirty = true;
        }
    }

    public bool Dirty { get; set; }

    void Start()
    {
        this.mPlatform = WJUtils.InstantiatePrefab("Scene/Choose/prefab/Light", gameObject, true);
        this.mLock = WJUtils.InstantiatePrefab("Scene/Choose/prefab/Lock", WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Lock"), true);
        this.mHalo = ParticleControl.Generate(gameObject, new Vector3(0, 0.03f, 0), "choose").gameObject;
        
        // After this, the platform and halo are siblings of the character rather than its
        // children, so the SetShader call on the character below does not reach the platform and
        // it needs its own call.
        mPlatform.transform.parent = gameObject.transform.parent;
        mHalo.transform.parent = gameObject.transform.parent;
        // Only the ParticleControl component is removed; the particle emitters on the halo stay
        // and are driven directly by ShowHalo.
        Destroy(mHalo.GetComponent<ParticleControl>());
        
        // 所有节点设置
        WJUtils.SetShader(gameObject, Shader.Find("Unlit/Texture"));

        // 设置平台光圈不受背光影响
        WJUtils.SetShader(this.mPlatform, Shader.Find("Unlit/Texture"));
    }

    protected override void OnTick()
    {
        base.OnTick();
        if (this.Dirty)
        {
            this.Refresh();
            // Clearing the flag after Refresh means any number of property changes within one
            // frame cost a single refresh.
            this.Dirty = false;
        }
    }

    protected void Refresh()
    {
        // 隐藏所有
        GameObject clothRoot = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "Clothes");
        for (int i = 0; i < clothRoot.transform.childCount; ++i)
        {
            clothRoot.transform.GetChild(i).gameObject.SetActive(false);
        }
        // 显示本身
        WJUtils.FindGameObjectByNameInAllChildren(clothRoot, CharacterTemplate.Tem(Id).Cloth).SetActive(true);
        // The lock shows only while the full unlock isn't purchased, the template is marked
        // locked, and the free unlock for its key hasn't been taken; any one of these failing
        // hides it.
        this.mLock.SetActive(!Common.IsInAppPurchased() && CharacterTemplate.Tem(this.Id).IsLocked && !WJUtils.IsGetFreeUnlocked(CharacterTemplate.Tem(this.Id).key));
        this.ShowHalo(this.mIsSelected);
    }
    public void ShowHalo(bool b)
    {
        // The halo root and its first child each carry an emitter. Turning emit off stops new
        // particles, while those already alive play out.
        this.mHalo.particleEmitter.emit = b;
        this.mHalo.transform.GetChild(0).particleEmitter.emit = b;
    }
}
