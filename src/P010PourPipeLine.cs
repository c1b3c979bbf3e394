/*
 * A pipe that sprays watergun2 with sound P010:014 inside a small drag box: 0.8 left, 0.4 right,
 * 0.2 up and down.
 */
using UnityEngine;

public class P010PourPipeLine : P010PipeLine
{
	protected override void SuperStart()
	{
		base.SuperStart();
		
		LeftOffset = 0.8f;
		RightOffset = 0.4f;
		TopOffset = 0.2f;
		BottomOffset = 0.2f;
	}
	
	protected override string GetParticlePath()
	{
		return "Particles/watergun2/watergun2";
	}
	
	protected override string GetWaterSoundID()
	{
		return "P010:014";
	}
}
