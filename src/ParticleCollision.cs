/*
 * Forwards particle collision callbacks to the optional OnCollision delegate, passing only the
 * first collision event.
 */
using UnityEngine;
public class ParticleCollision : MonoBehaviour
{
		public delegate void EventOnParticleCollision(ParticleSystem.CollisionEvent info);
		public EventOnParticleCollision OnCollision;
		private ParticleSystem.CollisionEvent[] collisionEvents = new ParticleSystem.CollisionEvent[1];
	
		void OnParticleCollision(GameObject other)
		{
				// Uses this object's ParticleSystem when it has one, with the other object as the
				// target. Otherwise it reads from the other object's system, with this object as
				// the target.
				ParticleSystem pe = GetComponent<ParticleSystem>() ? GetComponent<ParticleSystem>() : other.GetComponent<ParticleSystem>();
				pe.GetCollisionEvents(GetComponent<ParticleSystem>() ? other : gameObject, collisionEvents);
				if (OnCollision != null)
				{
						OnCollision(collisionEvents[0]);
				}
		}
}
