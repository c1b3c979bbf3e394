/*
 * Drives a legacy ParticleEmitter through a small state machine: wait StartDelayTime, emit for
 * EmitTime, then stop and, if IsAutoDestroy is set, destroy the object after DestoryDelay.
 * Generate instantiates a particle prefab from Resources under a parent and makes sure it carries
 * this component. Emit(duration) starts emitting at once, while Emit(delay, duration) restarts the
 * delay phase. Update advances both phases each frame.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleEmitter))]
public class ParticleControl : MonoBehaviour {
	public enum ParticleState{
		ParticleStateStart = 0,
		ParticleStateEmitting = 1,
		ParticleStateFinish = 2,
	};
	
	public float StartDelayTime;
	public float EmitTime;
	protected float mCurrentDelayTime;
	protected float mCurrentEmitTime;
	protected ParticleEmitter mEmiter;
	protected ParticleState mState;
	
	public float DestoryDelay = 2.0f;
	public bool IsAutoDestroy = true;

	public static ParticleControl Generate(GameObject parent,Vector3 offset,string particleName){
		// The path repeats the name as folder and file, so "Spark" loads "Particles/Spark/Spark".
		GameObject go = (Instantiate(Resources.Load("Particles/"+particleName+"/"+particleName))) as GameObject;
		go.transform.parent = parent.transform;
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localPosition = offset;
		go.layer = parent.layer;

		ParticleControl pc = go.GetComponent<ParticleControl>();
		if(pc == null){
			pc = go.AddComponent<ParticleControl>();
		}
		return pc;
	}
	
	void Awake(){
		mCurrentDelayTime = 0;
		mCurrentEmitTime = 0;
		mEmiter = GetComponent<ParticleEmitter>();
		// Emission stays off until Update leaves the start state, so the start delay is waited out
		// first.
		mEmiter.emit = false;
		mState = ParticleState.ParticleStateStart;
	}
	
	public void Emit(float duration){
		mCurrentEmitTime = 0;
		EmitTime = duration;
		mEmiter.emit = true;
		mState = ParticleState.ParticleStateEmitting;
	}

	public void Pause(){
		mEmiter.emit = false;
	}

	public void Resume(){
		mEmiter.emit = true;
	}
	
	public void Emit(float delay,float duration){
		mCurrentEmitTime = 0;
		EmitTime = duration;
		StartDelayTime = delay;
		mCurrentDelayTime = 0;
		mState = ParticleState.ParticleStateStart;
	}
	
	public void Stop(){
		// Update ignores the finish state, so emission stays off until Emit is called again.
		mState = ParticleState.ParticleStateFinish;
		mEmiter.emit = false;
		if(IsAutoDestroy == true){
			Destroy(gameObject,DestoryDelay);
		}
	}
	
	void Update(){
		switch(mState){
		case ParticleState.ParticleStateStart:
			if(mCurrentDelayTime < StartDelayTime){
				mCurrentDelayTime += Time.deltaTime;
				mEmiter.emit = false;
			}else{
				mEmiter.emit = true;
				mState = ParticleState.ParticleStateEmitting;
			}
			break;
		case ParticleState.ParticleStateEmitting:
			// An EmitTime below 0.01 keeps emitting until Stop is called; for example, Emit(0)
			// never ends on its own.
			if(EmitTime < 0.01f){
				//No Duration
			}else{
				if(mCurrentEmitTime < EmitTime){
					mCurrentEmitTime += Time.deltaTime;
				}else{
					Stop();
				}
			}
			break;
		}
	}
}
