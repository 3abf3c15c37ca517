/*
 * Display handler that shows a MIME part as it is. Its information object reads the type, charset
 * and content straight from the part on each access.
 */
using System.IO;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    public class GenericHandler : IDisplayHandler
    {
        private class DisplayInformation : IDisplayInformation
        {
            private readonly IMimePart part;

            public DisplayInformation(IMimePart part)
            {
                this.part = part;
            }

            /// <summary>
            /// Above the score of 0 given to DummyDisplayInformation, which is never chosen as an
            /// alternative.
            /// </summary>
            public double AlternativeScore => 0.1;

            public string ContentType => part.ContentType.ToString();

            public string MediaType => part.ContentType.MediaType;
            public bool IsPlain => MediaType.Equals("text/plain", StringComparison.OrdinalIgnoreCase);

            public string CharSet
            {
                get
                {
                    // An empty charset is reported as null, the same as a missing one.
                    string charSet = part.ContentType.CharSet;

                    if (charSet == null || string.IsNullOrEmpty(charSet))
                    {
                        return null;
                    }
                    else
                    {
                        return charSet;
                    }
                }
            }

            /// <summary>
            /// Not cached: each read asks the part for its ContentStream again.
            /// </summary>
            public Stream ContentStream => part.ContentStream;
        }
        /// <summary>
        /// makePlain is not used, so every part gets the same wrapper.
        /// </summary>
        public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain)
        {
            return new DisplayInformation(part);
        }
    }
}
