using System.Text;
using System.Windows;

namespace ConnectorUI
{
    /// <summary>
    /// Puts an HTML fragment (the links of the selected files) on the clipboard in the CF_HTML
    /// format, so that Outlook, Word and the browsers paste or take it on a drop as links.
    /// </summary>
    public static class ClipboardHtmlUtility
    {
        /// <summary>
        /// CF_HTML header; the four markers are replaced with the byte offsets, in UTF-8, of the
        /// HTML and of the fragment.
        /// </summary>
        private const string HEADER = "Version:0.9\r\nStartHTML:<<<<<<<1\r\nEndHTML:<<<<<<<2\r\nStartFragment:<<<<<<<3\r\nEndFragment:<<<<<<<4\r\n";
        private const string HTML_START = "<html>\r\n<body>\r\n<!--StartFragment-->";
        private const string HTML_END = "<!--EndFragment-->\r\n</body>\r\n</html>";

        /// <summary>
        /// Replaces the clipboard's content with the HTML fragment.
        /// </summary>
        /// <param name="pstrHtml">The HTML fragment, e.g. anchors.</param>
        public static void CopyToClipboard(string pstrHtml)
        {
            int lintStartHtml = Encoding.UTF8.GetByteCount(HEADER);
            int lintStartFragment = lintStartHtml + Encoding.UTF8.GetByteCount(HTML_START);
            int lintEndFragment = lintStartFragment + Encoding.UTF8.GetByteCount(pstrHtml);
            int lintEndHtml = lintEndFragment + Encoding.UTF8.GetByteCount(HTML_END);

            string lstrClipboardHtml = HEADER.Replace("<<<<<<<1", lintStartHtml.ToString("D8"))
                                             .Replace("<<<<<<<2", lintEndHtml.ToString("D8"))
                                             .Replace("<<<<<<<3", lintStartFragment.ToString("D8"))
                                             .Replace("<<<<<<<4", lintEndFragment.ToString("D8"))
                                       + HTML_START + pstrHtml + HTML_END;

            Clipboard.SetText(lstrClipboardHtml, TextDataFormat.Html);
        }
    }
}
