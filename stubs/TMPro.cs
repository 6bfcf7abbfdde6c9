// Stand-in for TextMeshPro, written from this project's calls.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        /// <summary>The chosen option; -1 while the placeholder shows that nothing is chosen.</summary>
        public int value;
    }

    /// <summary>An input field calls Validate for each typed character; the validator edits the text.</summary>
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
