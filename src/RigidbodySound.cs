/*
 * Plays HitSoundId on collisions faster than 2 units per second, unless that sound is already
 * playing.
 */
using UnityEngine;

public class RigidbodySound : MonoBehaviour {
	
	public string HitSoundId = string.Empty;

	void OnCollisionEnter(Collision collision) {
		if (collision.relativeVelocity.magnitude > 2 &&HitSoundId != string.Empty && !Common.IsPlaySoundEffect( HitSoundId)) {	
			Common.PlaySoundEffect(HitSoundId);		
		}
	}
}
