// Stand-in for TextMesh Pro (TMPro): text components that keep their text, the input field's typed text, and link
// lookup. TMP_Text is concrete here so it can be added as a component on its own.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        public bool richText { get; set; } = true;

        public void SetText(string sourceText) { text = sourceText; }
    }

    public partial class TMP_InputField : Selectable
    {
        public string text { get; set; } = "";
    }

    public static partial class TMP_TextUtilities
    {
        // No glyphs are laid out: the input stand-in names the link under the pointer (`click PATH#linkId`).
        internal static TMP_Text PointedText;
        internal static string PointedLink;

        // Returns the index, among the text's <link="id"> tags, of the link under the pointer, or -1.
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            if (text == null || text != PointedText) return -1;
            return LinkIds(text).IndexOf(PointedLink);
        }

        internal static System.Collections.Generic.List<string> LinkIds(TMP_Text text)
        {
            return Regex.Matches(text.text ?? "", "<link=\"?([^\">]*)\"?>").Select(m => m.Groups[1].Value).ToList();
        }
    }
}
