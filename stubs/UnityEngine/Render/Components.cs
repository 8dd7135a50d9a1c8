// Stand-in for Unity's UnityEngine.ParticleSystem, Animator, AudioSource and Camera: plain state, no drawing or sound.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool looping = true;
        int particleCount;

        // Like Unity's, a handle whose setters write through to its particle system.
        public struct MainModule
        {
            readonly ParticleSystem system;
            internal MainModule(ParticleSystem system) { this.system = system; }

            public bool loop
            {
                get => system.looping;
                set => system.looping = value;
            }
        }

        public MainModule main => new MainModule(this);

        public void Clear(bool withChildren)
        {
            particleCount = 0;
            if (!withChildren) return;
            foreach (var ps in GetComponentsInChildren<ParticleSystem>())
                if (ps != this) ps.particleCount = 0;
        }
    }

    public class Animator : Behaviour
    {
        // The last trigger set; there is no state machine to consume it.
        string lastTrigger;

        public void SetTrigger(string name) { lastTrigger = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        bool playing;

        public void Play() { playing = clip != null; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }
}
