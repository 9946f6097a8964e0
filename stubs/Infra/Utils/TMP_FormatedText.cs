// Stand-in for Infra.Utils.TMP_FormatedText (the maker's library): a TextMeshPro text whose authored text is a
// format string that SetFormatedText fills in.
using System.Linq;
using TMPro;

namespace Infra.Utils
{
    public partial class TMP_FormatedText : TMP_Text
    {
        private string _format;

        public void SetFormatedText(params object[] args)
        {
            CaptureFormat();
            // No authored format (blank placeholder): the values separated by '/', e.g. "3/5".
            var format = string.IsNullOrEmpty(_format)
                ? string.Join("/", Enumerable.Range(0, args.Length).Select(i => "{" + i + "}"))
                : _format;
            text = string.Format(format, args);
        }

        public new void SetText(string value)
        {
            CaptureFormat();
            text = value;
        }

        public void SetAlignment(TextAlignmentOptions value) => alignment = value;

        private void CaptureFormat()
        {
            if (_format == null)
                _format = text ?? string.Empty;
        }
    }
}
