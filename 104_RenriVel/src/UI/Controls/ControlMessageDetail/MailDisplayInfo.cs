/*
 * Wraps one mail for the message detail view. On first use it runs a decoder over the mail when
 * one is needed, with passphrase prompts tied to the owner's dialog, and then decides from the
 * privacy and licensing settings whether external content and tracking pixels may be shown.
 * CheckIfInitialized does this once under a lock. Setting AskForEncryptionPassword decodes again
 * and rebuilds the view, and the decoder reads that same flag to choose whether to ask for a
 * password. Attachment lookups, blocked tracking providers and the two attachment style flags are
 * kept here for the detail control to fill and read.
 */
namespace RenriVel.UI.Controls.ControlMessageDetail;

using System.IO;
using System.Threading;
using RenriVel.Avatar;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Settings;
using RenriVel.UI.Mail;
using RenriVel.UI.MailDetail;
using RenriVel.UI.Security;
using RenriVel.HtmlConversion;
using RenriVel.Resources;

public class MailDisplayInfo : CommonMailDisplayInfo, InternetProtocol.IDisplayInformationSource
{
	/// <summary>
	/// Handed to the decoder factory through the AskForEncryptionPassword getter each time
	/// DecodeMailIfNeeded runs.
	/// </summary>
	private bool askForEncryptionPassword;
	private readonly RenriVel.Security.SecurityManager securityManager;
	private readonly PassphraseSource passphraseSource;
	/// <summary>
	/// True only while CheckIfInitialized is working. DecodeMailIfNeeded reads
	/// AskForEncryptionPassword, whose getter calls CheckIfInitialized again on the same thread.
	/// The lock lets that thread back in, so this flag is what makes the nested call return instead
	/// of recursing.
	/// </summary>
	private bool initializing;
	private bool cloudAttachmentStyleShouldBeRemoved;
	private bool smartAttachmentStyleShouldBeRemoved;

	internal EmailAnalysisState EmailAnalysisState { get; } = new EmailAnalysisState();

	public MailDisplayInfo(ControlMessageDetail owner, IMail mail, RenriVel.Security.SecurityManager securityManager, PassphraseSource passphraseSource) : base(mail)
	{
		Owner = owner;
		this.securityManager = securityManager;
		this.passphraseSource = passphraseSource;
	}

	public ControlMessageDetail Owner { get; protected set; }

	private System.Collections.Generic.Dictionary<string, RenriVel.Mail.Attachment> attachmentIDs;

	/// <summary>
	/// The shown attachments by the id the page knows them under; created on first access, so
	/// callers can add entries without a null check.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, RenriVel.Mail.Attachment> AttachmentIDs
		=> attachmentIDs ??= new System.Collections.Generic.Dictionary<string, RenriVel.Mail.Attachment>();

	/// <summary>
	/// The message's embedded resources by content id; null until assigned.
	/// </summary>
	public System.Collections.Generic.Dictionary<string, RenriVel.Mail.Attachment> LinkedResources { get; set; }

	/// <summary>
	/// Whether the message is shown read-only (no changes to it from the detail).
	/// </summary>
	public bool ReadOnly { get; set; }

	/// <summary>
	/// The tracking providers whose pixels in the message were blocked, each once.
	/// </summary>
	public System.Collections.Generic.List<string> AttemptedTrackingProviders { get; } = new System.Collections.Generic.List<string>();

	/// <summary>
	/// Whether a text part of the message holds an inline (ASCII-armored) encrypted PGP message.
	/// </summary>
	public bool ContainsInlinePgp => ContainsInlinePgpPart(OriginalMail.MimeStructure);

	/// <summary>
	/// Walks the MIME tree depth first. A part with subparts is true if any child is. Only leaf
	/// parts of type text are read, whole, decoded with their declared charset or UTF-8 when none
	/// is given, and tested for an armored PGP message.
	/// </summary>
	private static bool ContainsInlinePgpPart(IMimePart? part)
	{
		if (part == null)
			return false;
		if (part.Subparts.Count > 0)
			return System.Linq.Enumerable.Any(part.Subparts, ContainsInlinePgpPart);
		if (!string.Equals(part.ContentType.Type, "text", System.StringComparison.OrdinalIgnoreCase))
			return false;

		System.Text.Encoding encoding;
		try
		{
			encoding = part.ContentType.CharSet != null ? System.Text.Encoding.GetEncoding(part.ContentType.CharSet) : System.Text.Encoding.UTF8;
		}
		catch (System.ArgumentException)
		{
			encoding = System.Text.Encoding.UTF8;
		}

		// Disposing the reader also disposes the stream it was given.
		using var reader = new StreamReader(part.ContentStream, encoding);
		return RenriVel.Security.ArmoredPGPMarker.IsPgpMessage(reader.ReadToEnd());
	}

	public override void CheckIfInitialized()
	{
		// Fast path without the lock. The check is repeated inside the lock because another thread
		// may have finished in between.
		if (Initialized)
		{
			return;
		}

		lock (this)
		{
			if (Initialized || initializing)
			{
				return;
			}

			try
			{
				initializing = true;
				DecodeMailIfNeeded();
				BaseInit(Program.Settings);

				// Each exception below is tried only while content is still blocked, so the first
				// one that matches wins. Example: with BlockExternalImages and both the whitelist
				// and contact-list flags set, a sender missing from the whitelist but present in
				// the contacts ends with DisplayUnsafeContent true.
				if (DisplayUnsafeContent == false)
				{
					if (Program.Settings.PrivacyExternalContentOption == PrivacyExternalContentOption.AlwaysShowExternalContent)
					{
						DisplayUnsafeContent = true;
					}

					if (DisplayUnsafeContent == false && Program.Settings.PrivacyExternalContentOption == PrivacyExternalContentOption.BlockExternalImages)
					{
						if (Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(PrivacyExternalContentBlockExceptionsOptions.Whitelist))
						{
							DisplayUnsafeContent = CommonOperations.IsUnsafeContentWhitelistedAddress(MailEnvelope.From.Address);
						}

						if (DisplayUnsafeContent == false && Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(PrivacyExternalContentBlockExceptionsOptions.PeopleInContactList))
						{
							DisplayUnsafeContent = CommonOperations.IsUnsafeContentWhitelistedContact(MailEnvelope.From.Address);
						}

						// The tracking pixel exception applies only when the mail tracking feature
						// is licensed, the EmailTrackingDetected flag is set and the message has a
						// pixel.
						if (DisplayUnsafeContent == false && Program.LicensingManager.IsFeatureRestricted(null, RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature.MailTracking) == false && Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(PrivacyExternalContentBlockExceptionsOptions.EmailTrackingDetected) && HasTrackingPixel)
						{
							DisplayUnsafeContent = true;
						}
					}

					// In the "show when no tracking is detected" mode, whitelisted senders are let
					// through here as well.
					if (DisplayUnsafeContent == false && Program.Settings.PrivacyExternalContentOption == PrivacyExternalContentOption.DisplayImagesWhenTrackingNotDetected && Program.Settings.PrivacyExternalContentDisplayWhitelistSenders)
					{
						DisplayUnsafeContent = CommonOperations.IsUnsafeContentWhitelistedAddress(MailEnvelope.From.Address);
					}
				}

				// When the mail tracking feature is restricted and content is shown, the tracking
				// pixel is shown along with it.
				if (DisplayUnsafeContent == true && Program.LicensingManager.IsFeatureRestricted(null, RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature.MailTracking))
				{
					DisplayTrackingPixel = true;
				}
			}
			finally
			{
				// Runs even when decoding or BaseInit throws, so a failed initialization is marked
				// done and is not tried again.
				Initialized = true;
				initializing = false;
			}
		}
	}

	/// <summary>
	/// The getter initializes first. The setter stores the flag, decodes again and rebuilds the
	/// view so that the new password choice takes effect at once.
	/// </summary>
	public bool AskForEncryptionPassword
	{
		get
		{
			CheckIfInitialized();
			return askForEncryptionPassword;
		}

		set
		{
			askForEncryptionPassword = value;
			DecodeMailIfNeeded();
			CreateView();
		}
	}

	/// <summary>
	/// Blocks on the async decoder creation. When a decoder is returned it replaces Mail, while
	/// OriginalMail stays the source for later decodes. An IOException while reading marks the
	/// message as not downloaded instead of failing.
	/// </summary>
	private void DecodeMailIfNeeded()
	{
		try
		{
			if (DecoderFactory.IsDecoderNeeded(OriginalMail))
			{
				var decoder = RenriVel.Abstractions.UI.Security.CommonOperations.CreateDecoderWithCallbacksAsync(OriginalMail, securityManager, passphraseSource, new PassphraseSourceUIInteraction(Owner.DialogOwner, false), AskForEncryptionPassword).GetAwaiter().GetResult();
				if (decoder != null)
				{
					Mail = (IMail)decoder;
				}
			}
		}
		catch (IOException)
		{
			NotDownloaded = true;
		}
	}

	protected override bool ShouldReadInPlainText()
	{
		return Owner.ShouldReadInPlainText();
	}

	/// <summary>
	/// Built once and shared by every instance; GetTranslationCss returns it.
	/// </summary>
	private static string css = MailCss.GetCssText(MailCssType.Full);

	/// <summary>
	/// Explicit interface implementation that forwards to the base class.
	/// </summary>
	bool InternetProtocol.IDisplayInformationSource.TryGetDisplayInformation(out IDisplayInformation displayInformation)
	{
		return base.TryGetDisplayInformation(out displayInformation);
	}

	protected override string GetTranslationCss()
	{
		return css;
	}

	/// <summary>
	/// Each attachment style flag has its own lock, so reads and writes of one never wait on the
	/// other.
	/// </summary>
	public bool CloudAttachmentStyleShouldBeRemoved
	{
		get
		{
			using (cloudAttachmentStyleShouldBeRemovedLock.EnterScope())
			{
				return cloudAttachmentStyleShouldBeRemoved;
			}
		}

		set
		{
			using (cloudAttachmentStyleShouldBeRemovedLock.EnterScope())
			{
				cloudAttachmentStyleShouldBeRemoved = value;
			}
		}
	}

	private readonly System.Threading.Lock cloudAttachmentStyleShouldBeRemovedLock = new();
	private readonly System.Threading.Lock smartAttachmentStyleShouldBeRemovedLock = new();
	public bool SmartAttachmentStyleShouldBeRemoved
	{
		get
		{
			using (smartAttachmentStyleShouldBeRemovedLock.EnterScope())
			{
				return smartAttachmentStyleShouldBeRemoved;
			}
		}

		set
		{
			using (smartAttachmentStyleShouldBeRemovedLock.EnterScope())
			{
				smartAttachmentStyleShouldBeRemoved = value;
			}
		}
	}
}
