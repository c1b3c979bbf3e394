/*
 * Runs a one-character mission with a fire effect, both found by name at load and switched
 * together by SetVisiable. The unopened and completed entries hide the pair, and the opened entry
 * shows it with a looping Idle. While opened, each update eases the character toward the fire.
 * Entering the closing state switches to a looping Anxious, and each closing update eases it
 * toward the player's car instead, so the facing target follows the current state.
 */
using UnityEngine;
using Holoville.HOTween;

public class MissionP005 : Mission {

    //任务内元素
    protected Entity Character;
    protected GameObject FireEffect;

    protected override void MissionElementLoad() {
        base.MissionElementLoad();

        //查找角色，缓存角色，针对角色做脚本绑定
        Character = WJUtils.FindGameObjectByName(this.gameObject, "Character").AddComponent<Entity>();
        FireEffect = WJUtils.FindGameObjectByName(this.gameObject, "FireEffect");

        //检查Mission元素是否缺失
        if(Character == null || FireEffect == null)
            Debug.LogError("请仔细检查 Missions 节点下 [" + gameObject.name + "] 的部件是否正确！");
    }

    public override string GetTypeName() {
        return "P005";
    }

    protected void SetVisiable(bool visiable) {
        Character.gameObject.SetActive(visiable);
        FireEffect.SetActive(visiable);
    }

    protected override void OnUnopenedEnter(Stage stage) {
        base.OnUnopenedEnter(stage);
        SetVisiable(false);
    }

    protected override void OnOpenedEnter(Stage stage) {
        base.OnOpenedEnter(stage);
        SetVisiable(true);
        Character.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
    }

    protected override void OnOpenedUpdate(Stage stage) {
        base.OnOpenedUpdate(stage);
        //让播放动画的角色看向FireEffect
        Quaternion rotation;
        // Lerp by 0.1 per call shrinks a 60° gap to 54° and then about 48.6°, so the character
        // settles on the fire over several calls rather than snapping.
        rotation = Quaternion.LookRotation(FireEffect.transform.position - Character.transform.position);
        Character.transform.rotation = Quaternion.Lerp(Character.transform.rotation, rotation, 0.1f);
    }

    protected override void OnClosingEnter(Stage stage) {
        base.OnClosingEnter(stage);
        Character.PlayAnimation("Anxious", WrapMode.Loop, 0.1f, 0.9f);
    }

    protected override void OnClosingUpdate(Stage stage) {
        base.OnClosingUpdate(stage);
        //让播放动画的角色看向PlayerCar
        Quaternion rotation;
        rotation = Quaternion.LookRotation(Singleton<GameManager>.Instance.Car.transform.position - Character.transform.position);
        Character.transform.rotation = Quaternion.Lerp(Character.transform.rotation, rotation, 0.1f);
    }

    protected override void OnCompletedEnter(Stage stage) {
        base.OnCompletedEnter(stage);
        SetVisiable(false);
    }
}
