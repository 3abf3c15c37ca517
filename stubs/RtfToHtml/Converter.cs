// Replacement for the RtfToHtml converter library, with the members MsgParser calls. The conversion is
// done by the RtfPipe package, which also unwraps HTML that the RTF encapsulates (\fromhtml).
using System;

namespace RtfToHtml
{
    public class Converter
    {
        private readonly string rtf;
        private readonly bool rfc1521Content;

        /// <param name="rtf">The RTF text.</param>
        /// <param name="rfc1521Content">Whether the RTF carries mail content (HTML or text
        /// encapsulated in it) rather than a plain RTF document; RtfPipe tells the two apart from the
        /// RTF itself.</param>
        public Converter(string rtf, bool rfc1521Content)
        {
            this.rtf = rtf;
            this.rfc1521Content = rfc1521Content;
        }

        /// <summary>
        /// The HTML for the RTF text.
        /// </summary>
        /// <exception cref="Itenso.Rtf.RtfException">The RTF text cannot be read.</exception>
        public string Convert()
        {
            try
            {
                return RtfPipe.Rtf.ToHtml(rtf);
            }
            catch (Exception ex)
            {
                throw new Itenso.Rtf.RtfException("The RTF text cannot be converted to HTML.", ex);
            }
        }
    }
}
