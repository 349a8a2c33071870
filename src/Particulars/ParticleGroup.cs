/*
 * Wraps a Unity ParticleSystem so its emission, lifetime, color, speed and size settings can be
 * read and changed through properties, several of them shown in the inspector. The emission-rate,
 * max-particles and lifetime setters each re-run a cap that, while consistent emission is on,
 * keeps the rate at or below maxParticles divided by startLifetime. The particles property copies
 * live particles into a cached buffer and writes them back, and the size-scale setters use that
 * round trip to rescale every live particle. Consistent emission takes its first value from
 * initialConsistentEmission in AwakeBehavior.
 */
using UnityEngine;

namespace Particulars
{

public class ParticleGroup : Behavior
{

  public bool initialConsistentEmission;

  [SerializeField, NotNull] protected ParticleSystem _particleSystem;

  protected bool _consistentEmission;

  protected int _numParticlesAlive;

  protected ParticleSystem.Particle[] _particles;

  /// <summary>
  /// Current scale factor; a new value is applied to live particles as its ratio to this one.
  /// </summary>
  protected float _sizeScale = 1.0f;

  protected Vector3 _sizeScale3D = Vector3.one;

  [AdvancedInspector.Inspect]
  public bool consistentEmission
  {
    get { return _consistentEmission; }
    // The setter re-applies the cap straight away, so turning the flag on immediately lowers an
    // emission rate that is too high.
    protected set { _consistentEmission = value; EnsureConsistentEmissionIfNecessary(); }
  }

  [AdvancedInspector.Inspect]
  public float emissionRateOverTime
  {
    get { return particleSystem.emission.rateOverTime.constant; }
    // Module accessors return struct handles, so the handle is copied into a local before setting;
    // the write still reaches the particle system.
    set { var emission = particleSystem.emission; emission.rateOverTime = value; EnsureConsistentEmissionIfNecessary(); }
  }

  [AdvancedInspector.Inspect]
  public int maxParticles
  {
    get { return particleSystem.main.maxParticles; }
    set { var main = particleSystem.main; main.maxParticles = value; EnsureConsistentEmissionIfNecessary(); }
  }

  public ParticleSystem.Particle[] particles
  {
    get { UpdateParticles(); return _particles; }
    // Writes back only _numParticlesAlive entries, the count recorded by the last UpdateParticles
    // call, so the array should come from the getter.
    set { _particles = value; particleSystem.SetParticles(value, _numParticlesAlive); }
  }

  [AdvancedInspector.Inspect]
  public float sizeScale
  {
    get { return _sizeScale; }
    set { var lastValue = _sizeScale; _sizeScale = value; UpdateSize(lastValue); }
  }

  [AdvancedInspector.Inspect]
  public Vector3 sizeScale3D
  {
    get { return _sizeScale3D; }
    set { var lastValue = _sizeScale3D; _sizeScale3D = value; UpdateSize(lastValue); }
  }

  [AdvancedInspector.Inspect]
  public Color startColor
  {
    get { return particleSystem.main.startColor.color; }
    set { var main = particleSystem.main; main.startColor = value; }
  }

  [AdvancedInspector.Inspect]
  public Color startColorMin
  {
    get { return particleSystem.main.startColor.colorMin; }
    // The MinMaxGradient is a struct, so it is edited as a copy and assigned back to
    // main.startColor for the change to take effect.
    set { var main = particleSystem.main; var startColor = main.startColor; startColor.colorMin = value; main.startColor = startColor; }
  }

  [AdvancedInspector.Inspect]
  public Color startColorMax
  {
    get { return particleSystem.main.startColor.colorMax; }
    set { var main = particleSystem.main; var startColor = main.startColor; startColor.colorMax = value; main.startColor = startColor; }
  }

  [AdvancedInspector.Inspect]
  public float startLifetime
  {
    get { return particleSystem.main.startLifetime.constant; }
    set { var main = particleSystem.main; main.startLifetime = value; EnsureConsistentEmissionIfNecessary(); }
  }

  public Color colorOverLifetime
  {
    // Only the first two color keys are recolored to the same value; the alpha keys are passed
    // back unchanged.
    set { var colorOverLifetime = particleSystem.colorOverLifetime; var color = colorOverLifetime.color; var keys = color.gradient.colorKeys; keys[0].color = value; keys[1].color = value; color.gradient.SetKeys(keys, color.gradient.alphaKeys); colorOverLifetime.color = color; }
  }

  public float forwardVelocity
  {
    // Forward here means the local y axis of the velocity-over-lifetime module; only that curve's
    // constant is changed.
    set { var velocityOverLifetime = particleSystem.velocityOverLifetime; var curve = velocityOverLifetime.y; curve.constant = value; velocityOverLifetime.y = curve; }
  }

  public float noiseStrength
  {
    set { var noise = particleSystem.noise; noise.strength = value; }
  }

  public float speed
  {
    set { var main = particleSystem.main; main.startSpeed = value; }
  }

  [AdvancedInspector.Inspect]
  public float duration
  {
    get { return particleSystem.main.duration; }
  }

  [AdvancedInspector.Inspect]
  public int numParticles
  {
    get { return particleSystem.particleCount; }
  }

  public ParticleSystemRenderer particleRenderer
  {
    get { return _particleSystem.GetComponent<ParticleSystemRenderer>(); }
  }

  public ParticleSystem particleSystem
  {
    get { return _particleSystem; }
  }

  [AdvancedInspector.Inspect]
  public void Play()
  {
    particleSystem.Play();
  }

  protected void EnsureConsistentEmissionIfNecessary()
  {
    if (!consistentEmission)
    {
      return;
    }

    // Example: maxParticles 100 and startLifetime 2 give 50 per second, so a rate of 80 is lowered
    // to 50, while a rate of 30 is kept.
    float emissionRateBasedOnMaxParticles = maxParticles / startLifetime;
    var emission = particleSystem.emission;
    emission.rateOverTime = Mathf.Min(emissionRateOverTime, emissionRateBasedOnMaxParticles);
  }

  protected void EnsureInitialized()
  {
    // A new buffer is allocated only when it is missing or maxParticles has changed, so repeated
    // reads reuse the same array.
    if (_particles == null || _particles.Length != particleSystem.main.maxParticles)
    {
      _particles = new ParticleSystem.Particle[particleSystem.main.maxParticles];
    }
  }

  protected void UpdateParticles()
  {
    EnsureInitialized();
    // GetParticles fills the buffer from the front and returns how many particles it wrote, which
    // bounds later loops and write-backs.
    _numParticlesAlive = particleSystem.GetParticles(_particles);
  }

  protected void UpdateSize( float previousScale )
  {
    // Example: scale going from 1 to 2 gives a delta of 2 and doubles each live particle's start
    // size; going back from 2 to 1 halves it. Particles emitted later are not touched.
    float delta = sizeScale / previousScale;

    ParticleSystem.Particle[] cachedParticles = particles;
    for(int i = 0; i < _numParticlesAlive; ++i)
    {
      cachedParticles[i].startSize *= delta;
    }
    particles = cachedParticles;
  }

  protected void UpdateSize( Vector3 previousScale )
  {
    // Each component of the ratio between the new and previous 3D scale is applied to its own axis
    // through Vector3.Scale.
    Vector3 delta = sizeScale3D.Divide(previousScale);

    ParticleSystem.Particle[] cachedParticles = particles;
    for(int i = 0; i < _numParticlesAlive; ++i)
    {
      cachedParticles[i].startSize3D = Vector3.Scale(cachedParticles[i].startSize3D, delta);
    }
    particles = cachedParticles;
  }

  protected override void AwakeBehavior()
  {
    base.AwakeBehavior();
    // Assigned through the property so the emission cap is applied as soon as the component wakes.
    consistentEmission = initialConsistentEmission;
  }

}

}
