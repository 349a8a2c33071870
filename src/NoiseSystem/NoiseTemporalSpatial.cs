/*
 * Moves a transform by driving its local position and rotation from six separate time-based noise
 * samplers, one per axis. AwakeBehavior gets each sampler from the subclass through InitNoise, and
 * it must finish before the frequency setters run, because they write into those samplers. Each
 * Update samples all six, scales them axis by axis with the amplitude vectors, and overwrites
 * localPosition and localRotation. Any other local movement of this transform is therefore
 * replaced every frame.
 */
using AdvancedInspector;
using UnityEngine;

namespace NoiseSystem
{
	public abstract class NoiseTemporalSpatial : Behavior
	{
		public Vector3 initialPositionAmplitude;
		public Vector3 initialRotationAmplitude;
		
		public Vector3 initialPositionFrequency = Vector3.one;
		public Vector3 initialRotationFrequency = Vector3.one;

		[SerializeField, NotNull]
		protected Transform _transform;
		
		[Inspect]
		protected TemporalNoiseSampler _positionXNoise;
		
		[Inspect]
		protected TemporalNoiseSampler _positionYNoise;
		
		[Inspect]
		protected TemporalNoiseSampler _positionZNoise;
		
		[Inspect]
		protected TemporalNoiseSampler _rotationXNoise;
		
		[Inspect]
		protected TemporalNoiseSampler _rotationYNoise;
		
		[Inspect]
		protected TemporalNoiseSampler _rotationZNoise;

		protected Vector3 _positionFrequency;

		[Inspect]
		public Vector3 positionFrequency
		{
			get { return _positionFrequency; }
			set
			{
				_positionFrequency = value;
				
				_positionXNoise.frequency = value.x;
				_positionYNoise.frequency = value.y;
				_positionZNoise.frequency = value.z;
			}
		}

		[Inspect]
		public Vector3 positionAmplitude
		{
			get;
			set;
		}

		protected Vector3 _rotationFrequency;

		[Inspect]
		public Vector3 rotationFrequency
		{
			get { return _rotationFrequency; }
			set
			{
				_rotationFrequency = value;
				
				_rotationXNoise.frequency = value.x;
				_rotationYNoise.frequency = value.y;
				_rotationZNoise.frequency = value.z;
			}
		}
		
		[Inspect]
		public Vector3 rotationAmplitude
		{
			get;
			set;
		}

		protected abstract TemporalNoiseSampler InitNoise();
		
		protected override void AwakeBehavior()
		{
			base.AwakeBehavior();
			
			// Six separate InitNoise calls give each axis its own sampler, so every axis keeps its
			// own position and frequency.
			_positionXNoise = InitNoise();
			_positionYNoise = InitNoise();
			_positionZNoise = InitNoise();
			
			_rotationXNoise = InitNoise();
			_rotationYNoise = InitNoise();
			_rotationZNoise = InitNoise();
			
			// Amplitudes are plain properties read each frame, while frequencies are pushed into
			// the samplers. Setting a frequency before the samplers above exist would dereference
			// null.
			positionAmplitude = initialPositionAmplitude;
			positionFrequency = initialPositionFrequency;
			
			rotationAmplitude = initialRotationAmplitude;
			rotationFrequency = initialRotationFrequency;
		}

		protected void Update()
		{
			_transform.localPosition = PositionNoiseValue();
			_transform.localRotation = RotationNoiseValue();
		}

		protected Vector3 PositionNoiseValue()
		{
			var noise = new Vector3(
				_positionXNoise.value,
				_positionYNoise.value,
				_positionZNoise.value );

			noise = Vector3.Scale( noise, positionAmplitude );

			return noise;
		}

		protected Quaternion RotationNoiseValue()
		{
			var noise = new Vector3(
				_rotationXNoise.value,
				_rotationYNoise.value,
				_rotationZNoise.value );

			noise = Vector3.Scale( noise, rotationAmplitude );

			// The scaled noise is used as Euler angles in degrees: noise 0.5 with amplitude 10
			// gives a 5 degree turn on that axis.
			return Quaternion.Euler( noise );
		}
	}
}
