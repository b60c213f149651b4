// Stand-in for the TextMesh Pro text library (TMPro): text components keep their text, colour,
// font and spacing; their size is measured by a plain rule (characters times font size, a line
// per '\n'). Nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : ScriptableObject
    {
        public Font sourceFontFile;
    }

    public class TMP_TextInfo
    {
        public int lineCount;
    }

    public class TMP_Text : Graphic
    {
        [SerializeField] private string m_text = "";
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36;
        public float characterSpacing { get; set; }
        public float wordSpacing { get; set; }
        public float lineSpacing { get; set; }
        public float paragraphSpacing { get; set; }
        public bool enableVertexGradient { get; set; }

        public string text { get => m_text; set => m_text = value; }

        private string[] Lines => (m_text ?? "").Split('\n');

        public TMP_TextInfo textInfo => new TMP_TextInfo { lineCount = Lines.Length };

        public Bounds textBounds
        {
            get
            {
                int longest = 0;
                foreach (string line in Lines) longest = System.Math.Max(longest, line.Length);
                return new Bounds(transform.position, new Vector3(longest * fontSize, Lines.Length * fontSize, 0));
            }
        }

        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
