/*
 * Extends MissionP007 with a truck found among all descendants, and Show and Hide switch the truck
 * and the character together. Each override calls the MissionP007 hook first and then adds its own
 * calls, which take effect last. The unopened and completed entries hide both after P007 plays
 * Idle. The opened entry shows them and replaces Idle with a looping Anxious.
 */
using UnityEngine;
using Holoville.HOTween;

public class MissionP014 : MissionP007 {
    
    //任务内元素
    protected GameObject mTruck;

    public override string GetTypeName() {
        return "P014";
    }
    
    protected override void MissionElementLoad() {
        base.MissionElementLoad();
        mTruck = WJUtils.FindGameObjectByNameInAllChildren(gameObject, "truck");
        
    }

    protected void Show() {
        mTruck.SetActive(true);
        Character.gameObject.SetActive(true);
    }

    protected void Hide() {
        mTruck.SetActive(false);
        Character.gameObject.SetActive(false);
    }
    
    protected override void OnUnopenedEnter(Stage stage) {
        base.OnUnopenedEnter(stage);
        Hide();
    }

    protected override void OnOpenedEnter(Stage stage) {
        base.OnOpenedEnter(stage);
        Show();
        Character.PlayAnimation("Anxious", WrapMode.Loop, 0.1f, 0.9f);

        Quaternion rotation;
        rotation = Quaternion.Euler(0, 90, 0);
        HOTween.To(Character.transform, 0.15f, "localRotation", rotation);
    }

    protected override void OnClosingEnter(Stage stage) {
        base.OnClosingEnter(stage);
        Character.PlayAnimation("Call", 0.1f, 0.9f);
        // The base hook already subscribed its own handler, so Call's completion runs both. Each
        // handler unsubscribes itself and plays Idle.
        Character.OnAnimationCompleted += OnCallCompleted;
    }
    
    protected void OnCallCompleted() {
        Character.OnAnimationCompleted -= OnCallCompleted;
        Character.PlayAnimation("Idle", WrapMode.Loop, 0.1f, 0.9f);
    }
    
    protected override void OnClosingUpdate(Stage stage) {
        base.OnClosingUpdate(stage);
        Quaternion rotation;
        // This runs after the base hook's identical step, so each update applies 0.1 twice. The
        // remaining gap shrinks to 0.81 of itself, 19% per call.
        rotation = Quaternion.LookRotation(Singleton<GameManager>.Instance.Car.transform.position - Character.transform.position);
        Character.transform.rotation = Quaternion.Lerp(Character.transform.rotation, rotation, 0.1f);
    }

    protected override void OnCompletedEnter(Stage stage) {
        base.OnCompletedEnter(stage);
        Hide();
    }

}
