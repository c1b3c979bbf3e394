/*
 * Runs a three-stage mini game. A saw slides in and shakes until the player drags it into cut
 * triggers, and two cuts drop three tree parts. The saw then leaves and the camera moves so each
 * part can be dragged into a randomly assigned slot. InitGame must find every object and hook
 * every event before MoveToCutTree sets isStartGame; CutTree ignores cuts that arrive before that.
 * Update clamps every part's position each frame, and bLimitMove picks which box applies. When
 * AddTree has counted three placed parts, GameOver plays the cleanup effect, walks the generated
 * player along a path, turns the workers and completes the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Path;

public class P002Scene:PBase
{
	private DragObject mDragSaw;
	/// <summary>
	/// Counts CutTree calls, including calls made before isStartGame. The second call drops the
	/// middle part and sends the saw away, and P002Trigger reads it to decide whether to show the
	/// next hint.
	/// </summary>
	public int CutNum;
	/// <summary>
	/// 0 before any cut, 1 after a "right" cut, 2 after any other cut; the saw and trigger handlers
	/// choose which hints to show from it.
	/// </summary>
	public int cutTreeID;
	public int triggerIndex;
	
	private GameObject fireMan;
	private GameObject workerMan01;
	private GameObject workerMan02;
	private GameObject treePlacePos;
	private HOPath fireManToCenterPath;
	public ParticleEmitter treeCutEffect;
	/// <summary>
	/// Index i holds hinderTreePart(i+1), so a part's list index is its ID minus one.
	/// </summary>
	private List<GameObject> treeParts=new List<GameObject>();
	private List<GameObject> treePartPos=new List<GameObject>();
	
	private Dictionary<string,GameObject> TreeNameMap = new Dictionary<string, GameObject>();
	/// <summary>
	/// Maps each part to its ID, 1 to 3.
	/// </summary>
	private Dictionary<GameObject,int> TreeIDMap = new Dictionary<GameObject, int>();
	/// <summary>
	/// Maps a part's ID minus one to the slot it must be dropped into.
	/// </summary>
	private Dictionary<int,GameObject> TreePosIDMap = new Dictionary<int, GameObject>();
	private Dictionary<GameObject,bool> BLimitTreePartIDMap=new Dictionary<GameObject, bool>();
	/// <summary>
	/// True while a part is confined to the small box in LimitMoveTreePart; set false when the part
	/// snaps toward its slot.
	/// </summary>
	private List<bool> bLimitMove=new List<bool>();
	/// <summary>
	/// Parts placed so far; reaching 3 starts GameOver.
	/// </summary>
	private int CurrentTreeNum;
	private bool isStartGame;
	private FingerPromptObject mFingerPrompt;
	[HideInInspector]
	public GameObject tips01;
	[HideInInspector]
	public GameObject tips02;
	private GameObject moveCutTreePos;
	private GameObject cleanPos;
	
	protected Sequence seqMachineTool;
	protected override void SuperAwake()
	{
		base.SuperAwake();
	}
	
	// Use this for initialization
	protected override void SuperStart ()
	{
		base.SuperStart();
	}
	
	protected override void InitGame ()
	{
		base.InitGame ();
		// Order matters here. TreePartPlacePos indexes treePartPos, which InitTreePart fills, and
		// MoveToCutTree needs the saw and workers found first.
		InitAll();
		TreePartPlacePos();
		mFingerPrompt=new FingerPromptObject();
		MoveToCutTree();
	}
	
	private void InitAll()
	{
		InitSaw();
		InitWorkerMan();
		InitPath();
		InitTrigger();
		InitTreePart();
		InitFireMan();
	}
	
	
	protected void InitTrigger()
	{
		treePlacePos=GameObject.Find("TreePlacePos").FindGameObjectByNameInAllChildren("Center");
		tips01=GameObject.Find("Art").FindGameObjectByNameInAllChildren("Tips01");
		tips02=GameObject.Find("Art").FindGameObjectByNameInAllChildren("Tips02");
		cleanPos=GameObject.Find("Art").FindGameObjectByNameInAllChildren("CleanPos");
	}
	
	protected void InitSaw()
	{
		// The saw is the cutting drag handle, and its touch start and end drive the blade
		// animation, sound, shake and hints.
		mDragSaw = GameObject.Find("Art").FindGameObjectByNameInAllChildren("Saw").GetComponent<DragItem>();
		mDragSaw.OnTouchBegin+=TouchSawStart;
		mDragSaw.OnTouchEnd+=TouchSawEnd;
		
		// The child mesh gets an Entity so its "Take 001" animation can be played and stopped
		// later.
		mDragSaw.transform.FindChild("Saw").gameObject.AddComponent<Entity>();
	}
	
	protected void InitPath()
	{
		fireManToCenterPath=GameObject.Find("Art").FindGameObjectByNameInAllChildren("HeroToCenterPath").GetComponent<HOPath>();
	}
	
	protected void InitWorkerMan()
	{
		workerMan01=GameObject.Find("Mission_02").FindGameObjectByNameInAllChildren("CH_Worker01");
		workerMan01.AddComponent<Entity>();
		
		workerMan02=GameObject.Find("Mission_02").FindGameObjectByNameInAllChildren("CH_Worker02");
		workerMan02.AddComponent<Entity>();
	}
	
	protected void InitFireMan()
	{
		GameObject refPos=GameObject.Find("Art").FindGameObjectByNameInAllChildren("FireManPos");;
		fireMan = Singleton<GameManager>.Instance.GeneratePlayer(refPos).gameObject;

	}
	
	protected void InitTreePart()
	{
		// Parts are found by name, 1 to 3. Each starts kinematic with its DragItem disabled;
		// MoveCameraToMoveCutTreePos enables all three after both cuts.
		for (int i = 1; i <= 3; i++)
		 {
			treeParts.Add(GameObject.Find("Mission_02").FindGameObjectByNameInAllChildren("hinderTreePart"+i));
			treeParts[i-1].GetComponent<Rigidbody>().isKinematic=true;
			treeParts[i-1].GetComponent<Rigidbody>().AddForce(Vector3.down,ForceMode.Impulse);
			treeParts[i-1].AddComponent<DragItem>();
			treeParts[i-1].GetComponent<DragItem>().TouchEffectPositionBy=Vector3.zero;
			treeParts[i-1].GetComponent<DragItem>().TouchEffectRotationBy=Vector3.zero;
			treeParts[i-1].GetComponent<DragItem>().TouchEffectScaleBy=Vector3.zero;
			treeParts[i-1].GetComponent<DragItem>().OnTouchBegin+=TreePartMoveBegin;
			treeParts[i-1].GetComponent<DragItem>().OnTouchEnd+=TreePartTouchEnd;
			treeParts[i-1].GetComponent<DragItem>().OnMoving+=TreePartTouchMoving;
			
			treeParts[i-1].GetComponent<DragItem>().enabled=false;
			TreeNameMap.Add("hinderTreePart"+i,treeParts[i-1]);
			TreeIDMap.Add(treeParts[i-1],i);

			// Slot P0i is listed in the same order as part i; TreePartPlacePos decides which slot
			// each part actually targets.
			treePartPos.Add(GameObject.Find("TreePlacePos").FindGameObjectByNameInAllChildren("P0"+i));
			bLimitMove.Add(true);
			BLimitTreePartIDMap.Add(treeParts[i-1], bLimitMove[i-1]);

		}
	}
	
	protected void TreePartPlacePos()
	{
		// Each value indexes the three slots, so it must lie in 0 to 2; entry i becomes the target
		// slot of part ID i+1.
		int[] arr=ArrayRandomNoRepeatElement(3,3);
		for (int i = 0; i < arr.Length; i++)
		{
			TreePosIDMap.Add(i, treePartPos[arr[i]]);
		}
	}

	void Update ()
	{
		// Runs every frame for all three parts, so positions stay clamped whether drag or physics
		// moved them.
		LimitAllTreePart();
	}

	protected void LimitAllTreePart()
	{
		for (int i = 1; i <= 3; i++)
		{
			LimitMoveTreePart(treeParts[i-1], bLimitMove[i-1]);
		}
	}
	
	protected void LimitMoveTreePart(GameObject tree,bool bLimit)
	{
			if(bLimit)
			{
				// Fires when a part is pushed past x -5 while above y 2, or above y 5. The part
				// then drops under physics, and WaitForMove turns its drag back on 1.3 s later.
				// Example: a part dragged to (-4.8, 2.5, -98) trips the check and is clamped to
				// (-5, 2.5, -98).
				if(tree.GetComponent<DragItem>()&&(tree.transform.position.x>-5f&&tree.GetComponent<DragItem>()&&tree.transform.position.y>2f)||tree.transform.position.y>5f)
				{
					tree.GetComponent<DragItem>().enabled=false;
					tree.GetComponent<Rigidbody>().isKinematic=false;

					StartCoroutine(WaitForMove(tree));
				}
				// Locked parts stay inside x -11.5..-5, y 0.3..5, z -102..-95.
				tree.transform.position=new Vector3(Mathf.Clamp(tree.transform.position.x,-11.5f,-5f),Mathf.Clamp(tree.transform.position.y,0.3f,5f),Mathf.Clamp(tree.transform.position.z,-102f,-95f));
			}
			else
			{
				// Released parts use a wider box: x -8..5, y -0.1..6, z -105..-90.
				tree.transform.position=new Vector3(Mathf.Clamp(tree.transform.position.x,-8f,5),Mathf.Clamp(tree.transform.position.y,-0.1f,6f),Mathf.Clamp(tree.transform.position.z,-105f,-90f));
			}
	}
	
	protected IEnumerator WaitForMove(GameObject tree)
	{
		yield return new WaitForSeconds(1.3f);
		tree.GetComponent<DragItem>().enabled=true;
	}
	
	protected void MoveToCutTree()
	{
		RandomBehavior();
		workerMan01.GetComponent<Entity>().PlayAnimation("Idle",WrapMode.Loop,0.9f,0.9f);
		workerMan02.GetComponent<Entity>().PlayAnimation("Idle",WrapMode.Loop,0.9f,0.9f);
		ShowMachine();
		// Only from here on does CutTree act on reported cuts.
		isStartGame=true;
	}
	
	/// <summary>
	/// Both workers loop idle, and their completion handlers return them to idle after each
	/// one-shot Smile. Worker 1 first smiles at 5 s and worker 2 at 8 s, then each repeats every 5
	/// s.
	/// </summary>
	protected void RandomBehavior()
	{
		workerMan01.GetComponent<Entity>().PlayAnimation("Idle",WrapMode.Loop,0.9f,0.9f);
		workerMan01.GetComponent<Entity>().OnAnimationCompletedWithName+=Worker01SmilePlayIdle;
		workerMan02.GetComponent<Entity>().OnAnimationCompletedWithName+=Worker02SmilePlayIdle;
		workerMan02.GetComponent<Entity>().PlayAnimation("Idle",WrapMode.Loop,0.9f,0.9f);
		InvokeRepeating("Worker01Smile",5f, 5f);
		InvokeRepeating("Worker02Smile",8f, 5f);
	}
	
	protected void Worker01SmilePlayIdle(string name,Entity entity)
	{
		entity.PlayAnimation("Idle",WrapMode.Loop,0.9f,0.9f);
	}
	
	protected void Worker02SmilePlayIdle(string name,Entity entity)
	{
		entity.PlayAnimation("Idle",WrapMode.Loop,0.9f,0.9f);
	}

	protected void Worker01Smile()
	{

		workerMan01.GetComponent<Entity>().PlayAnimation("Smile",WrapMode.Once,0.9f,0.9f);
	}
	
	protected void Worker02Smile()
	{
		workerMan02.GetComponent<Entity>().PlayAnimation("Smile",WrapMode.Once,0.9f,0.9f);
	}

	
	protected void MoveCameraToMoveCutTreePos()
	{

		moveCutTreePos=GameObject.Find("Art").FindGameObjectByNameInAllChildren("MoveCutTreePos");
		// When the camera arrives, all three parts become draggable and the finger prompt points
		// from the first part to the drop point.
		MoveCamera(Camera.main,Camera.main.gameObject,moveCutTreePos,()=>
		          {
			foreach (var item in treeParts) 
			{
				item.GetComponent<DragItem>().enabled = true;
			}
			mFingerPrompt.ShowPromptObjectToObject(treeParts[0], treePlacePos, new Vector3(0.06f,-0.07f,0),new Vector3(0.06f,-0.08f,0),0.6f);
			});
	}
	
	protected void RotateWorker(GameObject worker,float angle)
	{
		worker.GetComponent<Entity>().PlayAnimation("Walk",WrapMode.Loop,0.9f,0.9f);
		TweenParms parms = new TweenParms();
		// Turns the worker by angle degrees about Y over 1 s. Only workerMan02's tween plays the
		// shared smiles, mood boxes and sound, so the reward runs once even though both workers
		// turn.
		parms.Prop("rotation", worker.transform.localEulerAngles+new Vector3(0,angle,0)).OnComplete(()=>{
			if(worker!=workerMan02)return;
			workerMan01.GetComponent<Entity>().PlayAnimation("Smile",WrapMode.Once,0.9f,0.9f);
			workerMan02.GetComponent<Entity>().PlayAnimation("Smile",WrapMode.Once,0.9f,0.9f);
			Moodbox.ShowMoodbox(workerMan01,MoodType.moodGood);
			Moodbox.ShowMoodbox(workerMan02,MoodType.moodGood);
			Common.PlaySoundEffect("P002:011");
			});
		HOTween.To(worker.transform, 1, parms);
	}
	
	private void BoyMove(GameObject boy, HOPath path,float time)
	{
		boy.GetComponent<Entity>().PlayAnimation("Walk",WrapMode.Loop,0.9f,0.9f);
		TweenParms parms = new TweenParms();
		// Follows the path nodes while facing the direction of travel for time seconds, then
		// returns to idle.
		parms.Prop("position", path.MakePlugVector3Path().OrientToPath()).OnComplete(()=>{
			boy.GetComponent<Entity>().PlayAnimation("Idle",WrapMode.Loop,0.9f,0.9f);
		});
		HOTween.To(boy.transform, time, parms);
	}
	
	
	protected void ShowMachine()
	{
		// Drag stays off while the saw slides 20 units along z over 1 s. On arrival it is
		// re-enabled, and the idle shake starts 1 s later and repeats every 5 s.
		mDragSaw.enabled=false;
		TweenParms parms = new TweenParms();
		Invoke("PlayShowToolSound",0.5f);//延时播放出现的声音
		parms.Prop("position", mDragSaw.transform.transform.position+new Vector3(0f,0f,20f)).OnComplete(()=>{
			mDragSaw.enabled=true;
			InvokeRepeating("ShakeMachine",1f, 5f);
			Common.PlaySoundEffect("P002:003");
		});
		HOTween.To(mDragSaw.transform, 1f, parms);
	}
	
	private void PlayShowToolSound()
	{
		Common.PlaySoundEffect("P002:002");
	}
	
	public void CutTree(string name)
	{
		// Incremented before the isStartGame check, so early calls still count toward the
		// second-cut test.
		CutNum++;
		if(!isStartGame)return;
		// Example: a "right" cut sets cutTreeID to 1 and drops part 1. A later "left" cut sets it
		// to 2 and drops part 3, and because it is the second cut it also drops part 2 and removes
		// the saw.
		if(name=="right")
		{
			cutTreeID=1;
			Common.PlaySoundEffect("P002:006");
			StartCoroutine(TreeDown("hinderTreePart1"));
		}
		else
		{
			cutTreeID=2;
			Common.PlaySoundEffect("P002:006");
			StartCoroutine(TreeDown("hinderTreePart3"));
		}
		if (CutNum==2) 
		{
			Common.PlaySoundEffect("P002:007");
			Common.PlaySoundEffect("P002:007_01");
			StartCoroutine(TreeDown("hinderTreePart2"));
			Common.StopSoundEffect("P002:004");
			Invoke("DisShowMachine",1f);

		}
	}
	
	private void DisShowMachine()
	{
		// Stops the blade and drag, waits 0.5 s, and slides the saw 20 units back along z over 2
		// s. It then ends the idle shake and moves the camera so the parts can be dragged.
		mDragSaw.gameObject.transform.FindChild("Saw").GetComponent<Entity>().animation.Stop("Take 001");
		mDragSaw.enabled=false;
		TweenParms parms = new TweenParms();
		parms.Delay(0.5f);
		parms.Prop("position", mDragSaw.transform.transform.position+new Vector3(0f,0f,-20f));
		parms.OnComplete(()=>{
			Common.PlaySoundEffect("P002:008");
			CancelInvoke("ShakeMachine");
			MoveCameraToMoveCutTreePos();
		});
		HOTween.To(mDragSaw.transform, 2, parms);
	}
	
	
	
	private IEnumerator TreeDown(string name)
	{
		Common.StopSoundEffect("P002:005");
		treeCutEffect.emit=false;
		// Both saw colliders stay off for the 2 s fall, so the saw raises no new trigger contacts
		// meanwhile.
		mDragSaw.gameObject.GetComponent<BoxCollider>().enabled=false;
		mDragSaw.gameObject.transform.FindChild("Saw").GetComponent<BoxCollider>().enabled=false;
		yield return new WaitForSeconds(0.5f);
		// TreeNameMap needs an exact hinderTreePartN name; any other key throws
		// KeyNotFoundException.
		TreeNameMap[name].GetComponent<Rigidbody>().isKinematic=false;
		TreeNameMap[name].gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0,-0.1f,0),ForceMode.Impulse);
		yield return new WaitForSeconds(1.5f);
		mDragSaw.gameObject.GetComponent<BoxCollider>().enabled=true;
		mDragSaw.gameObject.transform.FindChild("Saw").GetComponent<BoxCollider>().enabled=true;
	}
	
	public void AddTree()
	{
		// Called from TreePartTouchMoving as soon as a part's snap tween starts; the third call
		// starts GameOver.
		CurrentTreeNum++;
		if (CurrentTreeNum==3) 
		{
			StartCoroutine(GameOver());
		}
	}

	private IEnumerator GameOver()
	{
	Common.PlaySoundEffect("Common:012");
		// The cleanup particles emit for 0.5 s. After 1.2 s the player walks the path for 3 s
		// while the camera moves, and CompleteGame runs 2 s after the 3 s wait, about 6.2 s from
		// the start.
		ParticleControl pc = ParticleControl.Generate(cleanPos,Vector3.zero,"Tree_clean");
		pc.IsAutoDestroy=true;
		pc.EmitTime=0.5f;
		yield return new WaitForSeconds(1.2f);
		BoyMove(fireMan,fireManToCenterPath,3);
		MoveCameraToEndPos();
		yield return new WaitForSeconds(3f);
		Invoke("CompleteGame",2f);
		yield return null;
	}
	
	protected void MoveCameraToEndPos()
	{
		GameObject camEndPos=GameObject.Find("Art").FindGameObjectByNameInAllChildren("CamEndPos");
		MoveCamera(Camera.main,Camera.main.gameObject,camEndPos,()=>
		          {
			RotateWorker(workerMan01,25f);
			RotateWorker(workerMan02,23f);
			});
	}


	//进入时移动的树
	private bool TreePartMoveBegin(DragObject obj)
	{
		// Lifts the touched part toward the camera by finding the nearest hit on a collider named
		// DragObjectCollider and tweening the part there in 0.15 s.
		DragItem item = obj as DragItem;
		mFingerPrompt.HidePrompt();
		item.gameObject.GetComponent<Rigidbody>().isKinematic=true;
		Common.PlaySoundEffect("P002:009");
		// point starts at the world origin, so a hit is kept only if it is nearer the camera than
		// the origin; with no such hit, the part heads to the origin.
		Vector3 point=Vector3.zero;
		Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
		RaycastHit[] raycastHit = Physics.RaycastAll(ray);
		foreach (RaycastHit hit in raycastHit) 
		{
			if (hit.transform.gameObject != this.gameObject&& hit.transform.gameObject.name == "DragObjectCollider")//如果检测到了的不是自己，且检测的物体名称是“DragObjectCollider”
			{   
				if((Camera.main.transform.position-hit.point).magnitude <(Camera.main.transform.position-point).magnitude)//求出最近那个点
				{
					point=hit.point;
				}
			}
		}
		// The 2-unit shift toward the camera is applied to whichever point was chosen.
		point += (Camera.main.transform.position-point).normalized*2f;//再偏离2米，确保能结合起来物体
		// Running tweens on the part are killed first so an earlier move does not fight this one.
		HOTween.Kill(item.transform);
		HOTween.To(item.transform,0.15f,"position",point);
		return false;
	}
	
	private bool TreePartTouchEnd(DragObject obj)
	{
		DragItem item = obj as DragItem;
		// On release, physics resumes and a unit impulse pushes the part along +z.
		item.gameObject.GetComponent<Rigidbody>().isKinematic=false; 
		item.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.forward,ForceMode.Impulse);

		return true;
		
	}
	
	//移动
	private bool TreePartTouchMoving(DragObject obj,Vector2 delta)
	{
		DragItem item = obj as DragItem;
		// A snap happens only while dragging rightward within 400 screen units of treePlacePos.
		// Example: part ID 2 tweens to TreePosIDMap[1] and clears bLimitMove[1], so the wider
		// clamp applies.
		if (delta.x>0&&WJUtils.QueryDistanceInScreen(item.gameObject,treePlacePos)<400) 
		{
			item.enabled=false; 
			bLimitMove[TreeIDMap[item.gameObject]-1]=false;
			TweenParms parms = new TweenParms(); 
			parms.Prop("position", TreePosIDMap[(TreeIDMap[item.gameObject]-1)].transform.position);
			parms.OnComplete(()=>{
				// Parenting to the slot makes the part follow the slot's transform afterwards.
				item.transform.parent=TreePosIDMap[(TreeIDMap[item.gameObject]-1)].transform;
				Common.PlaySoundEffect("P002:010");
				});
			HOTween.To(item.transform, 1.5f, parms);
			// Counted now rather than on tween completion, so the third placement starts GameOver
			// while that part is still moving.
			AddTree();
		}
		return false;
	}
	
	//锯
	private bool TouchSawStart(DragObject obj)
	{
		DragItem item = obj as DragItem;
		// Stops further scheduled shakes while the saw is held; a sequence already playing runs
		// out.
		CancelInvoke("ShakeMachine");
		// Shows hints for the sides still uncut: 0 shows both, 1 only tips02, 2 only tips01.
		switch (cutTreeID) 
		{
		case 0:
			ShowTip(tips01);
			ShowTip(tips02);
			break;
		case 1:
			ShowTip(tips02);
			break;
		case 2:
			ShowTip(tips01);
			break;
		default:
			break;
		}
		item.gameObject.transform.FindChild("Saw").GetComponent<Entity>().PlayAnimation("Take 001",WrapMode.Loop,0.9f,0.9f);
		Common.PlaySoundEffect("P002:004");
		return false;
	}
	
	private bool TouchSawEnd(DragObject obj)
	{
		DragItem item = obj as DragItem;
		// Release restarts the idle shake after 1 s, turns off the cut particles, stops the blade
		// and its sound, and hides both hints.
		InvokeRepeating("ShakeMachine",1f, 5f);
		treeCutEffect.emit=false;
		item.gameObject.transform.FindChild("Saw").GetComponent<Entity>().animation.Stop("Take 001");
		HideTip(tips01);
		HideTip(tips02);
		Common.StopSoundEffect("P002:004");
		return false;
	}
	
	protected void ShakeMachine()
	{
		// Yoyos between the current local position and an offset of (0.08, 0.05, 0.06). Setting
		// loops to 8 replaces the infinite count, giving eight 0.08 s loops. Each call starts from
		// wherever the saw is at that moment.
		seqMachineTool = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
		seqMachineTool.Append(HOTween.To(mDragSaw.gameObject.transform, 0.08f, new TweenParms().Prop("localPosition",mDragSaw.gameObject.transform.localPosition + new Vector3(0.08f, 0.05f, 0.06f))));
		seqMachineTool.loops = 8;
		seqMachineTool.Play();
	}

    public void ShowTip(GameObject tip)
	{
		// Fades to opaque white in 0.3 s; HideTip fades to alpha 0, so hints are hidden by
		// transparency rather than deactivation.
		HOTween.To(tip.renderer.material, 0.3f, "color", Color.white);
	}
	
	public void HideTip(GameObject tip)
	{
		HOTween.To(tip.renderer.material, 0.3f, "color", new Color(1,1,1,0));
	}


	/// <summary>
	/// Gets the number of the page.
	/// </summary>
	/// <returns>The page number.</returns>
	protected override PageNumber GetPageNum()
	{
		return PageNumber.P002;
	}
}
