/*
 * Changes the main camera's height while the player car sits inside this object's box, and calls
 * SetCarGearTo1 on the main scene on entry when IsForceSpeedLow is set. Start wires a two-stage
 * performer, Near and Far, beginning in Far, and drives it every 0.3 s through Tick. Far's update
 * switches to Near when the car's collider bounds overlap this box, and Near's update switches
 * back once they stop overlapping. Entering Near saves the camera's current height and applies
 * CameraHeight; leaving Near restores the saved height.
 */
using UnityEngine;

public class CameraAdjust : MonoBehaviour
{
    public float CameraHeight = 8.0f;
    public bool IsForceSpeedLow;

    protected SmoothCamera mCarSmoothCamera;
    protected PlayerCar mCar;
    protected BoxCollider mCarCollider;
    protected MainScene mMainScene;

    /// <summary>
    /// Saved on Near entry and restored on exit, so the camera returns to whatever height it had
    /// before, not to a fixed value.
    /// </summary>
    protected float mLastCameraHeight;
    protected BoxCollider mMyCollider;
    protected StagePerformer mPerformer;

    void Start()
    {
        GameObject car = GameObject.Find("Art/CarPosition/PlayerCar");
        mCarSmoothCamera = Camera.main.gameObject.GetComponent<SmoothCamera>();
        mCar = car.GetComponent<PlayerCar>();
        mCarCollider = car.GetComponent<BoxCollider>();
        mMyCollider = this.gameObject.GetComponent<BoxCollider>();
        if (mMyCollider == null)
        {
            Debug.LogError("检查下名字为：" + this.gameObject.name + " 的相机调整节点是否存在boxcollider！！");
        }

        mMainScene = GameObject.Find("PBase").GetComponent<MainScene>();

        mMyCollider.isTrigger = true;

        mPerformer = new StagePerformer();
        mPerformer.Add("Near", OnNearEnter, OnNearUpdate, OnNearExit);
        mPerformer.Add("Far", OnFarEnter, OnFarUpdate, OnFarExit);
        mPerformer.SetNextStage("Far");

        // Because overlap is polled rather than reported by trigger events, a car crossing the box
        // can be noticed up to about 0.3 s late.
        this.InvokeRepeating("Tick", 0.3f, 0.3f);
    }

    private void Tick()
    {
        mPerformer.Update();
    }

    private bool IsIntersects()
    {
        // Compares world-space axis-aligned bounds, so a rotated box is tested as its enclosing
        // box.
        return mCarCollider.bounds.Intersects(mMyCollider.bounds);
    }

    protected void OnNearEnter(Stage stage)
    {
        mLastCameraHeight = mCarSmoothCamera.Height;
        mCarSmoothCamera.Height = this.CameraHeight;

        if (this.IsForceSpeedLow)
        {
            mMainScene.SetCarGearTo1();
        }
    }

    protected void OnNearUpdate(Stage stage)
    {
        if (!this.IsIntersects())
        {
            mPerformer.SetNextStage("Far");
        }
    }

    protected void OnNearExit(Stage stage)
    {
        mCarSmoothCamera.Height = mLastCameraHeight;
    }

    protected void OnFarEnter(Stage stage)
    {

    }

    protected void OnFarUpdate(Stage stage)
    {
        if (this.IsIntersects())
        {
            mPerformer.SetNextStage("Near");
        }
    }

    protected void OnFarExit(Stage stage)
    {

    }
}
