/*
 * Declares a noise source that is sampled with one to four coordinates, each overload returning
 * one float.
 */
namespace NoiseSystem
{
	public abstract class Noise
	{
		public abstract float Value( float x );
		public abstract float Value( float x, float y );
		public abstract float Value( float x, float y, float z );
		public abstract float Value( float x, float y, float z, float w );
	}
}
