/*
 * Gives NoiseTemporalSpatial a new one-dimensional Perlin sampler for each of its six axes.
 */
using AdvancedInspector;
using UnityEngine;

namespace NoiseSystem
{
	public class PerlinNoiseTemporalSpatial1D : NoiseTemporalSpatial
	{
		protected override TemporalNoiseSampler InitNoise()
		{
			return new TemporalNoiseSampler1D( new PerlinNoise() );
		}
	}
}
