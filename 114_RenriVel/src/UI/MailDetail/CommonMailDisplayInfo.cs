using System.Collections.Generic;
using System.IO;
using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;
using RenriVel.UI.Mail;
using MailFlags = RenriVel.Storage.MailFlags;

namespace RenriVel.UI.MailDetail;

/// <summary>
/// A mail shown in the message view. Keeps the stored (original) mail and the mail that is shown,
/// which a decoder may replace with the decrypted one, and the per-message display state.
/// </summary>
public abstract class CommonMailDisplayInfo : CommonMessageDisplayInfo
{
    private bool readInPlaintext;

    protected CommonMailDisplayInfo(IMail mail)
    {
        OriginalMail = mail;
        Mail = mail;
    }

    public IMail OriginalMail { get; }

    public override IMail Mail { get; protected set; }

    public override MessageDisplayInfoType MessageDisplayInfoType => MessageDisplayInfoType.Mail;

    public MailItem MailItem => OriginalMail as MailItem;

    /// <summary>The decoder of an encrypted or signed mail, once it was decoded.</summary>
    public ICryptographicDecoder Decoder => Mail as ICryptographicDecoder;

    public bool Initialized { get; protected set; }

    public bool NotDownloaded { get; set; }

    public bool DisplayUnsafeContent { get; set; }

    public bool DisplayTrackingPixel { get; set; }

    public bool HasTrackingPixel { get; set; }

    public bool ReloadAndAllowImages { get; set; }

    public HashSet<string> AttemptedURLs { get; } = new HashSet<string>();

    /// <summary>The translation of the mail; shown in place of the mail's body while its Show is set.</summary>
    public RenriVel.UI.Mail.ITranslation? Translation { get; set; }

    public override bool IsUnread => MailItem?.IsUnread == true;

    public override bool IsRecent => MailItem != null && (MailItem.Flags & MailFlags.Recent) != 0;

    public override void MarkAsRead()
    {
        if (MailItem != null)
        {
            MailItem.IsUnread = false;
        }
    }

    public override void RemoveRecentFlag()
    {
        if (MailItem != null)
        {
            MailItem.Flags &= ~MailFlags.Recent;
        }
    }

    /// <summary>
    /// Whether the shown body holds an inline (ASCII-armored) PGP message or signed message.
    /// </summary>
    public bool ContainsInlinePgp
    {
        get
        {
            if (!TryGetDisplayInformation(out var displayInformation) || displayInformation == null)
            {
                return false;
            }

            using var reader = new StreamReader(displayInformation.ContentStream);
            var text = reader.ReadToEnd();
            return text.Contains(RenriVel.Security.ArmoredPGPMarker.MessageBegin) || text.Contains(RenriVel.Security.ArmoredPGPMarker.SignedMessageBegin);
        }
    }

    /// <summary>
    /// Decodes the mail if needed and runs BaseInit once; the front end supplies its settings.
    /// </summary>
    public abstract void CheckIfInitialized();

    /// <summary>
    /// Reads the display settings and builds the view of the shown mail.
    /// </summary>
    protected void BaseInit(Settings.Settings settings)
    {
        readInPlaintext = settings.ReadInPlaintext;
        CreateView();
    }

    protected void CreateView()
    {
        View = new MailView(Mail, null);
    }

    protected virtual bool ShouldReadInPlainText()
    {
        return readInPlaintext;
    }

    /// <summary>Style sheet for the translated text of this mail.</summary>
    protected abstract string GetTranslationCss();

    /// <summary>
    /// The best body of the shown mail. Fails when the mail is not downloaded yet.
    /// </summary>
    public bool TryGetDisplayInformation(out IDisplayInformation displayInformation)
    {
        CheckIfInitialized();
        displayInformation = null;
        if (NotDownloaded)
        {
            return false;
        }

        if (Translation?.Show == true)
        {
            displayInformation = new TranslationDisplayInformation(Translation, GetTranslationCss());
            return true;
        }

        try
        {
            displayInformation = BaseCommonOperations.GetBestDisplayInformation(View, ShouldReadInPlainText());
            return true;
        }
        catch (IOException)
        {
            NotDownloaded = true;
            return false;
        }
    }
}
