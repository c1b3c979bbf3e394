/*
 * A pipe that sprays water_wash with sound P010:005 and drags 3 units sideways. While spraying at
 * a set Target, it aims the nozzle there with a swinging pitch; otherwise it eases the nozzle back
 * to a fixed local rotation.
 */
using UnityEngine;

public class P010CleanPipeLine : P010PipeLine
{
	public float SwingRange = 8;
	
	protected override void SuperStart()
	{
		base.SuperStart();
		
		LeftOffset = 3;
		RightOffset = 3;
		TopOffset = 0.25f;
		BottomOffset = 0.6f;
	}
	
	protected override string GetParticlePath()
	{
		return "Particles/water_wash/water_wash";
	}
	
	protected override string GetWaterSoundID()
	{
		return "P010:005";
	}
	
	protected override void OnUpdate()
	{
		base.OnUpdate();
		
		if (Target != null && mIsSpraying)
		{
			Quaternion rotation;
			
			Vector3 targetPos = Target.transform.position;
			Vector3 nozzlePos = mNozzle.transform.position;
			rotation = Quaternion.LookRotation(targetPos - nozzlePos);
			// Pitch sways between -45 and 55 degrees around the aim line (5 plus 50 times a sine
			// at 6 rad/s, about one cycle per second). Lerp by deltaTime * 4 smooths it.
			rotation *= Quaternion.Euler(5 + Mathf.Sin(Time.time * 6.0f) * 50.0f, 0, 0);
			mNozzle.transform.rotation = Quaternion.Lerp(mNozzle.transform.rotation, rotation, Time.deltaTime * 4);
		}
		else
		{
			mNozzle.transform.localRotation = Quaternion.Lerp(mNozzle.transform.localRotation, Quaternion.Euler(0, 0, -180), Time.deltaTime * 4);
		}
	}
}
