/*
 * Animates a meter's percentage and fill color with tweens, for subclasses that map
 * currentFillColor and currentPlaceholderColor onto real renderers. Increment and Decrement start
 * a percentage tween and a color flash together. When the percentage tween finishes, the fill
 * settles to currentColor, which is completedColor at 1 or above and fillColor otherwise.
 * Percentage and color use separate tween holders, so a new percentage tween does not cut off a
 * color one, though each holder restarts its own tweens. AwakeBehavior copies the serialized
 * initial values into the runtime properties.
 */
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;

namespace Meters
{
	[ExecuteInEditMode]
	public abstract class RadialMeter : Meter
	{
		public Color initialBaseColor = Color.green;
		public Color initialPlaceholderColor = Color.gray;
		public Color initialIncrementColor = Color.white;
		public Color initialDecrementColor = Color.red;
		public Color initialCompletedColor = Color.blue;
		public float initialAnimationDuration = 0.2f;
		
		[Inspect]
		public virtual Color fillColor
		{
			get { return _fillColor; }
			set
			{
				_fillColor = value;
				// Setting the base color also pushes it straight to the renderer, so the change
				// shows without waiting for a tween.
				currentFillColor = fillColor;
			}
		}
		protected Color _fillColor;
		
		[Inspect]
		public virtual Color placeholderColor
		{
			get { return _placeholderColor; }
			set
			{
				_placeholderColor = value;
				currentPlaceholderColor = placeholderColor;
			}
		}
		protected Color _placeholderColor;
		
		[Inspect]
		public Color incrementColor
		{
			get;
			set;
		}

		[Inspect]
		public Color decrementColor
		{
			get;
			set;
		}
		
		[Inspect]
		public Color completedColor
		{
			get;
			set;
		}
		
		[Inspect]
		public float animationDuration
		{
			get;
			set;
		}
		
		[Inspect]
		protected Color currentColor
		{
			get
			{
				// The test uses >= so an overshoot from Increment, such as 1.2, still counts as
				// completed.
				if (percentage >= 1)
					return completedColor;
				else
					return fillColor;
			}
		}
		
		[Inspect]
		protected virtual Color currentFillColor
		{
			get;
			set;
		}
		
		[Inspect]
		protected virtual Color currentPlaceholderColor
		{
			get;
			set;
		}
	
		protected InBetween.Between _percentageTween = new InBetween.Between();
		protected InBetween.Between _colorTween = new InBetween.Between();

		public override void Increment( float amount )
		{
			AnimateToPercentage( percentage + amount );
			FlashColor( incrementColor );
		}

		public override void Decrement( float amount )
		{
			AnimateToPercentage( percentage - amount );
			FlashColor( decrementColor );
		}

		protected override void AwakeBehavior()
		{
			base.AwakeBehavior();
			
			fillColor = initialBaseColor;
			placeholderColor = initialPlaceholderColor;
			incrementColor = initialIncrementColor;
			decrementColor = initialDecrementColor;
			completedColor = initialCompletedColor;
			animationDuration = initialAnimationDuration;
		}
		
		protected void AnimateToPercentage( float target )
		{
			// Killing without completing lets a quick second Increment start from the current
			// in-between percentage instead of jumping to the old target first.
			_percentageTween
			.KillAndReset( complete:false )
			.Append(
				DOTween.To( ()=> percentage, x => percentage = x, target, animationDuration ) )
				.Promise()
				.Then(
					()=>
					{
						// This color tween shares _colorTween with FlashColor, so it replaces any
						// flash still running.
						AnimateToColor( currentColor );
					}
				);
		}
		
		protected void FlashColor( Color color )
		{
			float duration = animationDuration / 2;
			
			// Each half of the flash lasts half of animationDuration, for example 0.1 s out and
			// 0.1 s back with the default 0.2. The return color is read from currentColor when the
			// flash starts, not when it ends.
			_colorTween
			.KillAndReset( complete:true )
			.Append(
				DOTween.To( ()=> currentFillColor, x=> currentFillColor = x, color, duration ) )
			.Append(
				DOTween.To( ()=> currentFillColor, x=> currentFillColor = x, currentColor, duration ) );
		}
		
		protected void AnimateToColor( Color color )
		{
			_colorTween
			.KillAndReset( complete:true )
			.Append(
				DOTween.To( ()=> currentFillColor, x=> currentFillColor = x, color, animationDuration ) );
		}
	}
}
