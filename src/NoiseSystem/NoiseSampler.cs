/*
 * Base for samplers that hold a Noise and expose one current value; how the coordinates are chosen
 * is left to subclasses.
 */
using AdvancedInspector;
using UnityEngine;

namespace NoiseSystem
{
	public abstract class NoiseSampler
	{
		protected Noise _noise;
		
		public abstract float value
		{
			get;
		}
		
		public NoiseSampler( Noise noise )
		{
			_noise = noise;
		}
	}
}
