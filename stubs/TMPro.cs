// Stand-in for TextMesh Pro (TMPro): only a text's state. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum FontStyles
    {
        Normal = 0,
        Bold = 1
    }

    public class TextMeshProUGUI : Behaviour
    {
        public string text;
        public Color color = Color.white;
        public FontStyles fontStyle;
    }
}
