/*
 * Runs a two-stage fire-fighting scene. InitGame builds everything, then flies the camera in,
 * swings the car ladder, starts the car's water gun and enables CarLadderController. When every
 * big fire is out, the camera moves to the small fires, where holding the forest machine sprays
 * them. When those are out, the machine backs away, the camera returns to the big-fire spot, the
 * viewers cheer and CompleteGame is invoked. Each stage's FlushingController raises a per-fire
 * event and an all-done event. The per-fire handlers use the ID dictionaries to map a fire back to
 * its spawn point, and six random animal viewers idle and cheer on a timer.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class P009Scene : PBase
{
	/// <summary>
	/// Both controllers are added as components on their water-gun particle objects in
	/// InitBigWaterGun and InitSmallWaterGun, so they are null until those run.
	/// </summary>
	protected FlushingController mBigFireController;
	protected FlushingController mSmallFireController;
	
	private ParticleSystem mBigWaterGun;
	private ParticleSystem mSmallWaterGun;

	private GameObject bigFireCamPos;
	private GameObject smallFireCamPos;
	
	private GameObject forestFlushMachine;
	private GameObject playerCar;
	
	private GameObject zoomPos; // First camera fly pos
	private GameObject ladder01; // The First turntable
	private GameObject fireMan;
	
	private GameObject fireDonePos;//火灭掉的地方
	
	List<GameObject> allBigFirePos = new List<GameObject>();
	List<GameObject> allSmallFirePos = new List<GameObject>();
	List<GameObject> viewersPos = new List<GameObject>();
	List<GameObject> viewers = new List<GameObject>();
	
	/// <summary>
	/// Maps each spawned fire object to its 1-based slot number, so allBigFirePos[id - 1] gives the
	/// spawn point for its put-out effect; the small-fire map works the same way.
	/// </summary>
	Dictionary<GameObject, int> BigFirePosIDMap = new Dictionary<GameObject, int>();
	Dictionary<GameObject, int> SmallFirePosIDMap = new Dictionary<GameObject, int>();
	
	/// <summary>
	/// Holds the most recent shake sequence; ShakeMachine replaces it with a new one on every call.
	/// </summary>
	private Sequence seqMachineTool;
	
	#region Base Method
	protected override void SuperAwake()
	{
		base.SuperAwake();
		
	}
	
	protected override void SuperStart()
	{
		base.SuperStart();
	}
	
	protected override void InitGame()
	{
		base.InitGame();
		
		InitAll();
		// Runs after InitAll because the intro uses the ladder, car and big water gun that InitAll
		// looks up.
		ZoomToFireFighting();
	}

	#endregion
	
	#region Inits
	
	protected void InitAll()
	{
		// Order matters: the machine and car must be found before their water guns are attached
		// under them, and the guns must exist before the fire inits, which use the controllers the
		// guns add.
		InitCameraPos();
		InitMachine();
		
		InitPlayerCar();
		InitBigWaterGun();
		InitSmallWaterGun();
		
		InitBigFire();
		InitSmallFire();
		
		InitFireMan();
		
		InitViewers();
	}
	
	
	private void InitCameraPos()
	{
		smallFireCamPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("SmallFire"), "SmallFireFightingPos");
		bigFireCamPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("BigFire"), "BigFireFightingPos");
		zoomPos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("Art"), "ZoomPos");
		fireDonePos = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("Art"), "FireDonePos");
	}
	
	private void InitMachine()
	{
		forestFlushMachine = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("Art"), "forest_ex");
		forestFlushMachine.gameObject.AddComponent<Entity>();
		
		forestFlushMachine.GetComponent<DragItem>().OnTouchBegin += TouchMachineBegin;
		forestFlushMachine.GetComponent<DragItem>().OnTouchEnd += TouchMachineEnd;
	}

	private void InitBigWaterGun()
	{
		GameObject go = WJUtils.FindGameObjectByNameInAllChildren(playerCar, "WaterPos");
		// The AutoDestructParticleSystem component is removed and the system stopped straight
		// away, so the gun stays in place and idle until ZoomToFireFighting calls Play.
		mBigWaterGun = AutoDestructParticleSystem.Generate (go, "Particles/watergun/watergun", true);
		mBigWaterGun.transform.localPosition = Vector3.zero;
		Destroy (mBigWaterGun.gameObject.GetComponent<AutoDestructParticleSystem>());
		mBigWaterGun.Stop ();
		
		mBigFireController = mBigWaterGun.gameObject.AddComponent<FlushingController>();
		mBigWaterGun.gameObject.GetComponent<FlushingController>().OnAllFireFightingCompleted += OnBigFireFightingOver;
	}
	
	protected void InitSmallWaterGun()
	{
		GameObject go = WJUtils.FindGameObjectByNameInAllChildren(forestFlushMachine, "WaterPos");
		mSmallWaterGun = AutoDestructParticleSystem.Generate (go, "Particles/spray/spray", true);
		mSmallWaterGun.transform.localPosition = Vector3.zero;
		Destroy (mSmallWaterGun.gameObject.GetComponent<AutoDestructParticleSystem>());
		mSmallWaterGun.Stop ();
		
		mSmallFireController = mSmallWaterGun.gameObject.AddComponent<FlushingController>();
		mSmallWaterGun.gameObject.GetComponent<FlushingController>().OnAllFireFightingCompleted += OnSmallFireFightingOver;
	}
	
	private void InitViewers()
	{
		// Fills slots P01 to P06; the int Random.Range(1, 7) yields 1 to 6, so each case adds
		// exactly one viewer and viewers[i - 1] always lines up with viewersPos[i - 1].
		for(int i = 1; i <= 6; i ++)
		{
			viewersPos.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("ViewersPos"), "P0"+i));
			
			int ranID = UnityEngine.Random.Range(1, 7);
			
			switch(ranID)
			{
			case 1:
				viewers.Add(Instantiate(Resources.Load("Entity/prefab/CH_Tortoise")) as GameObject);
				break; 
			case 2:
				viewers.Add(Instantiate(Resources.Load("Entity/prefab/CH_Bunny")) as GameObject);
				break;
			case 3:
				viewers.Add(Instantiate(Resources.Load("Entity/prefab/CH_Raccon")) as GameObject);
				break;
			case 4:
				viewers.Add(Instantiate(Resources.Load("Entity/prefab/CH_Cat")) as GameObject);
				break;
			case 5:
				viewers.Add(Instantiate(Resources.Load("Entity/prefab/CH_Dog")) as GameObject);
				break;
			case 6:
				viewers.Add(Instantiate(Resources.Load("Entity/prefab/CH_Monkey")) as GameObject);
				break;
			} 
			
			viewers[i-1].transform.parent = viewersPos[i-1].transform;
			viewers[i-1].AddComponent<Entity>();
			viewers[i-1].transform.localPosition = Vector3.zero;
			viewers[i-1].transform.localEulerAngles = Vector3.zero;
			viewers[i-1].name = "Viewers0"+i;
			
			viewers[i-1].GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop , 0.9f ,0.9f);
			
			viewers[i-1].GetComponent<Entity>().OnAnimationCompletedWithName += ViewersAnimationCompelete;
			
			// Each prefab must have Clothes/CH_Clothes_01; that piece is hidden on every viewer.
			GameObject viewersClothes = viewers[i-1].transform.FindChild("Clothes").gameObject;
			viewersClothes.transform.FindChild("CH_Clothes_01").gameObject.SetActive(false);
		}
		
		// The first cheer comes after 3 to 7 seconds, then one every 5 seconds for the life of the
		// scene.
		int ranTime = UnityEngine.Random.Range(3,8);
		InvokeRepeating("WaitForRandomCheer", ranTime, 5);
	}
	
	private void WaitForRandomCheer()
	{
		int ranNumber = UnityEngine.Random.Range(1,4); // Use to random how many viewers play cheer
		
		// One to three viewers are picked; the returned ids index viewers directly, so they must
		// fall in 0 to 5.
		int[] ids = ArrayRandomNoRepeatElement(6, ranNumber);
		
		for(int i = 0; i < ids.Length; i ++)
		{
			int ran = UnityEngine.Random.Range(1,4); // This number patch to viewers animation 
			viewers[ids[i]].GetComponent<Entity>().PlayAnimation("Cheer0"+ran, WrapMode.Once , 0.1f ,0.9f);
		}
		
	}
	
	private void ViewersAnimationCompelete(string name, Entity entity)
	{
		// Only completions of Cheer01 to Cheer03 send the viewer back to looping Idle; completions
		// of any other clip are ignored.
		for(int i = 1; i <= 3; i ++)
		{
			if(name == 	"Cheer0"+i)
			{
				entity.PlayAnimation("Idle", WrapMode.Loop , 0.1f ,0.9f);
			}
		}
		
	}
	
	protected void InitFireMan()
	{
		GameObject go = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("Art"), "FireManPos01");
		fireMan = Singleton<GameManager>.Instance.GeneratePlayer(go).gameObject;
		fireMan.GetComponent<Entity>().PlayAnimation("Idle", WrapMode.Loop , 0.1f ,0.9f);
	}
	
	private void InitBigFire()
	{
		for(int i = 1; i <= 6; i ++)
		{
			allBigFirePos.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("BigFire"), "Pos0"+i));
		}
		
		// flushMaxTime is set only for the big fires; the small controller keeps its own value.
		mBigFireController.InitFire(allBigFirePos.Count, allBigFirePos, 0.35f);
		mBigFireController.flushMaxTime = 20f;
		mBigFireController.OnSingleFireFightingCompleted += CompleteSingleBigFireFighting;
		
		// Pairs allFire[i - 1] with slot i, which relies on InitFire creating the fires in the
		// same order as the position list. Big fires keep emitter 0 burning and get a 3-unit
		// collider raised 3 units.
		for(int i = 1; i <= allBigFirePos.Count; i ++)
		{
			mBigFireController.allFire[i-1].GetComponent<BoxCollider>().size = new Vector3(3, 3, 3);
			mBigFireController.allFire[i-1].GetComponent<BoxCollider>().center = new Vector3(0, 3, 0);
			mBigFireController.allFire[i-1].GetComponent<FireController>().particleEmitters[1].emit = false;
			mBigFireController.allFire[i-1].GetComponent<FireController>().particleEmitters[0].emit = true;
			mBigFireController.allFire[i-1].GetComponent<FireController>().particleEmitters[2].gameObject.SetActive(false);
			mBigFireController.allFire[i-1].GetComponent<FireController>().mLight.gameObject.SetActive(false);
			BigFirePosIDMap.Add(mBigFireController.allFire[i-1], i);
		}
		
		RandomAppear(mBigFireController.allFire, mBigFireController);
	}
	
	private void InitSmallFire()
	{
		for(int i = 1; i <= 6; i ++)
		{
			allSmallFirePos.Add(WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("SmallFire"), "Pos0"+i));
		}
		
		mSmallFireController.InitFire(allSmallFirePos.Count, allSmallFirePos, 0.1f );
		mSmallFireController.OnSingleFireFightingCompleted += CompleteSingleSamllFireFighting;
		
		for(int i = 1; i <= allSmallFirePos.Count; i ++)
		{
			mSmallFireController.allFire[i-1].GetComponent<BoxCollider>().size = new Vector3(1, 1.5f, 1);
			mSmallFireController.allFire[i-1].GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
			// Small-fire colliders stay off until the camera reaches them in
			// MoveCameraToSmallFireFighting. Their emitters stay off until OnBigFireFightingOver
			// turns emitter 0 on.
			mSmallFireController.allFire[i-1].GetComponent<BoxCollider>().enabled = false;
			mSmallFireController.allFire[i-1].GetComponent<FireController>().particleEmitters[0].emit = false;
			mSmallFireController.allFire[i-1].GetComponent<FireController>().particleEmitters[1].emit = false;
			mSmallFireController.allFire[i-1].GetComponent<FireController>().particleEmitters[2].gameObject.SetActive(false);
			mSmallFireController.allFire[i-1].GetComponent<FireController>().mLight.gameObject.SetActive(false);
			// Every small fire is hidden first so that only the four RandomAppear picks are shown.
			mSmallFireController.allFire[i-1].SetActive(false);
			SmallFirePosIDMap.Add(mSmallFireController.allFire[i-1], i);
		}
		
		RandomAppear(mSmallFireController.allFire, mSmallFireController);
		
	}
	

	private void InitPlayerCar()
	{
		ladder01 = WJUtils.FindGameObjectByName(GameObject.Find ("carBody"), "car_ladder");
		
		playerCar = WJUtils.FindGameObjectByName(GameObject.Find ("Art"), "PlayerCar");
		Entity playerCarEntity = playerCar.AddComponent<Entity>();
		
		playerCarEntity.GetComponent<Entity>().PlayAnimation("face", WrapMode.Loop , 0.1f ,0.9f);
	}
	
	//Camera Move
	private void MoveCameraToSmallFireFighting()
	{
		// Hiding the car's drag object stops the ladder being dragged during the small-fire stage.
		playerCar.GetComponent<CarLadderController>().mCarDragObject.gameObject.SetActive(false);
	
		// Once the camera arrives, the small fires become touchable and the machine slides in.
		MoveCamera(Camera.main, Camera.main.gameObject, smallFireCamPos, delegate(){
			foreach(GameObject f in mSmallFireController.allFire)
			{
				f.GetComponent<BoxCollider>().enabled = true;
			}
			
			Common.PlaySoundEffect("P009:006");
			Common.PlaySoundEffect("P009:005");
			ShowMachine();
		}, 1.5f, 0.6f, 1f);
		
	}
	
	//show machine
	private void ShowMachine()
	{
		// The tool sound lands 1.2 s into the 1.5 s slide.
		Invoke("PlayToolSound", 1.2f);
		
		TweenParms tp = new TweenParms();
		// Slides the machine 12 units along its local Z. Then, after a 1 s wait, it shakes every 5
		// s as a prompt until touched.
		tp.Prop("localPosition", forestFlushMachine.transform.localPosition + Vector3.forward*12).
		OnComplete(() => {
			InvokeRepeating("ShakeMachine", 1f, 5f);
		});
		
		HOTween.To(forestFlushMachine.transform, 1.5f, tp);
		
	}
	
	private void PlayToolSound()
	{
		Common.PlaySoundEffect("P009:007");
	}
	
	//Big Camera move
	private void MoveCameraToBigFireFighting()
	{
		// The fireman is moved to the second spot before the final camera move, so he is in place
		// when it arrives.
		GameObject fireManParent = WJUtils.FindGameObjectByNameInAllChildren(GameObject.Find ("Art"), "FireManPos02");
		fireMan.transform.parent = fireManParent.transform;
		fireMan.transform.localPosition = Vector3.zero;
		fireMan.transform.localEulerAngles = Vector3.zero;
		
		MoveCamera(Camera.main, Camera.main.gameObject, bigFireCamPos, delegate(){
			//All the viewers will play animation if player win game
			foreach(GameObject v in viewers)
			{
				// The int Random.Range(1, 4) gives 1 to 3, so every viewer plays one of the three
				// cheers.
				int ran = UnityEngine.Random.Range(1, 4);
				
				switch(ran)
				{
				case 1:
					v.GetComponent<Entity>().PlayAnimation("Cheer01", WrapMode.Once , 0.1f ,0.9f);
					break;
				case 2:
					v.GetComponent<Entity>().PlayAnimation("Cheer02", WrapMode.Once , 0.1f ,0.9f);
					break;
				case 3:
					v.GetComponent<Entity>().PlayAnimation("Cheer03", WrapMode.Once , 0.1f ,0.9f);
					break;
				}
			}
			
			Common.PlaySoundEffect ("P009:009");
			// CompleteGame is invoked by name 3 s after the camera arrives.
			Invoke ("CompleteGame", 3f);
		}, 1.2f, 0.6f, 1f);
		
	}
	
	//fly demo move
	private void ZoomToFireFighting()
	{
		Common.PlaySoundEffect ("P009:005");
		
		MoveCamera(Camera.main, Camera.main.gameObject, zoomPos, delegate(){
			
			TweenParms tp = new TweenParms();
			// The ladder turns 45 degrees the other way around Y over 2 s. Only when it finishes
			// does the water gun start and CarLadderController get enabled, so player input waits
			// for the intro to end.
			tp.Prop("localRotation", ladder01.transform.localEulerAngles + new Vector3(0 ,-45, 0)).
			OnComplete(()=>{
				mBigWaterGun.Play();
				playerCar.GetComponent<CarLadderController>().enabled = true;
				Common.PlaySoundEffect ("P009:001");
				Common.PlaySoundEffect ("P009:003");
			});
			
			HOTween.To(ladder01.transform,2, tp);
			
		}, 1.2f, 0.6f, 1f);
	}

	private void OnBigFireFightingOver()
	{
		Common.PlaySoundEffect ("P009:010");
		// Stops the looping sounds started in the intro before the stage changes.
		Common.StopSoundEffect ("P009:003");
		Common.StopSoundEffect ("P009:005");
		// The camera leaves 3 s later, after the 2 s firedone effect has played.
		Invoke("MoveCameraToSmallFireFighting", 3);
		
		ParticleControl fireDonePar = ParticleControl.Generate(fireDonePos, Vector3.zero, "firedone");
		fireDonePar.EmitTime = 2;
		fireDonePar.IsAutoDestroy = true;
		
		foreach(GameObject f in mSmallFireController.allFire)
		{
			// Lights the small fires now so they are already burning when the camera arrives;
			// inactive ones stay hidden.
			f.GetComponent<FireController>().particleEmitters[0].emit = true;
		}
		
		mBigWaterGun.Stop();
	}
	
	private void OnSmallFireFightingOver()
	{
		Common.StopSoundEffect("P009:008");
		Common.StopSoundEffect ("P009:005");
		// Disabling DragItem keeps further touches from restarting the spray during the exit.
		forestFlushMachine.GetComponent<DragItem>().enabled = false;
		forestFlushMachine.GetComponent<Entity>().PlayAnimation("Open", WrapMode.Once , 0.9f ,0.9f);
		mSmallWaterGun.Stop();
		
		TweenParms tp = new TweenParms();
		tp.Delay(1);
		// After a 1 s pause, the machine moves 10 units along world -Z over 1 s, and only then
		// does the final camera move start.
		tp.Prop("position", forestFlushMachine.transform.position + Vector3.forward * (-10)).
		OnComplete(() => {
			MoveCameraToBigFireFighting();
		});
		HOTween.To(forestFlushMachine.transform, 1, tp);
	}
	#endregion
	
	#region RandomFire
	private void RandomAppear(List<GameObject> fire, FlushingController fireController)
	{
		// Picks random slots 0 to 5 until four distinct ones are found, activating each pick. A
		// repeat just activates an already chosen fire again, and currFireCount ends at 4. The
		// controller needs at least six fires.
		List<int> nums = new List<int>();
		nums.Clear();
		
		int i = 0;
		int ranNumber = 0;
		while(  nums.Count < 4 )
		{
			ranNumber = UnityEngine.Random.Range(0, 6);
			
			fireController.allFire[ranNumber].SetActive(true);
			
			if(!nums.Contains(ranNumber))
			{
				nums.Add(ranNumber);
			}
			
			fireController.currFireCount = nums.Count;
			
			i++;
		}
	}
	#endregion

	#region FireMachine
	private bool TouchMachineBegin(DragObject obj)
	{
		DragItem item = obj as DragItem;
		mSmallWaterGun.Play();
		item.GetComponent<Entity>().PlayAnimation("Open", WrapMode.Loop , 0.9f ,0.9f);
		// CancelInvoke only stops future ShakeMachine calls; a shake sequence already playing runs
		// out its loops.
		CancelInvoke("ShakeMachine");
		
		//Sound1
		Common.PlaySoundEffect("P009:008");
		
		return false;
	}
	
	private bool TouchMachineEnd(DragObject obj)
	{
		DragItem item = obj as DragItem;
		mSmallWaterGun.Stop();
		item.GetComponent<Entity>().PlayAnimation("Open", WrapMode.Once , 0.9f ,0.9f);
		
		// Restarts the shake prompt: first after 1 s, then every 5 s.
		InvokeRepeating("ShakeMachine", 1f, 5f);
		
		//Sound1
		Common.StopSoundEffect("P009:008");
		
		return false;
	}
	
	
	#endregion
	
	
	#region EventMethod
	
	private void CompleteSingleBigFireFighting(GameObject fire)
    { 
        fire.GetComponent<FireController>().particleEmitters[1].emit = false;
		fire.GetComponent<BoxCollider>().enabled = false;
		
		// The effect is placed at the fire's spawn point, found through its slot ID; a fire
		// missing from BigFirePosIDMap would throw KeyNotFoundException.
		ParticleControl.Generate(allBigFirePos[BigFirePosIDMap[fire]-1] , Vector3.zero, "outfire");
		
		//Sound1
		Common.PlaySoundEffect ("Common:012");
		Common.PlaySoundEffect ("P009:004");
	}
	
	
	private void CompleteSingleSamllFireFighting(GameObject fire)
	{
		fire.GetComponent<FireController>().particleEmitters[1].emit = false;
		fire.GetComponent<BoxCollider>().enabled = false;
		
		// Unlike the big-fire effect, this one emits for about two thirds of a second and destroys
		// itself.
		ParticleControl firePar = ParticleControl.Generate(allSmallFirePos[SmallFirePosIDMap[fire]-1] , Vector3.zero, "outfireB");
		firePar.EmitTime = 0.66666f;
		firePar.IsAutoDestroy = true;
		
		//Sound1
		Common.PlaySoundEffect ("Common:012");
	}
	
	#endregion
	
	#region Other
	protected void ShakeMachine()
	{
		// Builds a yoyo sequence, then sets loops to 6 in place of the endless -1 given in parms.
		// That gives six 0.15 s legs, three out by (0.08, 0.05, 0.06) and three back, so each
		// shake lasts 0.9 s and ends where it began.
		seqMachineTool = new Sequence(new SequenceParms().Loops(-1,LoopType.Yoyo));
					
		seqMachineTool.Append(HOTween.To(forestFlushMachine.transform,0.15f,new TweenParms()
			.Prop("localPosition", forestFlushMachine.transform.localPosition + new Vector3(0.08f, 0.05f, 0.06f))));
		seqMachineTool.loops = 6;
		seqMachineTool.Play();
	}
	
	protected override PageNumber GetPageNum()
	{
		return PageNumber.P009;
	}
	#endregion
	
	protected override void OnNotifyGameCompleted ()
	{
		base.OnNotifyGameCompleted ();
	}
}
