/*
 * Keeps all MissionP014 behaviour; only the reported type name, "P016", differs.
 */
using UnityEngine;
using Holoville.HOTween;

public class MissionP016 : MissionP014 {

    public override string GetTypeName() {
        return "P016";
    }
}
