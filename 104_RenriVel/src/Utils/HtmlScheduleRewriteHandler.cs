/*
 * Its only added behavior is writing an image stream into the builder as a base64 image source,
 * through the shared StringBuilder extension with null as the third argument.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using RenriVel.Common.UI;
using RenriVel.Mail;
using RenriVel.Streams;

namespace RenriVel.Utils
{
    public class HtmlScheduleRewriteHandler : HtmlScheduleRewriteHandlerBase
    {
        public HtmlScheduleRewriteHandler(IList<Attachment> linkedResources, HtmlScheduleRewriteHandlerBase.HtmlScheduleRewriteHandlerMode mode) : base(linkedResources, mode) { }

        protected override void WriteBase64EncodedImageStream(StringBuilder sb, Stream stream) => RenriVel.HtmlOperations.StringBuilderImageExtensions.GetBase64EncodedImageSource(sb, stream, null);
    }
}
