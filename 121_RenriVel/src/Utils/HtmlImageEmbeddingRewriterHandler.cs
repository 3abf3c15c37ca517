/*
 * Plugs platform details into the base image-embedding rewriter: the "localfile" scheme, a dummy
 * compose prefix, message lookup through the msg protocol, and MIME types derived from file names.
 */
namespace RenriVel.Utils;

public sealed class HtmlImageEmbeddingRewriterHandler : BaseHtmlImageEmbeddingRewriterHandler
{
    private readonly RenriVel.Mobile.UI.Web.CustomProtocols.MsgProtocol msgProtocol;

    public HtmlImageEmbeddingRewriterHandler(bool resizeImages, RenriVel.Mail.MailView originalMailView, System.Collections.Generic.ICollection<RenriVel.Mail.IMimePart> embeddedParts, RenriVel.Mobile.UI.Web.CustomProtocols.MsgProtocol msgProtocol)
        : base(resizeImages, originalMailView, embeddedParts)
    {
        this.msgProtocol = msgProtocol;
        // This is assigned after the base constructor has already run.
        this.LocalFileUri = "localfile";
    }

    protected override string DummyComposePrefix => "msg://dummy_compose/";

    protected override RenriVel.Mail.IMailInfo GetMessageInfo(string messageId)
    {
        // Returns null when no protocol was passed to the constructor.
        return msgProtocol?.GetMessageInfo(messageId);
    }

    protected override string MimeTypeFromFilename(string filename)
    {
        return RenriVel.Attachments.FileExtensionContentTypeMap.MapFileNameToContentType(filename);
    }
}
