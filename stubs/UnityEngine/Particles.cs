// Stand-in for Unity's ParticleSystem (+MainModule) and ParticleSystemRenderer: no particles are simulated; the
// system keeps its play state (stopped until Play, as if playOnAwake were off), its time on the scaled engine
// clock, and its settings. Play/Stop/Pause(withChildren) reach the child systems too. A non-looping system
// stops playing after its duration. A playing system whose collision module is enabled reaches what overlaps the
// collider on its object (or above it): each frame those colliders' objects get OnParticleCollision(its GameObject).
using System.Linq;

namespace UnityEngine
{
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        enum State { Stopped, Playing, Paused }
        State state;
        float startedAt, pausedTime;
        float duration = 5f;
        bool looping = true;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.duration; set => ps.duration = value; }
            public bool loop { get => ps.looping; set => ps.looping = value; }
        }
        public MainModule main => new MainModule(this);
        bool collides;
        public struct CollisionModule
        {
            readonly ParticleSystem ps;
            internal CollisionModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.collides; set => ps.collides = value; }
        }
        public CollisionModule collision => new CollisionModule(this);
        internal override void EngineUpdate()
        {
            Collider water = collides && isPlaying ? GetComponentInParent<Collider>() : null;
            if (water == null || !water.Live) return;
            Bounds b = water.WorldBounds();
            foreach (var c in Physics.Colliders(Physics.AllLayers).Where(c => c != water && c.WorldBounds().Intersects(b)).ToArray())
                c.gameObject.SendMessage("OnParticleCollision", gameObject, SendMessageOptions.DontRequireReceiver);
        }

        public Color startColor { get; set; } = Color.white;
        public bool isPlaying => state == State.Playing && (looping || Time.time - startedAt < duration);
        public bool isPaused => state == State.Paused;
        public bool isStopped => !isPlaying && !isPaused;
        public float time
        {
            get => state == State.Paused ? pausedTime : state == State.Playing ? (looping ? (Time.time - startedAt) % duration : System.Math.Min(Time.time - startedAt, duration)) : 0f;
            set { if (state == State.Paused) pausedTime = value; else startedAt = Time.time - value; }
        }

        ParticleSystem[] Family(bool withChildren) => withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (var p in Family(withChildren))
            {
                if (p.state == State.Paused) p.startedAt = Time.time - p.pausedTime;
                else if (!p.isPlaying) p.startedAt = Time.time;
                p.state = State.Playing;
            }
        }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { foreach (var p in Family(withChildren)) p.state = State.Stopped; }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren)
        {
            foreach (var p in Family(withChildren)) if (p.isPlaying) { p.pausedTime = p.time; p.state = State.Paused; }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
