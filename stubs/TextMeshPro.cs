// Stand-in for TextMeshPro: the text component and its colour gradient asset.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = "";
        public float fontSize { get; set; } = 36;
        public TMP_ColorGradient colorGradientPreset { get; set; }
        protected override string glyphs { get { return text; } }
    }

    public class TMP_ColorGradient : ScriptableObject { }
}
