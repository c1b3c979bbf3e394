/*
 * Each frame, places this object at Target plus Offset and turns it to face the same way as the
 * main camera.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    public GameObject Target;
    public Vector3 Offset = new Vector3(0, 3, 0);

    void Update()
    {
        OnUpdate();
    }

    protected virtual void OnUpdate()
    {
        transform.position = Target.transform.position + Offset;
        Vector3 targetPos = transform.position + Camera.main.transform.forward;
        transform.LookAt(targetPos);
    }
}
