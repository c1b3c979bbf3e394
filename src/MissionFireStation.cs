/*
 * A MissionP007 that uses the FireStation type name and template.
 */
using UnityEngine;
public class MissionFireStation : MissionP007
{
    public override string GetTypeName()
    {
        return "FireStation";
    }
}
