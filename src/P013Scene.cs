/*
 * Runs a shop training page: the player drags goods to customers who each ask for one item.
 * InitItems keeps one random shelf panel, gathers the goods that remain, places four random goods
 * at the points and makes every item draggable with physics. InitCharacter then picks the first
 * customer's request, which is why it must come after InitItems. A matching item dropped near a
 * waiting customer completes a target and starts the handover. When the customer has left, a new
 * customer comes in until the number served reaches the training target.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P013Scene : PTraining {
	
	protected List<string> mItems;
	protected P013Character mCharacter;
	/// <summary>
	/// mItemCount counts the customers created so far, not the goods delivered.
	/// </summary>
	protected int mItemCount;


	// Use this for initialization
	protected override void SuperAwake () {
		base.SuperAwake();
	}
	
	protected override void SuperStart() {
		base.SuperStart();
	}

	protected override void InitGame() {
		base.InitGame();
		InitItems();
		InitBoxes();
		InitCharacter();
	}

	protected void InitCharacter() {
		GameObject go = GameObject.Find("CharacterPoint");
		if(go) {
			int random = Random.Range(0,mItems.Count);
			mCharacter = P013Character.Generate(mItems[random],go);
			// Removing the chosen name means no later customer asks for the same item.
			mItems.RemoveAt(random);
			mItemCount ++;
		}
	}
	
	protected void InitItems() {
		int remainIndex;
		int totalItemPanlCount = 3;
		// Random.Range with int arguments excludes the upper bound, so remainIndex is 1, 2 or 3.
		// The other two panels are removed.
		remainIndex = Random.Range(1,totalItemPanlCount + 1);
		GameObject go;
		for(int it = 1;it <= totalItemPanlCount;it++) {
			if(it == remainIndex) {
				continue;
			}
			go = GameObject.Find("Placed00" + it);
			// Destroy takes effect only at the end of the frame. Deactivating first hides the
			// panel's goods from the GameObject.Find calls below, because Find returns only active
			// objects.
			go.SetActive(false);
			Object.Destroy(go);
		}
		
		mItems = new List<string>();
		for(int it = 1;it <= 7;it ++) {
			string name = "Goods10" + it;
			if(GameObject.Find(name) != null) {
				mItems.Add("Goods10" + it);
			}
		}

		List<string> pointItems = new List<string>();
		for(int it = 1;it <= 5;it ++) {
			pointItems.Add("Goods00" + it);
		}
		for(int it = 1;it <= 4;it ++) {
			go = GameObject.Find("Points/Point00" + it);
			// Each pick is removed from pointItems, so the four points get four different goods
			// out of the five.
			int random = Random.Range(0,pointItems.Count);
			GameObject obj = Object.Instantiate(Resources.Load("Scene/P013/prefab/" + pointItems[random]) as GameObject) as GameObject;
			obj.transform.parent = go.transform;
			obj.transform.localPosition = Vector3.zero;
			// The instance is renamed to the prefab name so that GameObject.Find and the NeedGoods
			// comparison, which matches on sender.name, can both find it.
			obj.name = pointItems[random];
			mItems.Add(pointItems[random]);
			pointItems.RemoveAt(random);
		}
		//道具拖动
		for(int it = 0;it < mItems.Count;it++) {
			go = GameObject.Find(mItems[it]);
			RigidbodyDrag scp = go.AddComponent<RigidbodyDrag>();
			scp.NoTouchEffect = true;
			scp.OnJointMoving += this.OnJointMoving;
			scp.OnJointTouchBegin += this.OnTouchJointBegin;
			scp.OnJointTouchEnd += this.OnTouchJointEnd;
			scp.CloseDistane = 3f;
			scp.IsAutoBroken = false;
			scp.IsSprJoint = false;
			go.layer = LayerMask.NameToLayer("DragObjectCollider");
			go.AddComponent<RigidbodySound>().HitSoundId = "P013:009";
			RigidbodyRecover recover = go.AddComponent<RigidbodyRecover>();
			// Each item gets its own recover spot within ±2 units in x and ±0.5 units in z of
			// RecoverPos, plus a random rotation.
			recover.RecoverPos = GameObject.Find("RecoverPos").transform.position + new Vector3(Random.Range(-2f,2f),0f,Random.Range(-0.5f,0.5f));
			recover.RecoverRotation = new Vector3(Random.Range(0,360),Random.Range(0,360),Random.Range(0,360));
			Rigidbody rigidbody = go.GetComponent<Rigidbody>();
			if(rigidbody == null) {
				rigidbody = go.AddComponent<Rigidbody>();
				rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			}
		}
	}

	protected void InitBoxes() {
		for(int it = 0;it <= 4;it++) {
			GameObject go = GameObject.Find("Box_00" + it);
			if(go != null) {
				go.AddComponent<P013Box>();
			}
		}
	}

	protected void OpenBox(GameObject box) {
		TweenParms parms = new TweenParms();
		parms.Prop("localPosition",Vector3.up,true);
		parms.OnComplete(()=>{});
		HOTween.To(box.transform,0.3f,parms);
	}

	protected void SetAllChildColliderTrigger(GameObject go,bool enable) {
		Collider[] colliders = go.GetComponents<Collider>();
		for(int it = 0;it < colliders.Length;it ++) {
			colliders[it].isTrigger = enable;
		}
		for(int it = 0;it < go.transform.childCount;it ++) {
			SetAllChildColliderTrigger(go.transform.GetChild(it).gameObject,enable);
		}
	}

	protected void OnTouchJointBegin(RigidbodyDrag sender) {
		Common.PlaySoundEffect("P013:005");
		// Recovery is paused while an item is held and resumed when it is let go.
		sender.gameObject.GetComponent<RigidbodyRecover>().Stop();
	}

	protected void OnTouchJointEnd(RigidbodyDrag sender) {
		sender.gameObject.GetComponent<RigidbodyRecover>().Play();
	}
	
	protected void OnJointMoving(RigidbodyDrag sender) {
		if(mCharacter.NeedGoods == sender.name && mCharacter.State == P013Character.CharacterState.WaitGoods) {
			// The drop point is one unit above the character's origin. For example, an item at
			// that point plus (0, 0, 1.5) is 1.5 away, which is under 2, so it is accepted.
			if((sender.transform.position - mCharacter.transform.position - Vector3.up).magnitude < 2f) {
				sender.RemoveJoint();
				mCharacter.Take(sender.gameObject,(character)=>{
					int random = Random.Range(0,mItems.Count);
					// With a target count of 3, InitCharacter makes the count 1 and the first two
					// deliveries raise it to 2 and 3. After the third delivery no new customer is
					// created.
					if(mItemCount >= OnNotifyGetTrainingTargetCount()) {
					} else {
						mItemCount ++;
						// The new customer is placed under the same anchor as the one who left,
						// and then the old one is destroyed.
						mCharacter = P013Character.Generate(mItems[random],character.transform.parent.gameObject);
						Object.Destroy(character.gameObject);
						mItems.RemoveAt(random);
						Common.PlaySoundEffect("Common:005",0f,true);
						mCharacter.Enter((s)=>{
							Common.StopSoundEffect("Common:005");
						},0f);
					}
				});
				// The target counts at the moment of the handover, before the take and leave
				// animations have run.
				CompleteGameTarget();	
			}
		}
	}

	protected override PageNumber GetPageNum() {
		return PageNumber.P013;
	}

	protected override void OnNotifyTrainingStart () {
		base.OnNotifyTrainingStart();
		Common.PlaySoundEffect("Common:005",0f,true);
		// The walk-in sound loops until the first customer's hint bubble has finished appearing.
		mCharacter.Enter((s)=>{
			Common.StopSoundEffect("Common:005");
		},0f);
	}
}
