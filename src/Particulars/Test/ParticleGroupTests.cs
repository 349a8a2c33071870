/*
 * Checks that the particle group's particles array length matches the particle system's
 * maxParticles as it changes to 100, then grows to 200 and shrinks to 50, and passes if every
 * check holds.
 */
using TestSystem;
using UnityEngine;

namespace Particulars.Test
{
	public class ParticleGroupTests : TestBehavior
	{
		[SerializeField, NotNull]
		protected ParticleGroup _particleGroup;
		
		protected override void Start()
		{
			base.Start();
			
			var particleSystem = _particleGroup.particleSystem;
			var main = particleSystem.main;

			main.maxParticles = 100;
			// Each Assert runs right after the change, in the same frame, so the group must follow
			// maxParticles without waiting for an update.
			Assert(particleSystem.main.maxParticles == _particleGroup.particles.Length);

			main.maxParticles = 200;
			Assert(particleSystem.main.maxParticles == _particleGroup.particles.Length);

			main.maxParticles = 50;
			Assert(particleSystem.main.maxParticles == _particleGroup.particles.Length);

			Pass();
		}
	}
}
