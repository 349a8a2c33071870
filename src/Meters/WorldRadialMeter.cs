/*
 * Shows a RadialMeter with two Polygon3D shapes that share one radius and thickness, with the fill
 * drawn over the placeholder. The percentage becomes the fill's end angle, and the fill is hidden
 * at zero or below.
 */
using AdvancedInspector;
using Lines3D;
using UnityEngine;

namespace Meters
{
	[ExecuteInEditMode]
	public class WorldRadialMeter : RadialMeter
	{
		public float initialRadius = 1;
		public float initialThickness = 0.03f;

		[SerializeField, NotNull]
		protected Polygon3D _fillPolygon;

		[SerializeField, NotNull]
		protected Polygon3D _placeholderPolygon;

		[Inspect]
		public float radius
		{
			get { return _fillPolygon.radius; }
			set 
			{
				_fillPolygon.radius = value;
				_placeholderPolygon.radius = value;
			}
		}
		
		[Inspect]
		public float thickness
		{
			get { return _fillPolygon.thickness; }
			set 
			{
				_fillPolygon.thickness = value;
				_placeholderPolygon.thickness = value;
			}
		}

		[Inspect]
		protected override Color currentFillColor
		{
			get { return _fillPolygon.color; }
			set { _fillPolygon.color = value; }
		}
		
		[Inspect]
		protected override Color currentPlaceholderColor
		{
			get { return _placeholderPolygon.color; }
			set { _placeholderPolygon.color = value; }
		}

		protected override void UpdateDisplay()
		{
			if (percentage > 0)
			{
				_fillPolygon.visible = true;
				// For example, 0.25 gives 90 degrees and 1 gives a full 360; a value above 1 gives
				// more than 360.
				_fillPolygon.endDegrees = percentage * 360;
			}
			else
			{
				_fillPolygon.visible = false;
			}
		}

		protected override void AwakeBehavior()
		{
			base.AwakeBehavior();
			
			// Both polygons are woken here, before the radius and thickness setters below write
			// into them.
			_fillPolygon.EnsureAwoken();
			_placeholderPolygon.EnsureAwoken();
			
			radius = initialRadius;
			thickness = initialThickness;
			
			// The placeholder gets the lower sorting order, so the fill draws on top of it.
			_fillPolygon.sortingOrder = 0;
			_placeholderPolygon.sortingOrder = -1;
		}
	}
}
