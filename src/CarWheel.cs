/*
 * Spins and steers the wheel mesh to match a WheelCollider. When the collider reports no ground
 * contact, it pulls the car toward the ground found by a raycast below the wheel.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour
{
    public GameObject Car;
    public WheelCollider CarWheelCollider;
    float mRotation = 0.0f;

    void Update()
    {
        // rpm times 6 gives degrees per second (360 degrees over 60 seconds), so 100 rpm adds 600
        // degrees each second.
        mRotation += CarWheelCollider.rpm * 6.0f * Time.deltaTime;
        transform.rotation = CarWheelCollider.transform.rotation * Quaternion.Euler(mRotation, CarWheelCollider.steerAngle, 0.0f);

        WheelHit hit;

        if (!CarWheelCollider.GetGroundHit(out hit))
        {
            // The wheel's lowest reach is the radius plus the suspension travel below the collider
            // centre, in the collider's local space.
            Vector3 downPoint = CarWheelCollider.transform.TransformPoint(0.0f, -CarWheelCollider.radius - CarWheelCollider.suspensionDistance, 0.0f);
            Vector3 center = CarWheelCollider.transform.position;
            Vector3 vDir = (downPoint - center).normalized;
            RaycastHit[] rch = Physics.RaycastAll(center, vDir);
            //射线结果无序且含本车碰撞体：取最近的其他实体碰撞点作为地面
            Collider[] own = Car.GetComponentsInChildren<Collider>();
            RaycastHit ground = new RaycastHit();
            float groundDis = float.MaxValue;
            foreach (RaycastHit h in rch)
            {
                float dis = (h.point - center).magnitude;
                if (!h.collider.isTrigger && System.Array.IndexOf(own, h.collider) < 0 && dis < groundDis)
                {
                    groundDis = dis;
                    ground = h;
                }
            }

            if (groundDis < float.MaxValue)
            {
                // The force points along vDir, toward the ground, and equals the gap between the
                // ground hit and the wheel's reach times mass times 10: a 0.5 gap on mass 1000
                // gives 5000.
                Car.rigidbody.AddForceAtPosition(vDir * (ground.point - downPoint).magnitude * Car.rigidbody.mass * 10.0f, CarWheelCollider.transform.position);
                Debug.DrawLine(CarWheelCollider.transform.position, CarWheelCollider.transform.position + vDir * (ground.point - downPoint).magnitude * Car.rigidbody.mass * 10.0f, Color.red);
            }
        }
    }
}
