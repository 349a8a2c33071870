// Stand-in for UnityEngine (Unity engine): ParticleSystem with write-through module handles and a simple simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        #region Values

        /// <summary>
        /// Only a constant exists and the simulation reads only constant, unlike Unity's
        /// MinMaxCurve, which also has curve and random-between modes.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant) { this.constant = constant; }

            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public Gradient gradientMax;

            public MinMaxGradient(Color color) : this() { colorMax = color; }
            public MinMaxGradient(Gradient gradient) : this() { gradientMax = gradient; }

            public Color color { get => colorMax; set => colorMax = value; }
            public Gradient gradient { get => gradientMax; set => gradientMax = value; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        public struct Particle
        {
            Vector3 _startSize;

            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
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
            public MinMaxCurve startLifetime { get => _s._startLifetime; set => _s._startLifetime = value; }
            public MinMaxCurve startSpeed { get => _s._startSpeed; set => _s._startSpeed = value; }
            public MinMaxGradient startColor { get => _s._startColor; set => _s._startColor = value; }
            public int maxParticles { get => _s._maxParticles; set => _s._maxParticles = Mathf.Max(0, value); }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _s;
            internal EmissionModule(ParticleSystem s) { _s = s; }

            public MinMaxCurve rateOverTime { get => _s._rateOverTime; set => _s._rateOverTime = value; }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem _s;
            internal ColorOverLifetimeModule(ParticleSystem s) { _s = s; }

            public MinMaxGradient color { get => _s._colorOverLifetime; set => _s._colorOverLifetime = value; }
        }

        public struct VelocityOverLifetimeModule
        {
            readonly ParticleSystem _s;
            internal VelocityOverLifetimeModule(ParticleSystem s) { _s = s; }

            public MinMaxCurve y { get => _s._velocityY; set => _s._velocityY = value; }
        }

        public struct NoiseModule
        {
            readonly ParticleSystem _s;
            internal NoiseModule(ParticleSystem s) { _s = s; }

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
        [SerializeField] MinMaxGradient _colorOverLifetime = new Gradient();
        [SerializeField] MinMaxCurve _velocityY;
        [SerializeField] MinMaxCurve _noiseStrength = 1f;

        readonly List<Particle> _particles = new List<Particle>();
        bool _emitting;
        float _time, _emitDebt;

        #endregion
        #region API

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);
        public VelocityOverLifetimeModule velocityOverLifetime => new VelocityOverLifetimeModule(this);
        public NoiseModule noise => new NoiseModule(this);

        public int particleCount => _particles.Count;

        /// <summary>
        /// Only this system starts; Unity's Play() also plays child particle systems by default.
        /// </summary>
        public void Play()
        {
            if (!_emitting) { _time = 0f; _emitDebt = 0f; }
            _emitting = true;
        }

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
            float dt = Time.deltaTime;
            for (int i = _particles.Count - 1; i >= 0; i--)
            {
                var p = _particles[i];
                p.remainingLifetime -= dt;
                if (p.remainingLifetime <= 0f) { _particles.RemoveAt(i); continue; }
                // Only the start velocity moves a particle. velocityOverLifetime, noise and
                // colorOverLifetime are stored but never applied here, though Unity applies them.
                p.position += p.velocity * dt;
                _particles[i] = p;
            }
            if (_emitting)
            {
                _time += dt;
                if (_emissionEnabled)
                {
                    _emitDebt += _rateOverTime.constant * dt;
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
        }

        void Emit()
        {
            // Each particle starts at the local origin and moves straight along Vector3.forward,
            // with no colour. Unity's default Cone shape spreads particles, and Unity applies
            // startColor.
            _particles.Add(new Particle
            {
                position = Vector3.zero,
                velocity = Vector3.forward * _startSpeed.constant,
                remainingLifetime = _startLifetime.constant,
                startSize = _startSize.constant,
            });
        }

        #endregion
    }
}
