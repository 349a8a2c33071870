// Stand-in for TextMesh Pro (TMPro): text with a colour, an alpha and its own font material.
using System;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        /// <summary>
        /// A plain field here, so assigning it triggers no mesh or layout update, unlike the
        /// TMP_Text.text setter, which marks the text dirty.
        /// </summary>
        public string text;
        [NonSerialized] Material _fontMaterial;

        public float alpha
        {
            get { return color.a; }
            set { var c = color; c.a = value; color = c; }
        }

        public Material fontMaterial
        {
            get
            {
                if (_fontMaterial == null)
                {
                    _fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
                    _fontMaterial.SetColor("_FaceColor", Color.white);
                    _fontMaterial.SetColor("_GlowColor", new Color(0, 1, 0, 0.5f));
                }
                return _fontMaterial;
            }
        }
    }

    public class TextMeshPro : TMP_Text { }
}
