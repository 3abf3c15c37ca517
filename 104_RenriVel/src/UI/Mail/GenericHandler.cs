/*
 * Display handler that passes a MIME part through unchanged. The wrapper reads the part's content
 * type and content stream on each access, and makePlain is not used.
 */
using RenriVel.Mail;
using System.IO;

namespace RenriVel.UI.Mail
{
    public class GenericHandler : IDisplayHandler
    {
        private class DisplayInformation : IDisplayInformation
        {
            private IMimePart part;

            public DisplayInformation(IMimePart part)
            {
                this.part = part;
            }

            public double AlternativeScore
            {
                get
                {
                    // The same fixed score of 0.1 is reported for every part this handler wraps.
                    return 0.1;
                }
            }

            public string ContentType
            {
                get
                {
                    return part.ContentType.ToString();
                }
            }

            public Stream ContentStream
            {
                get
                {
                    return this.part.ContentStream;
                }
            }
        }

        public IDisplayInformation GetDisplayInformation(IMimePart part, bool makePlain)
        {
            return new DisplayInformation(part);
        }
    }
}
