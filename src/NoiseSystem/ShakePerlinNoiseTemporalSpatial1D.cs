/*
 * Adds a timed shake on top of the Perlin transform noise. Over the first half of the duration,
 * all four frequency and amplitude vectors ease out toward their targets. Over the second half,
 * they run linearly to zero, which leaves the transform at rest.
 */
using DG.Tweening;
using AdvancedInspector;
using UnityEngine;

namespace NoiseSystem
{
    public class ShakePerlinNoiseTemporalSpatial1D : PerlinNoiseTemporalSpatial1D
    {
        protected InBetween.Between _tween = new InBetween.Between();
        
		[Inspect]
		public void BasicPositionShake()
		{
            // Over 0.35 s, each half lasts 0.175 s. Position frequency rises to 5 on every axis,
            // and position amplitude rises to 0.15 on x and y only, because the two-argument
            // Vector3 leaves z at 0. Rotation stays off.
            Shake(
            	0.35f,
            	new Vector3( 5, 5, 5 ),
            	new Vector3( 0.15f, 0.15f ),
            	Vector3.zero,
            	Vector3.zero);
		}

		public void Shake( float duration, Vector3 targetPositionFrequency, Vector3 targetPositionAmplitude, Vector3 targetRotationFrequency, Vector3 targetRotationAmplitude )
		{
			float halfDuration = duration / 2;
			
			// Each Join tween has the same halfDuration as the Append it follows. The second
			// Append starts the return-to-zero phase, which uses the default easing instead of
			// OutCubic.
			_tween
			.KillAndReset( complete:true )
			.Append(
				DOTween.To( ()=> positionFrequency, x=> positionFrequency = x, targetPositionFrequency, halfDuration )
				.SetEase( Ease.OutCubic ) )
			.Join(
				DOTween.To( ()=> positionAmplitude, x=> positionAmplitude = x, targetPositionAmplitude, halfDuration )
				.SetEase( Ease.OutCubic ) )
			.Join(
				DOTween.To( ()=> rotationFrequency, x=> rotationFrequency = x, targetRotationFrequency, halfDuration )
				.SetEase( Ease.OutCubic ) )
			.Join(
				DOTween.To( ()=> rotationAmplitude, x=> rotationAmplitude = x, targetRotationAmplitude, halfDuration )
				.SetEase( Ease.OutCubic ) )
			.Append(
				DOTween.To( ()=> positionFrequency, x=> positionFrequency = x, Vector3.zero, halfDuration ) )
			.Join(
				DOTween.To( ()=> positionAmplitude, x=> positionAmplitude = x, Vector3.zero, halfDuration ) )
			.Join(
				DOTween.To( ()=> rotationFrequency, x=> rotationFrequency = x, Vector3.zero, halfDuration ) )
			.Join(
				DOTween.To( ()=> rotationAmplitude, x=> rotationAmplitude = x, Vector3.zero, halfDuration ) );
		}

		public void Shake( float duration, float targetPositionFrequency, float targetPositionAmplitude, float targetRotationFrequency, float targetRotationAmplitude )
		{
			// Spreads each scalar evenly over all three axes, so an amplitude of 0.2 becomes (0.2,
			// 0.2, 0.2).
			Shake( duration, new Vector3(targetPositionFrequency, targetPositionFrequency, targetPositionFrequency), new Vector3(targetPositionAmplitude, targetPositionAmplitude, targetPositionAmplitude), new Vector3(targetRotationFrequency, targetRotationFrequency, targetRotationFrequency), new Vector3(targetRotationAmplitude, targetRotationAmplitude, targetRotationAmplitude) );
		}
    }
}
