/*
 * Runs a scene mission with two characters, a tree and a collider, looked up by name under this
 * object when the elements load and cached in fields. The unopened and completed entries hide all
 * four through SetVisiable. The opened entry shows them and loops Idle on both characters. Every
 * closing update eases both characters toward the player's car, so loading must come first.
 */
using UnityEngine;
using Holoville.HOTween;

public class MissionP002 : Mission {

    //任务内元素
    protected Entity LeftCharacter;
    protected Entity RightCharacter;
    protected GameObject Tree;
    protected Collider Collider;

    protected override void MissionElementLoad() {
        base.MissionElementLoad();

        //查找角色，缓存角色，针对角色做脚本绑定
        LeftCharacter = WJUtils.FindGameObjectByName(this.gameObject, "Character01").AddComponent<Entity>();
        RightCharacter = WJUtils.FindGameObjectByName(this.gameObject, "Character02").AddComponent<Entity>();

        //查找树木，缓存树木
        Tree = WJUtils.FindGameObjectByName(this.gameObject, "Tree");

        //查找碰撞盒，缓存碰撞盒
        Collider = WJUtils.FindGameObjectByName(this.gameObject, "Collider").GetComponent<Collider>();

        //检查Mission元素是否缺失
        if(LeftCharacter == null || RightCharacter == null || Collider == null || Tree == null)
            Debug.LogError("请仔细检查 Missions 节点下 [" + gameObject.name + "] 的部件是否正确！");
    }

    public override string GetTypeName() {
        return "P002";
    }

    protected void SetVisiable(bool visiable) {
        LeftCharacter.gameObject.SetActive(visiable);
        RightCharacter.gameObject.SetActive(visiable);
        Tree.SetActive(visiable);
        Collider.gameObject.SetActive(visiable);
    }

    protected override void OnUnopenedEnter(Stage stage) {
        base.OnUnopenedEnter(stage);
        SetVisiable(false);
    }

    protected override void OnOpenedEnter(Stage stage) {
        base.OnOpenedEnter(stage);
        SetVisiable(true);
        LeftCharacter.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
        RightCharacter.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
    }

    protected override void OnClosingUpdate(Stage stage) {
        base.OnClosingUpdate(stage);
        //让播放动画的角色看向PlayerCar
        Quaternion rotation;
        // Each call turns the character a tenth of the way from its current rotation toward the
        // car, so the turn slows as it converges: a 90° gap becomes 81° after one call and about
        // 72.9° after two.
        rotation = Quaternion.LookRotation(Singleton<GameManager>.Instance.Car.transform.position - LeftCharacter.transform.position);
        LeftCharacter.transform.rotation = Quaternion.Lerp(LeftCharacter.transform.rotation, rotation, 0.1f);
        rotation = Quaternion.LookRotation(Singleton<GameManager>.Instance.Car.transform.position - RightCharacter.transform.position);
        RightCharacter.transform.rotation = Quaternion.Lerp(RightCharacter.transform.rotation, rotation, 0.1f);
    }

    protected override void OnCompletedEnter(Stage stage) {
        base.OnCompletedEnter(stage);
        SetVisiable(false);
    }

}
