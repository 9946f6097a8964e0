// Stand-in for TextMesh Pro's text alignment (TMPro), the part TMP_FormatedText.SetAlignment needs.
namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Center
    }

    public partial class TMP_Text
    {
        public TextAlignmentOptions alignment { get; set; }
    }
}
