/*
 * Wraps a TextMeshPro component so its vertex color, its text, and the face and glow colors of its
 * font material can be read and set. Each property is marked for inspection. The two alpha setters
 * clamp their input and write back the whole color with only alpha changed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using AdvancedInspector;
using Extensions;

namespace TextSystem
{
    public class TextMeshProText : Behavior
    {
#region Data

#region Variables

#region Serialized

        [SerializeField]
        [NotNull]
        protected TextMeshPro _textMesh;

#endregion

#endregion

#endregion
#region Logic

        [Inspect]
        public Color color
        {
            get => _textMesh.color;
            set => _textMesh.color = value;
        }

        [Inspect]
        public float faceAlpha
        {
            get => faceColor.a;
            set {
                // Clamped to 0..1, so 1.5 stores 1 and -0.2 stores 0; the face color's other three
                // channels keep their current values.
                float a = Mathf.Clamp01( value );
                faceColor = faceColor.SetA( a );
            }
        }

        [Inspect]
        public Color faceColor
        {
            // Goes through the "_FaceColor" property of fontMaterial, which is separate from the
            // vertex color that the color property sets.
            get => _textMesh.fontMaterial.GetColor("_FaceColor");
            set => _textMesh.fontMaterial.SetColor("_FaceColor", value);
        }

        [Inspect]
        public float glowAlpha
        {
            get => glowColor.a;
            set {
                // Same clamping as faceAlpha, applied to the "_GlowColor" material property
                // instead.
                float a = Mathf.Clamp01( value );
                glowColor = glowColor.SetA( a );
            }
        }

        [Inspect]
        public Color glowColor
        {
            get => _textMesh.fontMaterial.GetColor("_GlowColor");
            set => _textMesh.fontMaterial.SetColor("_GlowColor", value);
        }

        [Inspect]
        public string text
        {
            get => _textMesh.text;
            set => _textMesh.text = value;
        }

#endregion
    }
}
