/*
 * Drives one customer who walks in, shows the goods they want, takes the item handed over and
 * walks away. Generate builds the character from a template, and the scene then calls Enter, then
 * Take, which ends by calling Leave. State goes Idle after creation, WaitGoods once the hint
 * bubble appears, and Leaving from the moment an item is taken. The caller reads that state to
 * decide whether to accept a drop. Each step reports its end through an EventNotify callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P013Character : Entity {
	
	public enum CharacterState {
		WaitGoods,	//等待客户物品
		Idle,		//客户拿到物品
		Leaving,	//客户离开
	}

	public string NeedGoods {
		get;
		set;
	}
	
	public CharacterState State {
		get;
		set;
	}
	
	protected GameObject mHintInfo = null;

	public static P013Character Generate(string goodsId,GameObject parent) {
		List<CharacterTemplate> list = CharacterTemplate.Lis("Player");
		// A random Player template is tried first. If it does not list this goods id, a random NPC
		// template is used instead, and that one is not checked.
		CharacterTemplate template = list[Random.Range(0,list.Count)];
		if(!template.NeedItem.Contains(goodsId)) {
			list = CharacterTemplate.Lis("NPC");
			template = list[Random.Range(0,list.Count)];
		}
		GameObject go = WJUtils.InstantiatePrefab(template.Path,parent);
		P013Character c = go.AddComponent<P013Character>();
		c.State = P013Character.CharacterState.Idle;
		c.NeedGoods = goodsId;

		// The rigidbody is kinematic, so physics never moves the character, but the body is still
		// there for the drag layer and for collisions.
		go.layer = LayerMask.NameToLayer("DragObjectCollider");
		Rigidbody rigidbody = go.AddComponent<Rigidbody>();
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		rigidbody.isKinematic = true;
		
		// go now points at the Clothes node. All of its children are hidden, then only the
		// template's cloth found under it is shown.
		go = WJUtils.FindGameObjectByNameInAllChildren(go,"Clothes");
		for(int it = 0;it < go.transform.childCount;it++) {
			go.transform.GetChild(it).gameObject.SetActive(false);
		}
		WJUtils.FindGameObjectByNameInAllChildren(go,template.Cloth).SetActive(true);
		return c;
	}

	protected void Awake() {
		// Every character starts 4 units behind its anchor. Enter walks it to the anchor's origin,
		// and Leave walks it back to this same spot.
		gameObject.transform.localPosition = new Vector3(0f,0f,-4f);
		State = CharacterState.Idle;
	}

	public delegate void EventNotify(P013Character sender);

	public void Enter(EventNotify onEnterOver,float delay) {
		PlayAnimation("Walk",WrapMode.Loop,0.1f,0.9f);
		TweenParms param = new TweenParms();
		param.Prop("localPosition",Vector3.zero);
		// delay postpones the start of the 3 s linear walk. The scene always passes 0.
		param.Delay(delay);
		param.Ease(EaseType.Linear);
		param.OnComplete(()=>{
			PlayAnimation("Idle",WrapMode.Loop,0.1f,0.9f);
			State = CharacterState.WaitGoods;
			//生成客户购物意图
			mHintInfo = WJUtils.InstantiatePrefab("UI/P013/Prefabs/GoodsHint");
			// The bubble's icon sprite is named after the goods id, and it stays next to the
			// Locator01 node through its BillBoard offset.
			WJUtils.FindGameObjectByNameInAllChildren(mHintInfo,"icon").GetComponent<UISprite>().spriteName = NeedGoods;
			BillBoard billBoard = mHintInfo.GetComponent<BillBoard>();
			billBoard.Target = WJUtils.FindGameObjectByNameInAllChildren(gameObject,"Locator01");
			billBoard.Offset = new Vector3(-0.8f,0.8f,0f);
			UIPanel panel = mHintInfo.GetComponent<UIPanel>();
			panel.alpha = 0f;
			HOTween.To(panel,0.3f,"alpha",1f);
			param = new TweenParms();
			param.Prop("localScale",Vector3.one);
			param.Ease(EaseType.EaseInOutBack);
			param.OnComplete(()=>{
				if(onEnterOver != null) {
					onEnterOver(this);
				}
			});
			HOTween.To(mHintInfo.transform,0.6f,param);
			// The bubble starts at 0.3 scale and grows to full size over 0.6 s, while it also
			// fades in over 0.3 s. onEnterOver fires only after the growth ends.
			mHintInfo.transform.localScale = Vector3.one * 0.3f;
		});
		HOTween.To(gameObject.transform,3f,param);

	}

	public void Take(GameObject go,EventNotify onLeaveOver) {
		// The drag, collider, recover and rigidbody components are removed so that neither the
		// player nor physics can move the item during its flight to the bubble.
		Object.Destroy(go.GetComponent<DragObject>());
		Object.Destroy(go.GetComponent<Collider>());
		Object.Destroy(go.GetComponent<RigidbodyRecover>());
		Object.Destroy(go.GetComponent<Rigidbody>());
		// Leaving is set straight away, so the scene ignores any further drops while the animation
		// runs.
		State = CharacterState.Leaving;
		go.AddComponent<RenderQueueAdjust>().RenderQueue = 6000;
		
		TweenParms param = new TweenParms();
		// The item flies to the bubble's world position over 0.6 s, then shrinks to nothing over
		// 0.3 s. Only after that do Leave start and the item get destroyed.
		param.Prop("position",mHintInfo.transform.position);
		param.Prop("rotation",Vector3.zero);
		param.Ease(EaseType.Linear);
		param.OnComplete(()=>{
			param = new TweenParms();
			param.Prop("localScale",Vector3.zero);
			param.Ease(EaseType.Linear);
			param.OnComplete(()=>{
				Leave(onLeaveOver);
				Object.Destroy(go);
			});
			HOTween.To(go.transform,0.3f,param);
		});
		HOTween.To(go.transform,0.6f,param);
	}

	public void Leave(EventNotify onLeaveOver) {
		State = CharacterState.Leaving;
		// This looping walk sound is stopped in the last callback, once the walk-out is done.
		Common.PlaySoundEffect("Common:005",0f,true);
		UIPanel panel = mHintInfo.GetComponent<UIPanel>();
		HOTween.To(panel,0.3f,"alpha",0);
		PlayAnimation("Happy",WrapMode.Loop,0.1f,0.9f);
		Common.PlaySoundEffect("P013:006");
		Common.PlaySoundEffect("P013:010");
		//吐出购物意图
		TweenParms param = new TweenParms();
		param.Prop("localScale",Vector3.one * 0.3f);
		param.Ease(EaseType.EaseInOutBack);
		param.OnComplete(()=>{
			Object.Destroy(mHintInfo);
			//移动！
			param = new TweenParms();
			// This tweens the scale to its own current value over 0.3 s, so the character just
			// pauses before turning around.
			param.Prop("localScale",gameObject.transform.localScale);
			param.OnComplete(()=>{
				PlayAnimation("Walk",WrapMode.Loop,0.1f,0.9f);
				// The character turns 180 degrees over 0.6 s while it walks back to z = -4 over 3
				// s.
				HOTween.To(gameObject.transform,0.6f,"localRotation",Quaternion.Euler(0f,180f,0f));
				param = new TweenParms();
				param.Prop("localPosition",new Vector3(0f,0f,-4f));
				param.Ease(EaseType.Linear);
				param.OnComplete(()=>{
					Common.StopSoundEffect("Common:005");
					if(onLeaveOver != null) {
						onLeaveOver(this);
					}
				});
				HOTween.To(gameObject.transform,3f,param);
			});
			HOTween.To(gameObject.transform,0.3f,param);
		});
		HOTween.To(mHintInfo.transform,0.6f,param);
	}

}
