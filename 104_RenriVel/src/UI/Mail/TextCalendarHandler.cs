/*
 * Reports every MIME part it handles as UTF-8 HTML. GetDisplayInformation wraps the part in a
 * private DisplayInformation whose content type, media type, charset, plainness and score are
 * fixed values.
 */
namespace RenriVel.UI.Mail
{
    using RenriVel.Mail;
    public class TextCalendarHandler : IDisplayHandler
    {
        /// <summary>
        /// Each call returns a new DisplayInformation, and makePlain does not change the result.
        /// </summary>
        public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain)
        {
            return new DisplayInformation(part);
        }

        private class DisplayInformation : IDisplayInformation
        {
            public DisplayInformation(IMimePart part)
            {
            }

            /// <summary>
            /// This value combines MediaType and CharSet, so changing either of them means changing
            /// this string by hand to match.
            /// </summary>
            public string ContentType
            {
                get
                {
                    return "text/html; charset=utf-8";
                }
            }

            public string MediaType => "text/html";

            public bool IsPlain => false;

            public string CharSet => "utf-8";

            /// <summary>As any text part the generic handler shows.</summary>
            public double AlternativeScore => 0.1;

            /// <summary>
            /// Each read builds a new stream from the UTF-8 bytes of the builder's text, so readers
            /// never share one stream object.
            /// </summary>
            public System.IO.Stream ContentStream
            {
                get
                {
                    var html = new System.Text.StringBuilder();

                    return new Streams.ScatteredMemoryStream(
                        System.Text.Encoding.UTF8.GetBytes(html.ToString()));
                }
            }
        }
    }
}
