/*
 * Keeps all MissionP007 behaviour; only the reported type name, "P010", differs.
 */
using UnityEngine;

public class MissionP010 : MissionP007 {

    public override string GetTypeName() {
        return "P010";
    }
}
