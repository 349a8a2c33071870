// Stand-in for UnityEngine (Unity engine): ParticleSystem with write-through module handles and a simple simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemCurveMode { Constant, Curve, TwoCurves, TwoConstants }
    public enum ParticleSystemGradientMode { Color, Gradient, TwoColors, TwoGradients, RandomColor }

    public class ParticleSystem : Component
    {
        #region Values

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax;

            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = 0f; constantMax = constant; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; }

            public float constant { get => constantMax; set => constantMax = value; }

            public float Evaluate(float time, float lerp) =>
                mode == ParticleSystemCurveMode.TwoConstants ? Mathf.Lerp(constantMin, constantMax, lerp) : constantMax;

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color colorMin, colorMax;
            public Gradient gradientMin, gradientMax;

            public MinMaxGradient(Color color) : this() { mode = ParticleSystemGradientMode.Color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; gradientMax = gradient; }

            public Color color { get => colorMax; set => colorMax = value; }
            public Gradient gradient { get => gradientMax; set => gradientMax = value; }

            public Color Evaluate(float time, float lerp) => mode switch
            {
                ParticleSystemGradientMode.TwoColors => Color.Lerp(colorMin, colorMax, lerp),
                ParticleSystemGradientMode.Gradient => gradientMax != null ? gradientMax.Evaluate(time) : Color.white,
                ParticleSystemGradientMode.RandomColor => gradientMax != null ? gradientMax.Evaluate(lerp) : Color.white,
                _ => colorMax,
            };

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct Particle
        {
            Vector3 _startSize;

            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public Color startColor { get; set; }
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public float startSize { get => _startSize.x; set => _startSize = new Vector3(value, value, value); }
            public Vector3 startSize3D { get => _startSize; set => _startSize = value; }
        }

        #endregion
        #region Modules (handles: a copy writes through to the system)

        public struct MainModule
        {
            readonly ParticleSystem _s;
            internal MainModule(ParticleSystem s) { _s = s; }

            public float duration { get => _s._duration; set => _s._duration = value; }
            public bool loop { get => _s._loop; set => _s._loop = value; }
            public bool playOnAwake { get => _s._playOnAwake; set => _s._playOnAwake = value; }
            public MinMaxCurve startLifetime { get => _s._startLifetime; set => _s._startLifetime = value; }
            public MinMaxCurve startSpeed { get => _s._startSpeed; set => _s._startSpeed = value; }
            public MinMaxCurve startSize { get => _s._startSize; set => _s._startSize = value; }
            public MinMaxGradient startColor { get => _s._startColor; set => _s._startColor = value; }
            public int maxParticles { get => _s._maxParticles; set => _s._maxParticles = Mathf.Max(0, value); }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _s;
            internal EmissionModule(ParticleSystem s) { _s = s; }

            public bool enabled { get => _s._emissionEnabled; set => _s._emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => _s._rateOverTime; set => _s._rateOverTime = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem _s;
            internal ColorOverLifetimeModule(ParticleSystem s) { _s = s; }

            public bool enabled { get => _s._colorOverLifetimeEnabled; set => _s._colorOverLifetimeEnabled = value; }
            public MinMaxGradient color { get => _s._colorOverLifetime; set => _s._colorOverLifetime = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem _s;
            internal VelocityOverLifetimeModule(ParticleSystem s) { _s = s; }

            public bool enabled { get => _s._velocityEnabled; set => _s._velocityEnabled = value; }
            public MinMaxCurve x { get => _s._velocityX; set => _s._velocityX = value; }
            public MinMaxCurve y { get => _s._velocityY; set => _s._velocityY = value; }
            public MinMaxCurve z { get => _s._velocityZ; set => _s._velocityZ = value; }
        }

        public struct NoiseModule
        {
            readonly ParticleSystem _s;
            internal NoiseModule(ParticleSystem s) { _s = s; }

            public bool enabled { get => _s._noiseEnabled; set => _s._noiseEnabled = value; }
            public MinMaxCurve strength { get => _s._noiseStrength; set => _s._noiseStrength = value; }
        }

        #endregion
        #region State (Unity's defaults)

        [SerializeField] float _duration = 5f;
        [SerializeField] bool _loop = true, _playOnAwake = true;
        [SerializeField] MinMaxCurve _startLifetime = 5f, _startSpeed = 5f, _startSize = 1f;
        [SerializeField] MinMaxGradient _startColor = Color.white;
        [SerializeField] int _maxParticles = 1000;
        [SerializeField] bool _emissionEnabled = true;
        [SerializeField] MinMaxCurve _rateOverTime = 10f;
        [SerializeField] bool _colorOverLifetimeEnabled;
        [SerializeField] MinMaxGradient _colorOverLifetime = new Gradient();
        [SerializeField] bool _velocityEnabled;
        [SerializeField] MinMaxCurve _velocityX, _velocityY, _velocityZ;
        [SerializeField] bool _noiseEnabled;
        [SerializeField] MinMaxCurve _noiseStrength = 1f;

        readonly List<Particle> _particles = new List<Particle>();
        readonly System.Random _rng = new System.Random(0);
        bool _playing, _paused, _emitting;
        float _time, _emitDebt;

        #endregion
        #region API

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        public NoiseModule noise => new NoiseModule(this);

        public bool isPlaying => _playing;
        public bool isPaused => _paused;
        public bool isEmitting => _emitting;
        public bool isStopped => !_playing && !_paused && _particles.Count == 0;
        public int particleCount => _particles.Count;
        public float time => _time;

        public void Play()
        {
            if (!_emitting) { _time = 0f; _emitDebt = 0f; }
            _playing = _emitting = true;
            _paused = false;
        }

        // Stops emitting; live particles finish their lifetime.
        public void Stop() { _playing = _emitting = _paused = false; }
        public void Pause() { if (_playing) { _paused = true; _playing = false; } }
        public void Clear() { _particles.Clear(); }

        public int GetParticles(Particle[] particles)
        {
            int n = Mathf.Min(particles.Length, _particles.Count);
            _particles.CopyTo(0, particles, 0, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            _particles.Clear();
            for (int i = 0; i < size && i < particles.Length && i < _maxParticles; i++) _particles.Add(particles[i]);
        }

        #endregion
        #region Simulation

        void Awake() { if (_playOnAwake) Play(); }

        void Update()
        {
            if (_paused) return;
            float dt = Time.deltaTime;
            var extra = _velocityEnabled ? new Vector3(_velocityX.constant, _velocityY.constant, _velocityZ.constant) : Vector3.zero;
            for (int i = _particles.Count - 1; i >= 0; i--)
            {
                var p = _particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) { _particles.RemoveAt(i); continue; }
                p.position += (p.velocity + extra) * dt;
                _particles[i] = p;
            }
            if (_emitting)
            {
                _time += dt;
                if (_emissionEnabled)
                {
                    _emitDebt += _rateOverTime.Evaluate(_time, (float)_rng.NextDouble()) * dt;
                    int n = (int)_emitDebt;
                    _emitDebt -= n;
                    for (; n > 0 && _particles.Count < _maxParticles; n--) Emit();
                }
                if (_time >= _duration)
                {
                    if (_loop) _time %= _duration;
                    else _emitting = false;
                }
            }
            if (!_emitting && _particles.Count == 0) _playing = false;
        }

        void Emit()
        {
            float r = (float)_rng.NextDouble(), life = _startLifetime.Evaluate(_time, r);
            _particles.Add(new Particle
            {
                position = Vector3.zero,
                velocity = Vector3.forward * _startSpeed.Evaluate(_time, r),
                startColor = _startColor.Evaluate(_time, r),
                startLifetime = life,
                remainingLifetime = life,
                startSize = _startSize.Evaluate(_time, r),
            });
        }

        #endregion
    }
}
