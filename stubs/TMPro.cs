// Stand-in for TextMesh Pro's TextMeshProUGUI: only the members the game's scripts call.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text = "";
        public float fontSize;
    }
}
