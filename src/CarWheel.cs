using UnityEngine;

public class CarWheel : MonoBehaviour
{
    public GameObject Car;
    public WheelCollider CarWheelCollider;
    float mRotation = 0.0f;

    void Update()
    {
        mRotation += CarWheelCollider.rpm * 6.0f * Time.deltaTime;
        transform.rotation = CarWheelCollider.transform.rotation * Quaternion.Euler(mRotation, CarWheelCollider.steerAngle, 0.0f);

        WheelHit hit;

        if (!CarWheelCollider.GetGroundHit(out hit))
        {
            Vector3 downPoint = CarWheelCollider.transform.TransformPoint(0.0f, -CarWheelCollider.radius - CarWheelCollider.suspensionDistance, 0.0f);
            Vector3 center = CarWheelCollider.transform.position;
            Vector3 vDir = (downPoint - center).normalized;
            RaycastHit[] rch = Physics.RaycastAll(center, vDir);

            if (rch.Length != 0)
            {
                Car.rigidbody.AddForceAtPosition(vDir * (rch[0].point - downPoint).magnitude * Car.rigidbody.mass * 10.0f, CarWheelCollider.transform.position);
                Debug.DrawLine(CarWheelCollider.transform.position, CarWheelCollider.transform.position + vDir * (rch[0].point - downPoint).magnitude * Car.rigidbody.mass * 10.0f, Color.red);
            }
        }
    }
}
