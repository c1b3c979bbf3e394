/*
 * Acts by its own object name. An object named with "Trigger" knocks tree parts away, and an
 * object named with "CutTree" times saw contact and reports a cut to P002Scene. CurrentTime is
 * never reset on exit, so separate saw passes add up toward NeedTime; after reporting, the trigger
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class P002Trigger : MonoBehaviour {

	private float CurrentTime;
	public float NeedTime=3;
	private bool isCutting;
	private List<string> NameList;
	private P002Scene Scene;

	// Use this for initialization
	void Awake () 
	{
		NameList=new List<string>();
		// Requires an object named PBase carrying P002Scene to exist at Awake.
		Scene=GameObject.Find("PBase").GetComponent<P002Scene>();
	}
	
	void SendCutInfo()
	{
		if (gameObject.name=="CutTree_01") 
		{
			Scene.CutTree("right");
			// A CutNum below 2 means one side is still uncut, so that side's hint is shown.
			if(Scene.CutNum<2)
			{
				Scene.ShowTip(Scene.tips02);
			}
		}
		else
		{
			Scene.CutTree("left");
			if(Scene.CutNum<2)
			{
				Scene.ShowTip(Scene.tips01);
			}
		}
	}
	
	void FixedUpdate () 
	{
		if (isCutting) 
		{
			CurrentTime+=Time.deltaTime;
			if (CurrentTime>=NeedTime) 
			{
				isCutting=false;
				SendCutInfo();
				Destroy(gameObject);
			}
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		// NameList ensures each tree part is knocked away only once by this trigger.
		if (other.gameObject.name.Contains("Tree")&&!NameList.Contains(other.gameObject.name)&&gameObject.name.Contains("Trigger")) 
		{
			NameList.Add(other.gameObject.name);
			other.GetComponent<Rigidbody>().isKinematic=false; 
			other.GetComponent<Rigidbody>().AddForce(Vector3.right*10,ForceMode.Impulse);
			other.GetComponent<DragObject>().enabled=false;
		}
		if (gameObject.name.Contains("CutTree")&&other.gameObject.name.Contains("Saw"))
		{
			Scene.treeCutEffect.emit=true;
			isCutting=true;
			Common.PlaySoundEffect("P002:005");
			Scene.triggerIndex++;
		}
		Scene.HideTip(Scene.tips01);
		Scene.HideTip(Scene.tips02);
	}
	
	void OnTriggerExit(Collider other)
	{
		if (gameObject.name.Contains("CutTree")&&other.gameObject.name.Contains("Saw"))
		{
			isCutting=false;
			Common.StopSoundEffect("P002:005");
			Scene.treeCutEffect.emit=false;
		}
		switch (Scene.cutTreeID) 
		{
		case 0:
			Scene.ShowTip(Scene.tips01);
			Scene.ShowTip(Scene.tips02);
			break;
		case 1:
			Scene.ShowTip(Scene.tips02);
			break;
		case 2:
			Scene.ShowTip(Scene.tips01);
			break;
		default:
			break;
		}
	}
}
