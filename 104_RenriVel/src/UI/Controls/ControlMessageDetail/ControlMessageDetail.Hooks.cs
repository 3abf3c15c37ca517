using System.ComponentModel;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Mail;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.UI.MailDetail;

namespace RenriVel.UI.Controls.ControlMessageDetail;

/// <summary>
/// The members the mail detail (<see cref="ControlMailDetail"/>) builds on: the dialog owner, the
/// left padding of the messages, the account behind the shown message, the display info of a mail,
/// and the hooks for custom link schemes and e-mail analysis.
/// </summary>
public partial class ControlMessageDetail
{
	private int leftPadding;

	/// <summary>
	/// The window that owns the dialogs this view opens; when not set, the form holding the view.
	/// </summary>
	[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public virtual Control? DialogOwner
	{
		get
		{
			return dialogOwner;
		}
		set
		{
			dialogOwner = value;
		}
	}

	/// <summary>
	/// Space in pixels left of the message headers and bodies.
	/// </summary>
	[DefaultValue(0)]
	public virtual int LeftPadding
	{
		get
		{
			return leftPadding;
		}
		set
		{
			leftPadding = value;
			// The headers and the message frames are moved right by the padding, as a style sheet
			// of its own so a later change replaces it.
			webBrowser?.InsertStyle($".header {{ padding-left: {leftPadding}px; }} iframe {{ margin-left: {leftPadding}px; }}", "left_padding");
		}
	}

	protected IWin32Window GetDialogOwner()
	{
		// Falls back to the containing form when no explicit dialog owner is set.
		return DialogOwner ?? FindForm();
	}

	/// <summary>
	/// The account a message written from this view (a mailto link, for example) is sent from: the
	/// account the compose policy picks when the shown message names none.
	/// </summary>
	protected virtual MailAccount? getAccount()
	{
		return UIUtils.PickMailComposeAccount((MailAccount?)null);
	}

	/// <summary>
	/// The display info of <paramref name="mail"/> as this view shows it.
	/// </summary>
	public virtual CommonMailDisplayInfo? CreateDisplayInfo(IMail mail)
	{
		return mail == null ? null : new MailDisplayInfo(this, mail, Program.SecurityManager, Program.PassphraseSource);
	}

	/// <summary>
	/// Handles a link of a scheme only a derived view knows; returns whether it did. The base view
	/// knows none, so the link goes on to the default handling.
	/// </summary>
	protected virtual bool HandleCustomScheme(Uri uri, BrowseEventArgs e)
	{
		return false;
	}

	/// <summary>
	/// Shows the result of the e-mail analysis of a message. The base view has no analysis banners
	/// (replies, detected tasks and events); the mail detail adds them.
	/// </summary>
	protected virtual void UpdateEmailAnalysisUI(string messageId, MailDisplayInfo info, AnalyzeEmailResponse? analysis)
	{
	}
}
