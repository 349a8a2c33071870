// Stand-in for UnityEngine (Unity engine): AudioClip, AudioSource and AudioListener (silent; playback time advances with frames).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        AudioClip() { }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
    }

    public class AudioListener : Behaviour
    {
        // Pauses every AudioSource while true.
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        float _time;
        bool _playing;

        [field: SerializeField] public AudioClip clip { get; set; }
        [field: SerializeField] public float pitch { get; set; } = 1f;
        [field: SerializeField] public bool loop { get; set; }
        [field: SerializeField] public bool playOnAwake { get; set; } = true;
        public bool isPlaying => _playing;
        public float time
        {
            get => _time;
            set => _time = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f;
        }

        // Play restarts a playing source; otherwise it starts from the current time (0 after Stop).
        public void Play()
        {
            if (clip == null) return;
            if (_playing) _time = 0f;
            _playing = true;
        }

        public void Stop() { _playing = false; _time = 0f; }

        void OnEnable() { if (playOnAwake) Play(); }
        void OnDisable() { Stop(); }

        // Audio runs on real time: Time.timeScale does not slow it, AudioListener.pause halts it.
        void Update()
        {
            if (!isPlaying || AudioListener.pause) return;
            if (clip == null || clip.length <= 0f) { Stop(); return; }
            _time += Time.unscaledDeltaTime * pitch;
            if (_time < clip.length) return;
            if (loop) _time %= clip.length;
            else Stop();
        }
    }
}
