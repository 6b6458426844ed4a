// Stand-in for TextMesh Pro (TMPro): plain text and dropdown components that keep their values,
// with only the members that src/ and the example use. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>The index of the chosen option; -1 while a placeholder shows.</summary>
    public class TMP_Dropdown : Component
    {
        public int value;
    }
}
