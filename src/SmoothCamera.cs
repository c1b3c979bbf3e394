/*
 * Keeps the camera Height above and Distance behind the target along its yaw, looking at a point
 * Rise above it. Each LateUpdate eases height, yaw and distance toward their goals at the Advance
 * rates. Init snaps to the goal pose and seeds the eased yaw and distance.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class SmoothCamera : MonoBehaviour {
	protected float mLastRotateY;
	protected float mLastDistance;

	public float Height = 8.0f;
	public float Distance = 12.0f;
	public float HeightAdvance = 1.0f;
	public float AngleAdvance = 1.0f;
	public float DistanceAdvance = 3.0f;
	public GameObject Target;
	public float Rise;

	public void Init() {
		transform.position = Target.transform.position + Vector3.up.normalized * Height;
		transform.position -= Quaternion.Euler(0, Target.transform.rotation.eulerAngles.y, 0) * Vector3.forward * Distance;
		mLastRotateY = Target.transform.rotation.eulerAngles.y;
		
		transform.LookAt(Target.transform.position + Vector3.up.normalized * Rise);
		mLastDistance = Distance;
	}

	void LateUpdate () {
		if (!Target)
			return;

		// Scaling by deltaTime makes the easing frame-rate dependent in step size but not in
		// overall speed.
		mLastDistance = Mathf.Lerp(mLastDistance, Distance, Time.deltaTime * DistanceAdvance);

		float height = Target.transform.position.y + Height;
		// Eases the camera's absolute height, then turns it back into an offset from the target.
		height = Mathf.Lerp(transform.position.y, height, HeightAdvance * Time.deltaTime);
		height -= Target.transform.position.y;

		float rotateY = Target.transform.rotation.eulerAngles.y;
		rotateY = Mathf.LerpAngle(mLastRotateY, rotateY, AngleAdvance * Time.deltaTime);
		mLastRotateY = rotateY;

		transform.position =  Target.transform.position + Vector3.up.normalized * height;
		transform.position -= Quaternion.Euler(0, rotateY, 0) * Vector3.forward * mLastDistance;

		transform.LookAt(Target.transform.position + Vector3.up.normalized * Rise);
	}
}
