/*
 * Runs the rescue scene as a chain of tween and animation callbacks, each step starting the next.
 * The ladder is dropped within 30 screen units of its trigger, and the firefighter climbs through
 * cclimb_001, 002 and 003. The camera then moves to the operating view and the food tray appears.
 * Each food piece dragged near the cat is eaten and counted; after the third, strokes add to
 * touchTime until the cat jumps, rides down with the firefighter and walks to the boy. Food
 * colliders are turned off while a piece is being eaten and turned on again when Eat_02 ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Examples;
using Holoville.HOTween;

public class P004Scene : P003Scene {

	/// <summary>
	/// Gets an Entity in InitAll, whose animation-complete events go to CatAnimationCompleted.
	/// </summary>
	GameObject Cat;
	GameObject CatFood; 
	/// <summary>
	/// The cat's own drag component; the stroke handlers are attached to it only after the third
	/// piece is eaten.
	/// </summary>
	DragObject TouchCatObj;

	/// <summary>
	/// Reparented under fireMan in InitAll so it follows him; the cat is parented to it for the
	/// ride down.
	/// </summary>
	GameObject catFireManPos;
	Holoville.HOTween.Path.HOPath HeroDownPath;

	/// <summary>
	/// Holds catFood_01, catFood_02 and catFood_03 in that order; index 0 is the piece the finger
	/// prompt starts from.
	/// </summary>
	List<GameObject> pieceCatFood = new List<GameObject>();

	private GameObject eatEffect;
	private GameObject touchCatEffect;
	private	GameObject mouthPos;
	private GameObject catLovePos;


	/// <summary>
	/// Never reset, so strokes from separate touches add up; with touchNeedTime 3, the purr sound
	/// starts after 1.5 s of stroking and the cat is freed after 3 s.
	/// </summary>
	float touchTime = 0;
	public float touchNeedTime = 3;

	/// <summary>
	/// Counts eaten pieces; only the third ends the feeding step.
	/// </summary>
	int FeedFoodNum = 0;

	public P004Scene()
	{
	}

	protected override void SuperAwake ()
	{
		base.SuperAwake ();
	}
	
	protected override void SuperStart ()
	{
		base.SuperStart ();
	}

	protected override void InitGame ()
	{
		base.InitGame ();
	}
	
	protected override void InitAll ()
	{
		Cat = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("Art"), "mission_cat");
		Cat.AddComponent <Entity>();
		Cat.GetComponent<Entity> ().OnAnimationCompletedWithName += CatAnimationCompleted;

		CatFood = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("Art"), "catFood");
		TouchCatObj = Cat.GetComponent<DragObject> ();
		for(int i = 1; i <=3; i++)
		{
			// GameObject.Find sees only active objects, so the pieces are looked up under
			// "catFood" before CatFood is deactivated below.
			pieceCatFood.Add(WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("catFood"), "catFood_0" + i));
			pieceCatFood[i-1].GetComponent <DragItem> ().OnGoBack 	   += this.PieceCatFoodGoBack;
			pieceCatFood[i-1].GetComponent <DragItem> ().OnTouchBegin  += this.PieceCatFoodBegin;
			pieceCatFood[i-1].GetComponent <DragItem> ().OnTouchEnd    += this.PieceCatFoodEnd;	
			pieceCatFood[i-1].GetComponent <DragItem> ().OnMoving    += this.PieceCatFoodMoving;		
		}
		// Stays hidden until ShowCatFood runs, after the camera reaches the operating view.
		CatFood.SetActive(false);

		//初始化路线
		InitPath ();
		InitFireMan();

		catFireManPos = WJUtils.FindGameObjectByName (GameObject.Find ("FireManPos"), "CatPos01");
		catFireManPos.transform.parent = fireMan.transform;
		HeroDownPath = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("Path"), "DownPath").GetComponent<Holoville.HOTween.Path.HOPath> ();	
		InitPlayerCar();
		InitEffect ();
	}

	protected void InitEffect ()
	{
		mouthPos = WJUtils.FindGameObjectByNameInAllChildren (GameObject.Find ("mission_cat"), "MouthPos");
		// Autodestruct and emission are off so the same emitter can be switched on and off for
		// every piece.
		eatEffect = NGUITools.AddChild(mouthPos, Resources.Load("Particles/cat_eat/cat_eat") as GameObject);
		eatEffect.GetComponent<ParticleAnimator>().autodestruct = false;
		eatEffect.particleEmitter.emit = false;

		catLovePos = WJUtils.FindGameObjectByName (Cat, "CatLovePos");
		touchCatEffect = NGUITools.AddChild(catLovePos, Resources.Load("Particles/cat_touch/cat_touch") as GameObject);
		touchCatEffect.particleEmitter.emit = false;

	}
	
	protected override void GameStart()
	{
		base.GameStart ();
		Cat.GetComponent<Entity> ().PlayAnimation ("Fear",WrapMode.Loop,0.1f,0.9f);
		Common.PlaySoundEffect ("P004:002");
	}
	
	public override void ToolPosOK ()
	{
		// Both the drag flag and the component are turned off so the ladder can't be moved again
		// once PlaceLadder runs.
		mDragLadder.CanDragMove = false;
		mDragLadder.enabled = false;
		PlaceLadder ();
	}
	
	protected override bool OnTouchLadderBegin(DragObject sender)
	{
		base.OnTouchLadderBegin (sender);
		mArrowPrompt3D.Show(LadderTrigger,new Vector3(0,-1.1f,0.2f));
		return false;
	}
	
	protected override bool OnTouchLadderMoving(DragObject sender, Vector2 delta)
	{
		LimitLadderMove ();
		// Disabling the sender stops further moving events, so PlaceLadder runs only once per
		// drop.
		if (WJUtils.QueryDistanceInScreen (sender.gameObject, LadderTrigger) < 30)
		{
			sender.enabled = false;
			PlaceLadder();
		}
		return false;
	}
	
	protected override void ClimbeUp()
	{
		// The walk sound repeats every 0.5 s until the cclimb_003 completion cancels it.
		InvokeRepeating ("PlayWalkSound", 0.1f, 0.5f);
		TweenParms parms = new TweenParms ();
		parms.Prop ("position", HeroUpPath.MakePlugVector3Path ())
			.OnComplete (delegate
		                      {
			fireMan.GetComponent<Entity> ().PlayAnimation ("cclimb_003",WrapMode.Once,0.1f,0.9f);
			MoveCameraToSave ();
		});
		// The 2 s climb follows HeroUpPath; at its end, cclimb_003 plays and the camera move leads
		// to ShowCatFood.
		HOTween.To (fireMan.transform, 2f, parms);
	}

	protected override void FireManAnimationCompleted (string name,Entity entity)
	{
		if (name == "cclimb_001")
		{
			entity.GetComponent<Entity>().PlayAnimation("cclimb_002",WrapMode.Loop,0.1f,0.9f);
			ClimbeUp ();
		}
		if (name == "cclimb_002")
		{
			// WaitForClimbe003 is invoked by name one second after the loop's completion event.
			Invoke ("WaitForClimbe003", 1);
		}
		if (name == "cclimb_003")
		{
			fireMan.GetComponent<Entity> ().PlayAnimation ("Idle",WrapMode.Loop,0.1f,0.9f);
			CancelInvoke("PlayWalkSound");
		}

		//帮猫下树
		if (name == "Handup")
		{
			// The same descent is also started from MoveCatToFireMan.
			FireManMoveDown();
		}
	}
	
	protected override void MoveCameraToSave()
	{
		// When the camera reaches CamOperatingPos, the food tray is shown.
		MoveCamera (Camera.main,CamLadderPos , CamOperatingPos, delegate {
			ShowCatFood();
		}, 1.2f,0.6f,1f);
	}

	protected override void MoveCameraReturnToLadder()
	{
		TweenParms parms = new TweenParms();
		// Position (one unit below CamLadderPos) and rotation share one 2 s tween.
		parms.Prop ("position", CamLadderPos.transform.position+new Vector3(0,-1,0))
			.OnComplete(
			delegate {
		});
		parms.Prop ("rotation", CamLadderPos.transform.rotation);
		
		HOTween.To(Camera.main.transform, 2f, parms);	
	}

	protected override void MoveCameraToLadder()
	{
		MoveCamera (Camera.main, CamEndPos , CamLadderPos, delegate {
			// Once the camera is at the ladder, the trigger is hidden and the climb coroutine
			// begins.
			LadderTrigger.SetActive(false);
			canMoveLong = true;
			BoyFaceTree();
			StartCoroutine(FireManClimbTree());
		}, 1.2f,0.6f,1f);
	}

	private void MoveCatToFireMan()
	{
		TweenParms parms = new TweenParms();
		parms.Prop ("position", catFireManPos.transform.position);
		// After 0.6 s the cat is parented to catFireManPos, so it rides with the firefighter
		// during the 3 s descent started below.
		HOTween.To(Cat.transform, 0.6f,parms.OnComplete(delegate {
			Cat.transform.parent = catFireManPos.transform;
			RotateCat(90,delegate {
			});
			MoveCameraReturnToLadder();
			Cat.GetComponent<Entity> ().PlayAnimation ("Stay",WrapMode.Once,0.1f,0.9f);
			FireManMoveDown();
		}));
	}

	//帮猫下树
	private void FireManMoveDown()
	{
		InvokeRepeating ("PlayWalkSound", 0.1f, 0.5f);
		// Handup02 loops for the whole descent; RotateFireMan runs when the path ends.
		fireMan.GetComponent<Entity> ().PlayAnimation ("Handup02",WrapMode.Loop,0.1f,0.9f);
		TweenParms parms = new TweenParms();
		parms.Prop("position", HeroDownPath.MakePlugVector3Path())
			.OnComplete(delegate {
			RotateFireMan(90);
		});
		HOTween.To(fireMan.transform, 3f, parms);	
	}

	private void RotateCat(float angle,TweenDelegate.TweenCallback call)
	{
		TweenParms parms = new TweenParms();
		// The angle is added to the current local Y rotation, so each call is relative; the two
		// 90° calls in the sequence turn the cat 180° in total.
		parms.Prop ("localEulerAngles", Cat.transform.localEulerAngles + new Vector3(0,angle,0));
		parms.OnComplete(call);
		HOTween.To(Cat.transform,1,parms);
	}

	private void RotateFireMan(float angle)
	{
		Cat.GetComponent<Entity> ().PlayAnimation ("Jump_02",WrapMode.Once,0.1f,0.9f);
		// At speed 0, Jump_02 is held on its first frame while the firefighter turns. Speed 1 is
		// restored after the cat's own turn, and CatJumpToGround follows 0.3 s later.
		Cat.GetComponent<Entity>().AnimationSpeed = 0;
		TweenParms parms = new TweenParms();
		parms.Prop("rotation", 
		                          fireMan.transform.localEulerAngles + new Vector3(0,angle,0))
			.OnComplete(delegate {
				RotateCat(90,delegate {
				Common.PlaySoundEffect("P004:011");
				Cat.GetComponent<Entity> ().AnimationSpeed = 1;
				CancelInvoke("PlayWalkSound");
				Invoke ("CatJumpToGround",0.3f);
			});
		});
		HOTween.To(fireMan.transform, 0.5f, parms);	
	}

	private void CatJumpToGround()
	{
		fireMan.GetComponent<Entity> ().PlayAnimation ("Idle",WrapMode.Loop,0.1f,0.9f);
		GameObject catPos = WJUtils.FindGameObjectByName (GameObject.Find ("FireManPos"), "CatPos02");		
		// The cat is reparented to CatPos02 before its 0.6 s move there, so it no longer follows
		// the firefighter.
		Cat.transform.parent = catPos.transform;
		TweenParms parms = new TweenParms();
		parms.Prop("position", catPos.transform.position)
			.OnComplete(delegate {
				// The follow-ups are staggered: the cat walks at 0.2 s, the voice line plays at 1
				// s and the firefighter walks at 1.2 s.
				Invoke ("CatMoveToBoy",0.2f);
				Invoke ("FireManMoveToBoy",1.2f);
				Invoke ("WaitPlay",1f);
			});
		HOTween.To (Cat.transform, 0.6f, parms);
	}

	void WaitPlay()
	{
		Common.PlaySoundEffect ("P004:014");
	}

	private void CatMoveToBoy()
	{
		Common.PlaySoundEffect ("P004:023");
		// The camera rides on the cat during the 3.5 s walk and goes back under Art on arrival.
		Camera.main.transform.parent = Cat.transform;
		Cat.GetComponent<Entity> ().PlayAnimation ("Walk",WrapMode.Loop,0.1f,0.9f);
		TweenParms parms = new TweenParms();
		// The cat stops 1.2 units along x from the boy and the firefighter at 2.5, so the two
		// don't end up in the same spot.
		parms.Prop("position",Boy.transform.position+new Vector3(1.2f,0,0)).OnComplete(delegate {
			Camera.main.transform.parent = GameObject.Find ("Art").transform;
			Cat.GetComponent<Entity> ().PlayAnimation ("Play_cat_01",WrapMode.Loop,0.1f,0.9f);
			Common.PlaySoundEffect ("P004:012");
		});
		HOTween.To (Cat.transform, 3.5f, parms);
	}

	protected override void FireManMoveToBoy() 
	{
		InvokeRepeating ("PlayWalkSound", 0.1f, 0.5f);
		fireMan.GetComponent<Entity> ().PlayAnimation ("Walk",WrapMode.Loop,0.1f,0.9f);
		TweenParms parms = new TweenParms();
		parms.Prop("position", Boy.transform.position+new Vector3(2.5f,0,0))
			.OnComplete(delegate {
			CancelInvoke("PlayWalkSound");
			Boy.GetComponent<Entity> ().PlayAnimation ("Happy",WrapMode.Once,0.1f,0.9f);
			fireMan.GetComponent<Entity> ().PlayAnimation ("Idle",WrapMode.Loop,0.1f,0.9f);
			Moodbox.ShowMoodbox(Boy, MoodType.moodGood);
			// The scene ends three seconds after the boy reacts.
			Invoke ("CompleteGame",3f);
			Common.PlaySoundEffect ("P004:015");
		});
		HOTween.To (fireMan.transform, 2f, parms);
	}

	private void ShowCatFood()
	{
		Invoke ("PlayCatFoodSound",1);
		CatFood.SetActive (true);
		GameObject endPos = new GameObject();
		endPos = WJUtils.FindGameObjectByNameInAllChildren (Cat,"MouthPos");
		// The colliders stay off during the 2 s grow-and-move tween, so no piece can be grabbed
		// mid-animation.
		foreach(GameObject go in pieceCatFood)
		{
			go.GetComponent<MeshCollider>().enabled = false;
		}
		
		TweenParms parms = new TweenParms();
		parms
			.Prop ("position", new Vector3(7.3f,2.47f,114.5f))
			.OnComplete (delegate {
			// The prompt points from the first piece to the cat's mouth.
			mFingerPrompt.ShowPromptObjectToObject(pieceCatFood[0],endPos,Vector3.zero,Vector3.zero, 0.6f);
			foreach(GameObject go in pieceCatFood)
			{
				go.GetComponent<MeshCollider>().enabled = true;
			}
			Common.PlaySoundEffect ("P004:006");
		}).Prop("localScale", CatFood.transform.localScale+new Vector3(0.5f,0.5f,0.5f));
		
		HOTween.To (CatFood.transform, 2f, parms);
	}

	private void PlayCatFoodSound()
	{
		Common.PlaySoundEffect ("P004:007");
	}


	
	private bool PieceCatFoodGoBack(DragObject obj)
	{
		return false;
	}
	
	private bool PieceCatFoodEnd(DragObject obj)
	{
		return false;
	}
	
	private bool PieceCatFoodBegin(DragObject obj)
	{
		// Touching any piece hides the finger prompt.
		mFingerPrompt.HidePrompt ();
		Common.PlaySoundEffect ("P004:008");
		return false;
	}
	
	private bool PieceCatFoodMoving(DragObject obj, Vector2 delta)
	{
		// MoveFoodToCat turns off this piece's drag and all food colliders, so the 220-unit
		// trigger fires once per piece.
		if (WJUtils.QueryDistanceInScreen (obj.gameObject, Cat) < 220)
		{
			MoveFoodToCat(obj.gameObject);
		}
		return false;
	}
	
	private void MoveFoodToCat(GameObject food)
	{
		TweenParms parms = new TweenParms();
		// One parms object serves both tweens: 1 s to the mouth, then the same parms gets a 0.3 s
		// delay and a shrink to 0.1 scale over 0.6 s, which hides and counts the piece.
		parms.Prop("position", mouthPos.transform.position);
		// The food colliders stay off until Eat_02 completes, which turns them back on in
		// CatAnimationCompleted.
		CanDragAllFood (false);
		food.GetComponent<DragObject> ().enabled = false;
		parms.OnComplete(delegate {
			Common.PlaySoundEffect ("P004:009");
			Cat.GetComponent<Entity> ().PlayAnimation ("Eat_02",WrapMode.Once,0.1f,0.9f);
			eatEffect.GetComponent<ParticleEmitter>().emit = true;
			parms.Delay(0.3f);
			parms.Prop("localScale", new Vector3(0.1f,0.1f,0.1f)).OnComplete(delegate {
				food.SetActive(false);
				eatEffect.GetComponent<ParticleEmitter>().emit = false;
				FeedCatComplete();
			});
			HOTween.To(food.transform, 0.6f,parms);
		});
		HOTween.To(food.transform, 1f,parms);

	}

	int jumpID;
	private void CatAnimationCompleted (string name, Entity sender)
	{
		if (name == "Jump_01")
		{
			switch(jumpID)
			{
			case 1:
				break;
			case 2:
				break;
			}
		}
		if (name == "Jump_02")
		{
		}
		if (name == "Eat_01")
		{
			Cat.GetComponent<Entity> ().PlayAnimation ("Fear",WrapMode.Loop,0.1f,0.9f);


		}

		// The remaining pieces become grabbable only after the eat animation ends.
		if (name == "Eat_02")
		{
			CanDragAllFood(true);
			Cat.GetComponent<Entity> ().PlayAnimation ("Fear",WrapMode.Loop,0.1f,0.9f);
		}

		if(name == "Touch")
		{
			// A Touch that ends before enough stroking sends the cat back to Fear; after the
			// threshold it is left alone for Jump_01.
			if(touchTime < touchNeedTime)
			{
				Cat.GetComponent<Entity> ().PlayAnimation ("Fear",WrapMode.Loop,0.1f,0.9f);
			}
		}
	}

	private void FeedCatComplete()
	{
		FeedFoodNum++;
		// On the third piece, the prompt shows a 0.3-unit leftward stroke 0.38 above the cat's
		// origin. The tray sinks 10 units over 5 s, the stroke handlers are attached and
		// CatTrigger is destroyed.
		if(FeedFoodNum == 3)
		{
			GameObject fingerStartPos = new GameObject();
			GameObject fingerEndPos = new GameObject();
			fingerStartPos.transform.position = Cat.transform.position + new Vector3(0,0.38f,0);
			fingerEndPos.transform.position = Cat.transform.position + new Vector3(-0.3f,0.38f,0);
			mFingerPrompt.ShowPromptObjectToObject(fingerStartPos, fingerEndPos, Vector3.zero,Vector3.zero, 0.6f);
			TweenParms parms = new TweenParms();
			parms.Prop("position", CatFood.transform.position+new Vector3(0,-10,0)).OnComplete(delegate {

			});
			TouchCatObj.OnMoving += this.TouchCatMoving;
			TouchCatObj.OnTouchEnd += this.TouchCatEnd;
			HOTween.To (CatFood.transform,5f, parms);
			Destroy(GameObject.Find("CatTrigger"));
		}
	}

	/// <summary>
	/// Reverses ShowCatFood: moves the tray to a fixed point, shrinks it by 0.5 per axis and then
	/// deactivates it.
	/// </summary>
	private void DisShowCatFood()
	{
		TweenParms parms = new TweenParms();
		parms.Prop ("position", new Vector3(5.3f,0,112.5f))
			.OnComplete (delegate {
			CatFood.SetActive(false);
		}).Prop ("localScale", CatFood.transform.localScale-new Vector3(0.5f,0.5f,0.5f));
		HOTween.To(CatFood.transform, 2f,parms);
	}
	private bool TouchCatEnd(DragObject obj)
	{
		// Lifting the finger stops the hearts; the cat goes back to Fear unless the stroke goal
		// was reached.
		touchCatEffect.particleEmitter.emit = false;
		if(touchTime < touchNeedTime)
		{
			Cat.GetComponent<Entity>().PlayAnimation("Fear",WrapMode.Loop,0.1f,0.9f);
		}
		
		return false;
	}
	
	private bool TouchCatMoving(DragObject obj, Vector2 delta)
	{
		DragItem dragItem = obj as DragItem;
		RecordTouchCatTime ();
		if(touchTime > touchNeedTime/2 && !Common.IsPlaySoundEffect("P004:010"))
		{
			Common.PlaySoundEffect("P004:010");
		}
		if(touchTime > touchNeedTime)
		{
			// Disabling the drag item stops further stroke events, so the jump and the 3 s
			// MoveCatToFireMan invoke happen once.
			dragItem.enabled = false;
			touchCatEffect.particleEmitter.emit = false;
			Cat.GetComponent<Entity>().PlayAnimation("Jump_01", WrapMode.Once, 0.1f, 0.9f);
			Invoke("MoveCatToFireMan",3);
			return false;
		}
		// Below the threshold, each move event keeps the heart effect going.
		ShowTouchCatEffect ();
		return false;
	}

	//抚摸小猫出现爱心
	private void ShowTouchCatEffect()
	{
		 
		touchCatEffect.particleEmitter.emit = true;
		Vector3 rayHit;
		rayHit = new Vector3();
		Ray ray = Camera.main.ScreenPointToRay(UICamera.currentTouch.pos);
		// Of the hits on objects named mission_cat, this keeps the one nearest the camera. rayHit
		// starts at the world origin, so a hit replaces it only if it is closer to the camera than
		// the origin.
		foreach(RaycastHit hit in Physics.RaycastAll(ray))
		{
			if(hit.transform.gameObject != this.gameObject)
			{
				if(hit.transform.gameObject.name == "mission_cat")
				{
					if(((Camera.main.transform.position - hit.point).magnitude)<((Camera.main.transform.position - rayHit).magnitude))
					{
						rayHit = hit.point;
					}
				}
			}
		}
		// The point is pulled 2 units toward the camera so the hearts appear in front of the cat's
		// surface.
		rayHit = rayHit+((Camera.main.transform.position - rayHit).normalized * 2);//矫正点
		HOTween.To(catLovePos.transform,0.1f,"position",rayHit);
		
		// Touch restarts only when it isn't playing; its completion event checks touchTime.
		if(!Cat.GetComponent<Entity>().animation.IsPlaying("Touch"))
		{
			mFingerPrompt.HidePrompt();
			Cat.GetComponent<Entity>().PlayAnimation("Touch",WrapMode.Once,0.1f,0.9f);
			Common.PlaySoundEffect("P004:010");
		}		
	}
	private void RecordTouchCatTime()
	{
		 // Adds one frame's time for each move event.
		 touchTime += Time.deltaTime;
	}

	private void WaitForJump01()
	{
		Cat.GetComponent<Entity>().PlayAnimation("Jump_01", WrapMode.Once, 0.1f, 0.9f);
	}

	private void WaitForJump02()
	{
		Cat.GetComponent<Entity>().PlayAnimation("Jump_02", WrapMode.Once, 0.1f, 0.9f);
	}

	/// <summary>
	/// The pieces are grabbed through their MeshColliders, so toggling them turns dragging on or
	/// off; destroyed entries are skipped.
	/// </summary>
	public void CanDragAllFood(bool bCanDrag)
	{
		if(bCanDrag)
		{
			foreach(GameObject food in pieceCatFood)
			{
				if(food!=null)
				{
					food.GetComponent<MeshCollider>().enabled = true;
				}
			}
		}
		else
		{
			foreach(GameObject food in pieceCatFood)
			{
				if(food!=null)
				{
					food.GetComponent<MeshCollider>().enabled = false;
				}
			}
		}
	}
	protected override PageNumber GetPageNum ()
	{
		return PageNumber.P004;
	}
}
