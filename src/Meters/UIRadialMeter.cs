/*
 * Shows a RadialMeter through two UI Images. The fill image's fillAmount follows percentage and
 * takes the animated fill color, while the placeholder image takes the placeholder color. At zero
 * or below, the fill image's object is deactivated instead of being drawn empty.
 */
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Meters
{
	[ExecuteInEditMode]
	public class UIRadialMeter : RadialMeter
	{
		[SerializeField, NotNull]
		protected Image _fillImage;
		
		[SerializeField, NotNull]
		protected Image _placeholderImage;
		
		[Inspect]
		protected override Color currentFillColor
		{
			get { return _fillImage.color; }
			set { _fillImage.color = value; }
		}
		
		[Inspect]
		protected override Color currentPlaceholderColor
		{
			get { return _placeholderImage.color; }
			set { _placeholderImage.color = value; }
		}
		
		protected override void UpdateDisplay()
		{
			if (percentage > 0)
			{
				_fillImage.gameObject.SetActive( true );
				_fillImage.fillAmount = percentage;
			}
			else
			{
				_fillImage.gameObject.SetActive( false );
			}
		}
	}
}
