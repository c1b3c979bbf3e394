// Stand-in for the rest of the Spine runtime (spine-csharp 2.1): the animation state that runs a
// skeleton's animations on tracks and raises Complete when one has played to its end (each loop for a
// looping one, once for the others). The skeleton data (its JSON and atlas) is art that is not here,
// and src's Spine/Animation.cs holds no Animation class to take a duration from, so every animation
// lasts the plain DefaultDuration: 1 second of animation time.
using System.Collections.Generic;

namespace Spine {
public class AnimationState {
	public const float DefaultDuration = 1f;

	public delegate void CompleteDelegate (AnimationState state, int trackIndex, int loopCount);
	public event CompleteDelegate Complete;

	private class Track {
		public string animationName;
		public bool loop;
		public float time, endTime;
	}

	private List<Track> tracks = new List<Track>();

	public void SetAnimation (int trackIndex, string animationName, bool loop) {
		while (tracks.Count <= trackIndex)
			tracks.Add(null);
		Track track = new Track();
		track.animationName = animationName;
		track.loop = loop;
		track.endTime = DefaultDuration;
		tracks[trackIndex] = track;
	}

	public void ClearTrack (int trackIndex) {
		if (trackIndex < tracks.Count) tracks[trackIndex] = null;
	}

	public void Update (float delta) {
		for (int i = 0; i < tracks.Count; i++) {
			Track track = tracks[i];
			if (track == null) continue;
			float lastTime = track.time;
			track.time += delta;
			bool complete;
			if (track.loop)
				complete = (int)(lastTime / track.endTime) < (int)(track.time / track.endTime);
			else
				complete = lastTime < track.endTime && track.time >= track.endTime;
			if (complete && Complete != null) Complete(this, i, (int)(track.time / track.endTime));
		}
	}
}
}
