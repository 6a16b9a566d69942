// Stand-in for TextMesh Pro (TMPro.TextMeshPro), written for this project: the world-space text
// component with its text and colour (nothing is drawn).
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
