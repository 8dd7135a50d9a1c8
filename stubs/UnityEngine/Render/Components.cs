// Stand-in for Unity's UnityEngine.ParticleSystem, Animator, AudioSource and Camera: plain state, no drawing or sound.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        bool looping = true;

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

        // Nothing is emitted, so there are no particles to clear.
        public void Clear(bool withChildren) { }
    }

    public class Animator : Behaviour
    {
        // No state machine: a trigger set has nothing to drive.
        public void SetTrigger(string name) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool mute;
        // Nothing is played.
        public void Play() { }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }
}
