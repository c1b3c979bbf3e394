/*
 * Moves a fire-truck ladder rig from drags on a DragItem. InitAll finds the drag item and seven
 * ladder parts by name, then hooks the touch events. Each move measures the offset from where the
 * touch began and turns it into a speed. By whichever drag axis is larger, it either yaws the base
 * together with the main camera or pitches the boom, which re-angles the stage and gun and slides
 * two sections. Limits are checked on current angles and positions before each step.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarLadderController : MonoBehaviour {

	public DragItem mCarDragObject;
	/// <summary>
	/// Filled in InitAll in fixed order and read by index: 0 car_ladder, 1 car_ladder_1, 2
	/// car_ladder_2, 3 car_ladder_3, 4 car_ladder_4, 5 car_stage, 6 fire_gun.
	/// </summary>
	private List <GameObject> carLadder = new List<GameObject> ();
	public float horizontalSpeed ;
	public float verticalSpeed ;
	public float carLadderMaxValue;
	public float carLadderMinValue;
	public float carLadder02MaxValue;
	public float carLadder02MinValue;
	public float carLadder03MaxValue;
	public float carLadder03MinValue;
	public float carLadder04MaxValue;
	public float carLadder04MinValue;
	public float fireGunValue;
	public float fireGunFactor;
	public float verticalFactor=50f;
	public float cameraFactor=100f;
	public float ladder02Fctor=300f;
	public GameObject fireFightPos;
	/// <summary>
	/// Set only at touch begin, so every move measures from the start of the touch, and the ladder
	/// turns faster the farther the finger travels.
	/// </summary>
	private Vector2 mLastTouchPos=Vector2.zero ;
	private Vector2 ladderSpeed =Vector2.zero;

	// Use this for initialization
	void Start () {
		InitAll ();
	}

	protected void InitAll() {
		mCarDragObject = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("Art"),"CarDragObject").GetComponent<DragItem>();
		carLadder.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("carBody"),"car_ladder"));
		carLadder.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("car_ladder"),"car_ladder_1"));
		carLadder.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("car_ladder"),"car_ladder_2"));
		carLadder.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("car_ladder"),"car_ladder_3"));
		carLadder.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("car_ladder_3"),"car_ladder_4"));
		carLadder.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("car_ladder_4"),"car_stage"));
		carLadder.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find("car_stage"),"fire_gun"));
		mCarDragObject.OnMoving += CarLadderMove;
		mCarDragObject.OnTouchEnd += CarLadderTouchEnd;
		mCarDragObject.OnTouchBegin += CarLadderTouchBegin;
	}

	protected bool CarLadderTouchBegin (DragObject obj) {
		mLastTouchPos = UICamera.currentTouch.pos;
		return false;
	}

	protected bool CarLadderTouchEnd (DragObject obj) {
		return false;
	}

	protected bool CarLadderMove (DragObject obj,Vector2 delta) {
		Vector2 newTouchPos=UICamera.currentTouch.pos;
		ladderSpeed =  newTouchPos-mLastTouchPos;
		ladderSpeed=WJUtils.Pixel2Ngui(ladderSpeed);
		// x is negated, then each component becomes its signed square root so large drags grow
		// less than linearly; an x offset of 16 becomes -16, then -4.
		ladderSpeed.x = -ladderSpeed.x;
		if (ladderSpeed.x > 0) {
			ladderSpeed.x = Mathf.Sqrt(ladderSpeed.x);
		}
		else{
			ladderSpeed.x = -Mathf.Sqrt(-ladderSpeed.x);
		}
		if (ladderSpeed.y > 0) {
			ladderSpeed.y = Mathf.Sqrt(Mathf.Abs(ladderSpeed.y));
		}
		else{
			ladderSpeed.y = -Mathf.Sqrt(Mathf.Abs(-ladderSpeed.y));
		}
			
		// One axis per event, chosen by the frame delta; ties go vertical. Only the magnitude of
		// the speed is passed on, and direction comes from the sign of delta.
		if (Mathf.Abs (delta.x)-Mathf.Abs (delta.y)>0) {
					LadderMoveHorizontal (delta, Mathf.Abs(ladderSpeed.x)*horizontalSpeed);
		} else {
					LadderMoveVertical (delta, Mathf.Abs(ladderSpeed.y)*verticalSpeed);
		}
		return false;
	}

	private void LadderMoveHorizontal(Vector2 delta,float speed) {
			if (delta.x > 0) {
				// Yaw is wrapped to -180..180, and the check runs before the step, so the base can
				// pass the limit by one step; at the limit the speed is 0 and nothing turns.
				if (NGUIMath.WrapAngle (carLadder [0].transform.localRotation.eulerAngles.y) > carLadderMaxValue) {
						RotateLadder (carLadder [3], Vector3.right, Space.World, 0.0f);
						RotateLadder (Camera.main.gameObject, Vector3.right, Space.World, 0.0f);
				} else {
						// With speed 60, cameraFactor 100 and a 0.02 s frame, the base turns 1.2
						// degrees and the camera 0.012.
						RotateLadder (Camera.main.gameObject, Vector3.up, Space.World, speed / cameraFactor);
						RotateLadder (carLadder [0], Vector3.up, Space.World, speed);
					}
			} else {
				if (NGUIMath.WrapAngle (carLadder [0].transform.localRotation.eulerAngles.y) > carLadderMinValue) {
						RotateLadder (Camera.main.gameObject, -Vector3.up, Space.World, speed / cameraFactor);
						RotateLadder (carLadder [0], -Vector3.up, Space.World, speed);
				} else {
						RotateLadder (Camera.main.gameObject, -Vector3.up, Space.World, 0.0f);
						RotateLadder (carLadder [0], -Vector3.up, Space.World, 0.0f);
					}
		}
	}

	private void LadderMoveVertical(Vector2 delta,float speed) {
			if (delta.y > 0) {
				if (NGUIMath.WrapAngle (carLadder [3].transform.localRotation.eulerAngles.x) < carLadder03MinValue) {
						RotateLadder (carLadder [3], -Vector3.right, Space.World, 0.0f);
					} else {
						RotateLadder (carLadder [3], -Vector3.right, Space.World, speed);
						// The stage takes the negated boom pitch so it counter-rotates; the gun
						// gets wrapped pitch times fireGunFactor minus fireGunValue, e.g. 20*2-10
						// = 30 degrees.
						carLadder [5].transform.localEulerAngles = new Vector3 (-carLadder [3].transform.localRotation.eulerAngles.x, 0, 0);
						carLadder [6].transform.localEulerAngles = new Vector3 (NGUIMath.WrapAngle (carLadder [3].transform.localRotation.eulerAngles.x) * fireGunFactor-fireGunValue, 0, 0);
						// Section 4 advances 0.1 per move event while at or under its max z, and
						// section 2 drops by pitch/ladder02Fctor (30/300 = 0.1), snapped to
						// carLadder02MaxValue if found above it.
						if (carLadder [4].transform.localPosition.z <= carLadder04MaxValue) {
								carLadder [4].transform.localPosition = new Vector3 (carLadder [4].transform.localPosition.x, carLadder [4].transform.localPosition.y, carLadder [4].transform.localPosition.z + 0.1f);
			if (carLadder[2].transform.localPosition.y>carLadder02MaxValue){
								carLadder [2].transform.localPosition=new Vector3(carLadder [2].transform.localPosition.x,carLadder02MaxValue,carLadder [2].transform.localPosition.z);
							}
							else{
								carLadder [2].transform.localPosition -= new Vector3 (0, NGUIMath.WrapAngle (carLadder [3].transform.localRotation.eulerAngles.x) / ladder02Fctor, 0);
							}
						} 

					}

			} else {
				// Mirror of the upward branch: turn about +right until pitch exceeds the max,
				// retract section 4 while at or above its min, raise section 2 with a clamp at its
				// min.
				if (NGUIMath.WrapAngle (carLadder [3].transform.localRotation.eulerAngles.x) > carLadder03MaxValue) {
						RotateLadder (carLadder [3], Vector3.right, Space.World, 0.0f);
				} else {
						RotateLadder (carLadder [3], Vector3.right, Space.World, speed);
						carLadder [5].transform.localEulerAngles = new Vector3 (-carLadder [3].transform.localRotation.eulerAngles.x, 0, 0);
						carLadder [6].transform.localEulerAngles = new Vector3 (NGUIMath.WrapAngle (carLadder [3].transform.localRotation.eulerAngles.x) * fireGunFactor-fireGunValue, 0, 0);
						if (carLadder [4].transform.localPosition.z >= carLadder04MinValue) {
								carLadder [4].transform.localPosition = new Vector3 (carLadder [4].transform.localPosition.x, carLadder [4].transform.localPosition.y, carLadder [4].transform.localPosition.z - 0.1f);

			    			if (carLadder[2].transform.localPosition.y<carLadder02MinValue){
							carLadder [2].transform.localPosition=new Vector3(carLadder [2].transform.localPosition.x,carLadder02MinValue,carLadder [2].transform.localPosition.z);
						    		} else {
				    		   carLadder[2].transform.localPosition += new Vector3 (0, NGUIMath.WrapAngle (carLadder [3].transform.localRotation.eulerAngles.x) / ladder02Fctor, 0);
							}

						} 
				}

			}

	}

	private void RotateLadder(GameObject ladder,Vector3 direction,Space space,float speed ) {
		// Multiplying by Time.deltaTime makes speed a rate in degrees per second.
		ladder.transform.Rotate (direction*Time.deltaTime*speed,space);
	}
}
