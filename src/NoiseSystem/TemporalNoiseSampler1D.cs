/*
 * Samples one-dimensional noise at the advancing position plus a fixed offset.
 */
using AdvancedInspector;
using UnityEngine;

namespace NoiseSystem
{
	public class TemporalNoiseSampler1D : TemporalNoiseSampler
	{
		[Inspect]
		public float offset
		{
			get;
			set;
		}
		
		[Inspect]
		public override float value
		{
			get
			{
				float input = position + offset;
				return _noise.Value( input );
			}
		}
		
		public TemporalNoiseSampler1D( Noise noise ) : base(noise )
		{
			InitOffset();
		}
		
		public TemporalNoiseSampler1D(Noise noise, float frequency) : base(noise, frequency)
		{
			InitOffset();
		}

		public TemporalNoiseSampler1D(Noise noise, float frequency, float offset) : base(noise, frequency)
		{
			this.offset = offset;
		}
		
		protected void InitOffset()
		{
			// A random offset in -1000 to 1000 makes samplers created together read different
			// stretches of the noise. The three-argument constructor uses the given offset
			// instead.
			offset = Random.Range( -1000f, 1000f );
		}
	}
}
