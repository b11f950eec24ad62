// Stands in for TextMesh Pro's world-space text (TMPro.TextMeshPro): the text it shows, its size,
// colour and the sorting order of its renderer. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        [SerializeField] private string m_text = "";
        public float fontSize = 36f;
        public Color color = Color.white;
        public int sortingOrder;

        public string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
