/*
 * Moves a noise coordinate forward with game time at a chosen frequency. The position is updated
 * only when the frequency or the position is accessed.
 */
using AdvancedInspector;
using UnityEngine;

namespace NoiseSystem
{
	public abstract class TemporalNoiseSampler : NoiseSampler
	{
		protected float _position;
		protected float _lastUpdateTime;
		protected float _frequency = 1;
		
		[Inspect]
		public float frequency
		{
			get { return _frequency; }
			set
			{
				// The position is advanced at the old frequency before the new one applies, so
				// time already elapsed is not rescaled. For example, after 2 s at frequency 1,
				// setting 3 leaves the position at 2 and it then grows by 3 per second.
				UpdatePosition();
				_frequency = value;
			}
		}
		
		[Inspect]
		public float position
		{
			get
			{
				UpdatePosition();
				return _position;
			}
		}
		
		public TemporalNoiseSampler(Noise noise) : base( noise ){}
		
		public TemporalNoiseSampler(Noise noise, float frequency) : base(noise)
		{
			this.frequency = frequency;
		}
		
		protected void UpdatePosition()
		{
			float currentTime = Time.time;
			float elapsedTime = currentTime - _lastUpdateTime;
			_position = _position + (_frequency * elapsedTime);
			
			_lastUpdateTime = currentTime;
		}
	}
}
