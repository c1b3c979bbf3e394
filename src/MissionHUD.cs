/*
 * A billboard label that shows, on every update, the target mission's type name, current state,
 * uniqueness flag and open probability, in colour-tagged text.
 */
using UnityEngine;
public class MissionHUD : BillBoard
{
    public Mission TargetMission;
    public UILabel Label;
    protected override void OnUpdate()
    {
        base.OnUpdate();
        Label.text =
            "[00ff00]Type: [00ffff]" + TargetMission.GetTypeName() + "\n" +
            "[00ff00]State: [00ffff]" + TargetMission.State.ToString() + "\n" +
            "[00ff00]IsUniqueness: [00ffff]" + TargetMission.CurrentMissionTemp.IsUniqueness + "\n" +
            "[00ff00]Probability: [00ffff]" + TargetMission.CurrentMissionTemp.Probability;
    }
}
