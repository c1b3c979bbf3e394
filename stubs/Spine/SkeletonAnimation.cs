// Stand-in for the rest of the Spine runtime (spine-unity 2.1): the component that plays a skeleton's
// animations. It draws nothing (no skeleton data, atlas or mesh here); each frame it runs its
// AnimationState's time by Time.deltaTime scaled by timeScale, so Complete is raised on time.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour {
	public float timeScale = 1;
	public bool loop;
	public Spine.AnimationState state;

	private string _animationName;

	public string AnimationName {
		get {
			return _animationName;
		}
		set {
			if (_animationName == value) return;
			_animationName = value;
			if (string.IsNullOrEmpty(value))
				state.ClearTrack(0);
			else
				state.SetAnimation(0, value, loop);
		}
	}

	public virtual void Awake () {
		state = new Spine.AnimationState();
	}

	public virtual void Update () {
		state.Update(Time.deltaTime * timeScale);
	}
}
