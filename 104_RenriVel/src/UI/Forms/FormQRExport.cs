/*
 * Provides an abstract export window; each subclass supplies the exporter through GetExporter.
 * Pressing Export first runs the certificate export preparation. If passwords, refresh tokens or
 * private keys are included, it then requires user verification, and then calls OpenTransferForm.
 * OpenTransferForm uploads the export as a long operation and gets back a blob id, an AES key and
 * an IV. It turns these into a transfer URL and shows that URL as a QR code in FormQRCodeTransfer.
 * The format version is read from update configuration and capped at the current version.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Exporters.Settings;
using RenriVel.Security;
using RenriVel.Settings;
using RenriVel.Utils;
using System;
using System.Drawing;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	public abstract partial class FormQRExport : BorderlessBaseForm
	{
		/// <summary>
		/// Update-configuration key that can lower the export format version.
		/// </summary>
		private const string QrExportFormatVersionConfigurationKey = "QrExportFormatVersion";

		private System.ComponentModel.IContainer components;
		private LinkLabelEx linkLabelLearnMore;
		protected LabelEx labelCaption;
		protected LabelEx labelDescription;
		protected SeparatorBox separatorOptions;
		protected TableLayoutPanelEx panelOptions;
		protected FlowLayoutPanelEx flowLayoutPanelButtons;
		protected ControlButton buttonExport;
		protected TableLayoutPanelEx tableLayoutPanelMain;
		protected ControlButton buttonCancel;

		/// <summary>
		/// Requires a non-blank export API URL and no DisableQRCodeExport registry flag; OnLoad
		/// closes the window with Cancel when either check fails.
		/// </summary>
		public static bool QRExportAvailable
		{
			get
			{
				return !string.IsNullOrWhiteSpace(BrandingUtils.QRCodeExportApiUrl) &&
					!RegistrySettings.GetValue("DisableQRCodeExport", false);
			}
		}

		public FormQRExport()
		{
			InitializeComponent();
			SetFont();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			if (!QRExportAvailable)
			{
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
		}

		/// <summary>
		/// The height is fitted before the handle exists, on a DPI change and when the window is
		/// shown; only the height changes, set to the table height plus vertical padding.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			this.updateFormSize();

			base.OnHandleCreated(e);
		}

		protected override void OnDpiChanged(EventArgs e)
		{
			base.OnDpiChanged(e);
			this.updateFormSize();
		}

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			this.updateFormSize();
		}

		private void updateFormSize()
		{
			this.ClientSize = new Size(
				this.ClientSize.Width,
				this.tableLayoutPanelMain.Height + this.Padding.Vertical);
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			SetFont();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys key = (keyData & Keys.KeyCode);

			if (key == Keys.Escape)
			{
				Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		private void SetFont()
		{
			this.labelCaption.Font = FontCache.TryCreateSemiboldFont(this.Font.FontFamily.Name, this.Font.SizeInPoints * 1.4f);
		}

		/// <summary>The export of what this window transfers (settings, accounts, templates, certificates).</summary>
		protected abstract SettingsExport GetExporter();

		private void cancelButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// If the certificate preparation is declined or verification fails, the handler returns
		/// and nothing is uploaded.
		/// </summary>
		private async void onlineTransferButton_Click(object sender, EventArgs e)
		{
			var exporter = GetExporter();
			if (!CertificateExportWarningDialog.TryPrepareExporter(this, exporter, out var certificateExportPlan))
				return;

			if (exporter.IncludePassword != PasswordExport.No ||
				exporter.IncludeOAuthRefreshToken ||
				exporter.ExportPrivateKeys)
			{
				var verificationResult = await Program.BiometricProtection.VerifyUserAsync(
					this,
					Resources.UI.Security.SensitiveDataIsBeingExportedFromApp);

				if (verificationResult == UserVerificationResult.Failure)
					return;
			}

			FormQRExport.OpenTransferForm(this, exporter, certificateExportPlan);
		}

		/// <summary>
		/// Upload errors are reported inside the lambda, which then returns null, so the transfer
		/// dialog opens only when all three values came back.
		/// </summary>
		public static void OpenTransferForm(
			Form owner,
			SettingsExporter exporter,
			CertificateExportPlan? certificateExportPlan = null)
		{
			// The version is resolved once, so the exporter and the URL's v parameter use the same
			// value.
			var targetFormatVersion = GetQrExportFormatVersion();

			var result = Program.LongOperationService.AwaitTaskAsLongOperation(
				RenriVel.Resources.Exporters.Exporters_base.Exporting,
				async ct =>
				{
					try
					{
						// The client is disposed when the lambda finishes, on either success or
						// error.
						using var client = ((IInteractionController)Program.InteractionController).CreateHttpClient(null, null, false, true, false, null, true);
						var (blobId, aesKey, aesIV) = await exporter.ExportToEMSyncAsync(
							client,
							BrandingUtils.QRCodeExportApiUrl!,
							BrandingUtils.ShortBrandName,
							BrandingUtils.ShortVersion,
							Licensing.LicensingManager.HwGuid,
							ct,
							certificateExportPlan,
							targetFormatVersion).ConfigureAwait(false);

						// The cast to a nullable tuple lets the same lambda also return null.
						return ((string?, string?, string?)?)(blobId, aesKey, aesIV);
					}
					catch (HttpRequestException ex)
					{
						UploadFailed(owner, ex);
					}
					catch (Exception ex)
					{
						MessageBox.Show(
							 owner,
							string.Format(RenriVel.Resources.Exporters.Eml.AnErrorOccurredDuringTheExport0, ex.Message),
							Resources.UI_base.ErrorTitle,
							MessageBoxButtons.OK,
							MessageBoxIcon.Error);
					}

					return null;
				});

			if (result != null &&
				result.Value.Item1 is string blobId &&
				result.Value.Item2 is string aesKey &&
				result.Value.Item3 is string aesIV)
			{
				// The blob id is escaped into the path template, while the key and the IV travel
				// as query parameters.
				var url = string.Format(
					BrandingUtils.QRCodeExportTransferUrl,
					Uri.EscapeDataString(blobId));

				var transferUri = UIUtils.AddStandardUrlQuery(
					url,
					("v", targetFormatVersion.ToString(CultureInfo.InvariantCulture)),
					("key", aesKey),
					("iv", aesIV));

				try
				{
					using var dlg = new FormQRCodeTransfer(transferUri);
					dlg.ShowDialog(owner);

					// The owner gets OK only after the QR dialog closes without throwing; a
					// failure to build or show it is reported instead.
					owner.DialogResult = DialogResult.OK;
				}
				catch (Exception ex)
				{
					MessageBox.Show(
						 owner,
						string.Format(RenriVel.Resources.Exporters.Eml.AnErrorOccurredDuringTheExport0, ex.Message),
						Resources.UI_base.ErrorTitle,
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}
		}

		internal static int GetQrExportFormatVersion()
		{
			int configuredFormatVersion = Transformation.CurrentFormatVersion;

			string? configuredValue = Updates.UpdateManager.Instance.GetConfigurationValue(
				QrExportFormatVersionConfigurationKey);

			return ResolveQrExportFormatVersion(configuredValue, configuredFormatVersion);
		}

		/// <summary>
		/// For example, null, "abc" or "-1" give currentFormatVersion; "2" with current 5 gives 2;
		/// "9" with current 5 gives 5.
		/// </summary>
		internal static int ResolveQrExportFormatVersion(string? configuredValue, int currentFormatVersion)
		{
			if (!int.TryParse(configuredValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out int targetFormatVersion) ||
				targetFormatVersion < 0)
			{
				return currentFormatVersion;
			}

			return Math.Min(targetFormatVersion, currentFormatVersion);
		}

		/// <summary>
		/// The status code is read from the exception's Data; 413 Request Entity Too Large gets a
		/// dedicated message, and any other failure gets the generic one.
		/// </summary>
		private static void UploadFailed(Form owner, HttpRequestException ex)
		{
			if (ex.Data[nameof(HttpResponseMessage.StatusCode)] is HttpStatusCode.RequestEntityTooLarge)
			{
				MessageBox.Show(
					owner,
					Resources.UI.QRCodeExport.ExportedPayloadTooLargeMessage,
					Resources.UI_base.ErrorTitle,
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
				return;
			}

			MessageBox.Show(
				 owner,
				string.Format(RenriVel.Resources.Exporters.Eml.AnErrorOccurredDuringTheExport0, ex.Message),
				Resources.UI_base.ErrorTitle,
				MessageBoxButtons.OK,
				MessageBoxIcon.Error);
		}

		/// <summary>
		/// Opens the info page with the standard query parameters added.
		/// </summary>
		private void linkLabelLearnMore_Click(object sender, EventArgs e)
		{
			UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.QRCodeExportInfoUrl));
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormQRExport));
			this.separatorOptions = new SeparatorBox();
			this.panelOptions = new TableLayoutPanelEx();
			this.flowLayoutPanelButtons = new FlowLayoutPanelEx();
			this.buttonExport = new ControlButton();
			this.buttonCancel = new ControlButton();
			this.tableLayoutPanelMain = new TableLayoutPanelEx();
			this.labelCaption = new LabelEx();
			this.labelDescription = new LabelEx();
			this.linkLabelLearnMore = new LinkLabelEx();
			this.separatorOptions.SuspendLayout();
			this.flowLayoutPanelButtons.SuspendLayout();
			this.tableLayoutPanelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// separatorOptions
			// 
			resources.ApplyResources(this.separatorOptions, "separatorOptions");
			this.separatorOptions.BoxStyle = SeparatorBox.Style.Bottom;
			this.separatorOptions.Controls.Add(this.panelOptions);
			this.separatorOptions.Name = "separatorOptions";
			// 
			// panelOptions
			// 
			resources.ApplyResources(this.panelOptions, "panelOptions");
			this.panelOptions.Name = "panelOptions";
			// 
			// flowLayoutPanelButtons
			// 
			resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
			this.flowLayoutPanelButtons.Controls.Add(this.buttonExport);
			this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
			this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
			// 
			// buttonExport
			// 
			resources.ApplyResources(this.buttonExport, "buttonExport");
			this.buttonExport.IsHighlighted = true;
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Click += new EventHandler(this.onlineTransferButton_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Click += new EventHandler(this.cancelButton_Click);
			// 
			// tableLayoutPanelMain
			// 
			resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
			this.tableLayoutPanelMain.Controls.Add(this.labelCaption, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.labelDescription, 0, 1);
			this.tableLayoutPanelMain.Controls.Add(this.linkLabelLearnMore, 0, 2);
			this.tableLayoutPanelMain.Controls.Add(this.separatorOptions, 0, 3);
			this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, 5);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			// 
			// labelCaption
			// 
			resources.ApplyResources(this.labelCaption, "labelCaption");
			this.labelCaption.Name = "labelCaption";
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// linkLabelLearnMore
			// 
			resources.ApplyResources(this.linkLabelLearnMore, "linkLabelLearnMore");
			this.linkLabelLearnMore.Name = "linkLabelLearnMore";
			this.linkLabelLearnMore.TabStop = true;
			this.linkLabelLearnMore.Click += new EventHandler(this.linkLabelLearnMore_Click);
			// 
			// FormQRExport
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanelMain);
			this.DoubleBuffered = true;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormQRExport";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.separatorOptions.ResumeLayout(false);
			this.separatorOptions.PerformLayout();
			this.flowLayoutPanelButtons.ResumeLayout(false);
			this.flowLayoutPanelButtons.PerformLayout();
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
