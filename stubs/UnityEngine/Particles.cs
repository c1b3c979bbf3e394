// Stand-in for the Unity engine (UnityEngine): particle systems as plain data. They keep their settings and whether
// they play; no particle is made or moved: a collision is the one the host reports by OnParticleCollision.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public float startSpeed { get; set; } = 5f;
        public float gravityModifier { get; set; }
        public bool isPlaying { get; private set; }

        // Play and Stop act on the systems below this one too, as Unity's do by default.
        public void Play()
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = true;
        }

        public void Stop()
        {
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>()) ps.isPlaying = false;
        }

        // Alive while it plays (no particle outlives its system here).
        public bool IsAlive(bool withChildren)
        {
            if (!withChildren) return isPlaying;
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>())
                if (ps.isPlaying) return true;
            return false;
        }

        // The collision that the host reported with OnParticleCollision: one event on go's collider, at the point
        // of that collider nearest this system; none when go has no collider.
        public int GetCollisionEvents(GameObject go, CollisionEvent[] collisionEvents)
        {
            Collider hit = go.GetComponent<Collider>();
            if (hit == null) return 0;
            Bounds box = hit.bounds;
            Vector3 from = transform.position, min = box.min, max = box.max;
            Vector3 nearest = new Vector3(Mathf.Clamp(from.x, min.x, max.x), Mathf.Clamp(from.y, min.y, max.y), Mathf.Clamp(from.z, min.z, max.z));
            collisionEvents[0] = new CollisionEvent { collider = hit, intersection = nearest };
            return 1;
        }

        public struct CollisionEvent
        {
            public Vector3 intersection { get; internal set; }
            public Collider collider { get; internal set; }
        }
    }

    // The legacy particle emitter: emit switches emission on and off.
    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }

    public sealed class ParticleAnimator : Component
    {
        public bool autodestruct { get; set; }
    }
}
