// Stand-in for the Unity engine (UnityEngine): particle systems as plain data. They keep their settings and whether
// they play; no particle is made or moved, so none collides.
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

        // The collisions of this frame's particles with go: there are none.
        public int GetCollisionEvents(GameObject go, CollisionEvent[] collisionEvents) { return 0; }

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
