/*
 * Editor-created asset holding a background color, a highlight color and a flag for using the
 * highlight; defaults are blue and green.
 */
using UnityEngine;

namespace Assets.Scripts.ScriptableObjects
{
    [CreateAssetMenu(fileName = "ChromaColor", menuName = "Alex Kidd/ChromaColor", order = 4)]
    public class ChromaColor : ScriptableObject
    {
        public Color backgroundColor = Color.blue;
        public Color highlightColor = Color.green;
        public bool useHighlightColor = true;
    }
}
