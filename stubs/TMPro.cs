// Stand-in for TextMesh Pro, not TextMesh Pro: a UI text is a component holding its text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text { get; set; }
    }
}
