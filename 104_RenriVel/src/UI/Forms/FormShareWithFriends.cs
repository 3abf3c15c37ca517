/*
 * Shows a borderless invite dialog that lets the user share the application by email or by opening
 * invite pages for two social services in the browser. When the branding feature flag for
 * server-downloaded dialogs is set, LoadBackground asks the remote service for a background image
 * URL and a link URL, downloads the bitmap, sizes the form to it and lays out the three buttons
 * along the bottom. Otherwise OnPaint draws a locally supplied header and description over the
 * built-in background. Loaded and the BackgroundLoaded event report success, and ShowForm loads
 * synchronously before choosing between the dialog and an error message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.UI.Controls;
using RenriVel.Resources.UI;
using RenriVel.Remote;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Utils;
using RenriVel.Mail;
using System.Linq;
using RenriVel.Accounts.Mail;
using Microsoft.Extensions.DependencyInjection;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Holds the header and description text used for local painting, cached header measurements,
	/// the layout values OnPaint uses, and the link URL returned by the server.
	/// </summary>
	public class FormShareWithFriends : BorderlessBaseForm
	{
		/// <summary>
		/// Ids of the two custom buttons in the invalid-recipient TaskDialog; Show returns the id
		/// of the button the user picked.
		/// </summary>
		private const int ButtonSendId = 100;
		private const int ButtonCancelId = 101;

		private string header = string.Empty;
		private string description = string.Empty;
		/// <summary>
		/// The header split on '|'. Null, together with headerLengthsCache, makes the next paint
		/// split and measure it again.
		/// </summary>
		private string[] headerPartsCache = null;
		/// <summary>
		/// The measured width of each header part, plus one extra final slot holding their sum, so
		/// it is one element longer than headerPartsCache.
		/// </summary>
		private int[] headerLengthsCache = null;
		/// <summary>
		/// Unscaled pixel defaults; the local branch of LoadBackground replaces them with values
		/// scaled for the form.
		/// </summary>
		private int headerHeight = 52; 
		private int descriptionTop = 77;
		private int descriptionHeight = 134;
		/// <summary>
		/// Empty until the server supplies a link, and while empty, clicking the form does nothing.
		/// </summary>
		private string linkURL = string.Empty;

		#region Constructors

		private FormShareWithFriends()
		{
			InitializeComponent();
		}

		/// <summary>
		/// With true, the background loads synchronously on the constructing thread. With false,
		/// the caller must start loading, for example through LoadBackgroundAsync.
		/// </summary>
		public FormShareWithFriends(bool loadBackgroundImmediately):this()
		{
			Icon = BrandingUtils.ApplicationIcon;
			BackgroundImage = BrandingUtils.ShareWithFriendsBackground;
			this.AllowIconInvert = false;
			if (!UIUtils.DesignMode)
			{
				Text = "";
				// Dispose removes this handler.
				CultureChanger.Instance.CultureChanged += Instance_CultureChanged;
			}
			if (loadBackgroundImmediately) LoadBackground();
		}

		#endregion

		#region Support SelectDialogueBackground

		/// <summary>
		/// Runs LoadBackground on the thread pool. Completion is reported only through
		/// BackgroundLoaded, marshalled with SafeInvoke, so subscribe before calling.
		/// </summary>
		public void LoadBackgroundAsync()
		{
			System.Threading.Tasks.Task.Run(LoadBackground);
		}

		/// <summary>
		/// In server mode, Loaded stays false and no event is raised if the remote call reports
		/// failure, the download throws WebException, or any other exception reaches the catch.
		/// </summary>
		private void LoadBackground()
		{
			if ((BrandingUtils.Features & ApplicationFeatures.DownloadInviteFriendDialogFromServer) != 0)
			{
				try
				{
					Tuple<bool, TellFriendsDialogData> r = Program.ServiceProvider.GetService<IRemoteCalls>().GetTellFriendsDialog(BrandingUtils.BrandName, BrandingUtils.ShortVersion, System.Threading.Thread.CurrentThread.CurrentUICulture.Name, Licensing.LicensingManager.HwGuid);
					bool ok = r.Item1;
					if (ok)
					{
						// The link is stored before the image download, so it is kept even when
						// the download fails.
						linkURL = r.Item2.LinkURL;
						string url = r.Item2.BackgroundURL;
						ok = RefreshBackground(url);
					}

					if (ok)
					{
						Loaded = true;
						if (BackgroundLoaded != null)
							this.SafeInvoke(() => BackgroundLoaded(this, new ShareWithFriendsLoadedEventArgs(Loaded)));
					}
				}
				catch
				{
				}
			}
			else
			{
				RefreshCaptions();
				// Rescales the header and description layout for the form's display scaling before
				// OnPaint uses it.
				headerHeight = ScaleUtils.Scale(this, 52);
				descriptionTop = ScaleUtils.Scale(this, 77);
				descriptionHeight = ScaleUtils.Scale(this, 134);
				Loaded = true;
				if (BackgroundLoaded != null)
					this.SafeInvoke(() => BackgroundLoaded(this, new ShareWithFriendsLoadedEventArgs(Loaded)));
			}
		}

		/// <summary>
		/// Downloads the image and, on the UI thread, makes it the background and sizes the form by
		/// DPI/96. For example, a 600x400 bitmap at 144 DPI gives a 900x600 form. Only WebException
		/// returns false; other exceptions propagate to LoadBackground's catch.
		/// </summary>
		private bool RefreshBackground(string url)
		{
			try
			{
				Stream fileInfoStream = WebRequest.Create(url).GetResponse().GetResponseStream();
				Bitmap bitmap = new Bitmap(fileInfoStream);
				this.SafeInvoke(() =>
				{
					if (!IsDisposed && !Disposing)
					{
						this.BackgroundImage = bitmap;
						float scaleRatio = CommonUIUtils.GetDeviceDpi(this) / 96f;
						Size = new Size((int)(bitmap.Width * scaleRatio), (int)(bitmap.Height * scaleRatio));
					}
				});
			}
			catch (WebException)
			{
				return false;
			}

			// Queued after the resize so the button positions use the new Size.
			this.SafeInvoke(RefreshButtonLocations);

			return true;
		}

		/// <summary>
		/// Puts all three buttons 20 px above the bottom edge, starting at x=50, with each gap half
		/// the width left after three email-button widths and 100 px of margin. For example, width
		/// 600 and button width 100 give a gap of (600-300-100)/2 = 100, so the buttons start at x
		/// = 50, 250 and 450.
		/// </summary>
		private void RefreshButtonLocations()
		{
			int top = Size.Height - buttonEmail.Height - 20;
			buttonEmail.Location = new Point(50, top);
			buttonFacebook.Location = new Point(buttonEmail.Right + (Size.Width - buttonEmail.Width * 3 - 100) / 2, top);
			buttonTwitter.Location = new Point(buttonFacebook.Right + (Size.Width - buttonEmail.Width * 3 - 100) / 2, top);
		}

		public bool Loaded { get; private set; } = false;
		public event EventHandler<ShareWithFriendsLoadedEventArgs> BackgroundLoaded;

		#endregion

		/// <summary>
		/// The using block disposes the form whether the dialog or the error box is shown.
		/// </summary>
		public static void ShowForm()
		{
			Cursor.Current = Cursors.WaitCursor;
			using (FormShareWithFriends f = new FormShareWithFriends(loadBackgroundImmediately: true))
			{
				Cursor.Current = Cursors.Default;

				if (f.Loaded)
					f.ShowDialog(UIUtils.FindTopLevelForm());
				else
					RenriVel.Common.UI.MessageBox.Show(UIUtils.FindTopLevelForm(), Resources.UI.Forms.CannotLoadInviteDialogText, Resources.UI.Forms.CannotLoadInviteDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Clearing both caches makes OnPaint split and measure the new header on the next paint.
		/// </summary>
		private void RefreshCaptions()
		{
			description = BrandingUtils.ShareWithFriendsDescription;
			header = BrandingUtils.ShareWithFriendsHeader;

			//clear cache
			headerLengthsCache = null;
			headerPartsCache = null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// Text is painted only in local mode; in server mode the downloaded background is
			// shown as is.
			if ((BrandingUtils.Features & ApplicationFeatures.DownloadInviteFriendDialogFromServer) == 0)
			{
				Graphics graphics = e.Graphics;
				Rectangle headerBounds = new Rectangle(12,12,Width - 24,headerHeight);
				Rectangle descriptionBounds = new Rectangle(40, descriptionTop, Width - 80, descriptionHeight);

				TextFormatFlags textAlign = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
				TextFormatFlags measureFlags = TextFormatFlags.NoPadding | TextFormatFlags.VerticalCenter;
				Color bluePart = Color.FromArgb(0, 58, 89);
				Color orangePart = Color.FromArgb(250, 143, 16);
				Font headerFont = FontCache.CreateFont(Font.FontFamily, 22F, FontStyle.Bold);
				Font descriptionFont = FontCache.CreateFont(Font.FontFamily, 16F);

				TextRendererEx.DrawText(graphics, description, descriptionFont, descriptionBounds, Color.White, textAlign);
				// The header is split and measured once per header text. Each part is measured
				// without padding so the parts can be drawn side by side.
				if (headerPartsCache == null)
				{
					headerPartsCache = header.Split('|');
					headerLengthsCache = new int[headerPartsCache.Length + 1];
					int width = 0;
					for (int i = 0; i < headerPartsCache.Length; i++)
					{
						headerLengthsCache[i] = TextRenderer.MeasureText(graphics, headerPartsCache[i], headerFont, headerBounds.Size, measureFlags).Width;
						width += headerLengthsCache[i];
					}
					headerLengthsCache[headerPartsCache.Length] = width;
				}
				// The starting x centres the combined width, for example (576 - 400) / 2 = 88.
				int x = (headerBounds.Width - headerLengthsCache[headerPartsCache.Length]) / 2;
				for (int i = 0; i < headerPartsCache.Length; i++)
				{
					Rectangle partBounds = new Rectangle(x, headerBounds.Y, headerBounds.Width - x, headerBounds.Height);
					// Parts alternate colours by index, so "A|B|C" draws A and C in blue and B in
					// orange.
					TextRendererEx.DrawText(graphics, headerPartsCache[i], headerFont, partBounds, (i % 2 == 0) ? bluePart : orangePart, measureFlags);
					x += headerLengthsCache[i];
				}
			}
		}

		/// <summary>
		/// Reloads the localized text and repaints it after a culture switch.
		/// </summary>
		private void Instance_CultureChanged(object sender, EventArgs e)
		{
			RefreshCaptions();
			Invalidate();
		}

		/// <summary>
		/// Opens the invite page with the language, hardware id, brand name and default account
		/// address, each URL-escaped. With no default account, the address is empty.
		/// </summary>
		private void buttonFacebook_Click(object sender, EventArgs e)
		{
			MailAccount account = Program.AccountManager.DefaultLocalAccount;
			string url = "https://www.vendor.example/invite-facebook.ashx?lang={0}&hwguid={1}&applicationname={2}&email={3}";
			string u = string.Format(url,
					Uri.EscapeDataString(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName),
					Uri.EscapeDataString(Licensing.LicensingManager.HwGuid),
					Uri.EscapeDataString(BrandingUtils.BrandFullName),
					account != null ? Uri.EscapeDataString(account.MailConfiguration.EmailAddress.Address ?? string.Empty) : string.Empty);
			ExecuteService(u);
		}

		private void buttonTwitter_Click(object sender, EventArgs e)
		{
			MailAccount account = Program.AccountManager.DefaultLocalAccount;
			string url = "https://www.vendor.example/invite-twitter.ashx?lang={0}&hwguid={1}&applicationname={2}&email={3}";
			string u = string.Format(url,
					Uri.EscapeDataString(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName),
					Uri.EscapeDataString(Licensing.LicensingManager.HwGuid),
					Uri.EscapeDataString(BrandingUtils.BrandFullName),
					account != null ? Uri.EscapeDataString(account.MailConfiguration.EmailAddress.Address ?? string.Empty) : string.Empty);
			ExecuteService(u);
		}

		/// <summary>
		/// Opens a contact picker limited to email addresses. Its preview callback opens a preview
		/// page that carries the sender name. On OK, the invitation is sent inside a long-operation
		/// window and the outcome is shown.
		/// </summary>
		private void buttonEmail_Click(object sender, EventArgs e)
		{
			MailAccount account = Program.AccountManager.DefaultLocalAccount;
			using (var selectContactForm = new formSelectContact(formSelectContact.SelectContactType.ChooseEmailAddressOnly, true, null, Resources.UI.Forms.InvitationPreview, () =>
			{
			   string url = "https://www.vendor.example/tell-friends-preview.ashx?lang={0}&from={1}&hwguid={2}&applicationname={3}";
			   string u = string.Format(url,
					Uri.EscapeDataString(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName),
					Uri.EscapeDataString(account != null ? account.MailConfiguration.EmailAddress.Name ?? string.Empty : string.Empty),
					Uri.EscapeDataString(Licensing.LicensingManager.HwGuid),
					Uri.EscapeDataString(BrandingUtils.BrandFullName));
			   ExecuteService(u);
			}))
			{
				selectContactForm.RequiresConfirmation = true;
				selectContactForm.ConfirmationText = Resources.UI.Forms.QuestionSendInvitation;
				selectContactForm.ButtonOkText = Resources.UI.Forms.Send;
				selectContactForm.Text = Resources.UI.Forms.SelectContactsToInvite;
				selectContactForm.ButtonUsersVisible = false;
				selectContactForm.ButtonAddContactVisible = false;
				// Recipient validation happens in this handler, so an invalid choice can keep the
				// picker open.
				selectContactForm.FormClosing += formSelectContact_FormClosing;
				selectContactForm.SelectAllContactsPossible();

				if (selectContactForm.ShowDialog(this) == DialogResult.OK)
				{
					Exception exception = null;

					// The closure stores the outcome in exception, which the following lines read
					// after InitOperation returns.
					FormLongOperation.InitOperation(Resources.UI.Forms.SendingMessage, () =>
					{
						exception = SendMailMessage(selectContactForm.textUsers.GetTextWithExpandedDistributionLists());
					});

					if (exception == null)
					{
						RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.MessageWasSentSuccesfully, Resources.UI.Forms.OperationCompleted, MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					else
					{
						RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.MessageSendingOperationFailed, Resources.UI.Forms.OperationFailed, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
		}

		/// <summary>
		/// Checks recipients only when the picker closes with OK and CloseReason.None. With an
		/// invalid format, closing goes ahead if the ignore setting is on. Otherwise the user is
		/// asked: Send closes the picker, and saves the ignore setting if "don't ask" was ticked,
		/// while Cancel or any other result keeps the picker open. A valid but empty list is
		/// refused with a warning.
		/// </summary>
		private void formSelectContact_FormClosing(object sender, FormClosingEventArgs e)
		{
			var f = (formSelectContact)sender;
			if (e.CloseReason == CloseReason.None && f.DialogResult == DialogResult.OK)
			{
				bool wasValid = MailAddressCollection.TryParseFromDisplay(f.textUsers.GetTextWithExpandedDistributionLists(), out MailAddressCollection list);
				if (!wasValid)
				{
					if (Program.Settings.IgnoreInvalidRecipientFormat)
						return;
					else
					{
						var tDialog = new TaskDialog();
						tDialog.MainIcon = MessageBoxIcon.Question;
						tDialog.WindowTitle = Resources.UI.Forms.InvalidRecipientsFormat;
						tDialog.MainInstruction = Resources.UI.Forms.InvalidToRecipientsFormat;
						tDialog.Content = Resources.UI.Forms.DoYouWantToSendTheEmailAnyway;
						tDialog.VerificationFlagChecked = false;
						tDialog.VerificationText = Resources.UI.Controls_base.DontAskMeAgain;
						tDialog.Buttons = new[]{
											new TaskDialogButton(ButtonSendId, Resources.UI.Forms.Send),
											new TaskDialogButton(ButtonCancelId, Resources.UI.Forms.Cancel),
										};
						tDialog.DefaultButton = ButtonCancelId;
						switch (tDialog.Show(this))
						{
							case ButtonSendId:
								if (!tDialog.VerificationFlagChecked)
									return;
								Program.Settings.IgnoreInvalidRecipientFormat = true;
								break;
							case ButtonCancelId:
							default:
								f.textUsers.Focus();
								e.Cancel = true;
								break;
						}
					}
				}
				else
				{
					if (list.Count == 0)
					{
						e.Cancel = true;
						RenriVel.Common.UI.MessageBox.Show(f, Resources.UI.Forms.PleaseSelectAtLeastOneContact, Resources.UI.Forms.NoContactsSelected, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				}
			}
		}
		
		/// <summary>
		/// Escape without modifiers closes the dialog with Cancel.
		/// </summary>
		private void FormShareWithFriends_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				e.Handled = true;
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		/// <summary>
		/// Splits recipients on ';' and ',', trims them and removes duplicates, so "a@x; b@x,a@x"
		/// becomes ["a@x","b@x"]. Returns null on success, an InvalidOperationException with a
		/// localized message for each known failure, or the RemoteCallException itself. An unknown
		/// result throws.
		/// </summary>
		private Exception SendMailMessage(string recipients)
		{
			MailAccount account = Program.AccountManager.DefaultLocalAccount;
			try
			{
				TellFriendsResult result = Program.ServiceProvider.GetService<IRemoteCalls>().TellFriends(BrandingUtils.BrandFullName,
																 account != null ? account.MailConfiguration.EmailAddress.Name : string.Empty,
																 account != null ? account.MailConfiguration.EmailAddress.Address : string.Empty,
																 CultureInfo.CurrentUICulture.Name,
																 Licensing.LicensingManager.HwGuid,
																 recipients.Split(new[] { ';', ',' }).Select(m => m.Trim()).Distinct().ToArray());
				switch (result)
				{
					case TellFriendsResult.Success: return null;
					case TellFriendsResult.InternalError: return new InvalidOperationException(Resources.UI.Forms.InternalErrorOfTheServer);
					case TellFriendsResult.InvalidArgument: return new InvalidOperationException(Resources.UI.Forms.OneOfTheArgumentsHasInvalidValue);
					case TellFriendsResult.MissingRequiredFields: return new InvalidOperationException(Resources.UI.Forms.OneOfTheRequiredFieldsWasMissing);
					default: throw new InvalidOperationException("Unexpected result: " + result);
				}

			}
			catch (RemoteCallException e)
			{
				return e;
			}
		}

		private void ExecuteService(string uri)
		{
			UIUtils.OpenUrl(uri);
		}

		/// <summary>
		/// Opens the server link only if it parses as an absolute http or https URI; parse errors
		/// are ignored.
		/// </summary>
		private void FormShareWithFriends_Click(object sender, EventArgs e)
		{
			if (!string.IsNullOrEmpty(linkURL))
			{
				try
				{
					var uri = new Uri(linkURL);
					if (uri.Scheme == "http" || uri.Scheme == "https")
					{ 
						ExecuteService(linkURL);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		#region Form Stuff

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribing keeps the CultureChanger singleton from calling into a disposed
				// form.
				CultureChanger.Instance.CultureChanged -= Instance_CultureChanged;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormShareWithFriends));
			this.buttonFacebook = new controlButton();
			this.buttonTwitter = new controlButton();
			this.buttonEmail = new controlButton();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();

			resources.ApplyResources(this.buttonFacebook, "buttonFacebook");
			this.buttonFacebook.BackColor = System.Drawing.Color.Transparent;
			this.buttonFacebook.BitmapSource = Properties.Resources.buttonShareFacebook;
			this.buttonFacebook.Cursor = Common.UI.CommonUIUtils.HandCursor;
			this.buttonFacebook.DisabledBitmapSource = null;
			this.buttonFacebook.Image = null;
			this.buttonFacebook.Name = "buttonFacebook";
			this.buttonFacebook.Type = controlButton.ButtonType.PushAndHighlight;
			this.buttonFacebook.Click += new System.EventHandler(this.buttonFacebook_Click);
			// 
			// buttonTwitter
			// 
			resources.ApplyResources(this.buttonTwitter, "buttonTwitter");
			this.buttonTwitter.BackColor = System.Drawing.Color.Transparent;
			this.buttonTwitter.BitmapSource = Properties.Resources.buttonShareTwitter;
			this.buttonTwitter.Cursor = Common.UI.CommonUIUtils.HandCursor;
			this.buttonTwitter.DisabledBitmapSource = null;
			this.buttonTwitter.Image = null;
			this.buttonTwitter.Name = "buttonTwitter";
			this.buttonTwitter.Type = controlButton.ButtonType.PushAndHighlight;
			this.buttonTwitter.Click += new System.EventHandler(this.buttonTwitter_Click);
			// 
			// buttonEmail
			// 
			resources.ApplyResources(this.buttonEmail, "buttonEmail");
			this.buttonEmail.BackColor = System.Drawing.Color.Transparent;
			this.buttonEmail.BitmapSource = Properties.Resources.buttonShareEmail;
			this.buttonEmail.Cursor = Common.UI.CommonUIUtils.HandCursor;
			this.buttonEmail.DisabledBitmapSource = null;
			this.buttonEmail.Image = null;
			this.buttonEmail.Name = "buttonEmail";
			this.buttonEmail.Type = controlButton.ButtonType.PushAndHighlight;
			this.buttonEmail.Click += new System.EventHandler(this.buttonEmail_Click);
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buttonEmail);
			this.Controls.Add(this.buttonTwitter);
			this.Controls.Add(this.buttonFacebook);
			this.ForeColor = Color.White;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormShareWithFriends";
			this.ShowIcon = false;
			this.Click += new System.EventHandler(this.FormShareWithFriends_Click);
			this.KeyDown += new KeyEventHandler(FormShareWithFriends_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		#region Various UI Stuff
		private System.ComponentModel.IContainer components;

		private RenriVel.UI.Controls.controlButton buttonFacebook;
		private RenriVel.UI.Controls.controlButton buttonTwitter; 
		private RenriVel.UI.Controls.controlButton buttonEmail;
		#endregion
	}

	/// <summary>
	/// Success is true whenever this file raises BackgroundLoaded, because the event is raised only
	/// after Loaded is set.
	/// </summary>
	public class ShareWithFriendsLoadedEventArgs : System.EventArgs
	{
		public readonly bool Success;
		public ShareWithFriendsLoadedEventArgs(bool success)
		{
			Success = success;
		}
	}
}
