// Stand-in for Unity's UnityEngine.ParticleSystem. No particles are simulated: a playing system runs for
// main.duration seconds, or until stopped when main.loop is set.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        public partial struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration
            {
                get { return _system._duration; }
                set { _system._duration = value; }
            }

            public bool loop
            {
                get { return _system._loop; }
                set { _system._loop = value; }
            }
        }

        [SerializeField] private float _duration = 5f;
        [SerializeField] private bool _loop = true;
        private bool _playing;
        private float _time;

        public MainModule main { get { return new MainModule(this); } }
        public bool isPlaying { get { return _playing; } }

        public void Play()
        {
            Play(true);
        }

        public void Play(bool withChildren)
        {
            foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                system._playing = true;
                system._time = 0f;
            }
        }

        public void Stop()
        {
            _playing = false;
        }

        public void Clear()
        {
        }

        internal override void EngineUpdate()
        {
            if (!_playing)
                return;
            _time += Time.deltaTime;
            if (!_loop && _time >= _duration)
                _playing = false;
        }
    }
}
