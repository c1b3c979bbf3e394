/*
 * Draws the predicted path of this object's particles as a green LineRenderer. The path is rebuilt
 * every frame from the ParticleSystem's start speed along the forward axis and from its gravity
 * modifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleTrack : MonoBehaviour {
	protected LineRenderer mLineRender;
	public float Interval = 0.1f;
	public float MaxDurarion = 1.0f;
	
	void Start () {
		if(particleSystem == null){
			Destroy(gameObject); 
			enabled = false;
			return;
		}
		
		mLineRender = gameObject.AddComponent<LineRenderer>();
		mLineRender.material = Resources.Load("Effect/track/track") as Material;
		mLineRender.SetWidth(0.1f,0.1f);
		mLineRender.SetColors(Color.green,Color.green);
	}
	
	void Update () {
		Vector3 point;
		Vector3 velocity;
		float t;
		
		List<Vector3> points = new List<Vector3>();
		
		point = gameObject.transform.position;
		t = 0;
		velocity = gameObject.transform.forward*particleSystem.startSpeed;
		
		points.Add(point);
		while(true){
			t+= Interval;
			// Projectile motion from the current position: p = v·t, minus ½·g·t² on y, where g =
			// 9.81 × gravityModifier.
			point = (velocity*t+new Vector3(0,-particleSystem.gravityModifier*9.81f*t*t/2,0));
			point += gameObject.transform.position;
			
			points.Add(point);
			
			// The loop stops at the first point whose t is past MaxDurarion, so that point is
			// still drawn.
			if(t > MaxDurarion){
				break;
			}
		}
		
		mLineRender.SetVertexCount(points.Count);
		for(int i=0;i<points.Count;i++){
			mLineRender.SetPosition(i,points[i]);
		}
	}
}
