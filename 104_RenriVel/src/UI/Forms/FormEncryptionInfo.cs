/*
 * Shows a dialog that lists a message's encryption details as grid rows, each with a name, a
 * description and an Ok or Failed status, built either from a decoded PGP message or from an
 * IEncryptionInfo result. Each public constructor first runs the private one, which sets up the
 * designer controls, the grid columns, the empty row list and an OK header icon. It then calls one
 * loadData overload, which clears the rows, adds new ones, binds the list to the grid and switches
 * the header to a warning if any row failed. Status icons are not bound; the grid asks for them
 * through CellNeedImage, based on each row's status. OnLayout then locks the form height to fit
 * the laid-out table.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.UI.Mail;
using RenriVel.UI.Security;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Dialog used for displaying details about messages encryption.
	/// </summary>
	public class FormEncryptionInfo : BorderlessBaseForm
	{
			/// <summary>
			/// Row outcome: it picks the tick or cross icon for the row, and any Failed row turns
			/// the header into a warning.
			/// </summary>
			private enum ItemStatus
		{
			Ok,
			Failed
		}

	/// <summary>
	/// Set only by the IEncryptionInfo overload of loadData; the PGP path leaves it null.
	/// </summary>
	private IEncryptionInfo? encryptionInfo;

	/// <summary>
	/// Created once in the private constructor and cleared at the start of each loadData call, so
	/// rows never pile up across loads.
	/// </summary>
	private readonly BindableList<UIEncryptionInfo> items;

	/// <summary>
	/// First certificate from EncryptionCertificates, or null if there is none; it drives several
	/// rows and the certificate details button. The PGP path never sets it.
	/// </summary>
	private RenriVel.Security.Certificate? certificate;

		#region Constructors

		/// <summary>
		/// InitializeComponent must run before defineGridViewColumns because it creates
		/// controlDataGridInfo, and items must exist before either loadData overload uses it. The
		/// header starts as OK and is replaced only when a row fails.
		/// </summary>
		private FormEncryptionInfo()
		{
			InitializeComponent();
			defineGridViewColumns();
			items = new BindableList<UIEncryptionInfo>();

			pictureBoxEncryptionState.ImageList = MultiResImageResources.Ok;
		}

		/// <summary>
		/// Creates an instance of this dialog.
		/// </summary>
		public FormEncryptionInfo(IEncryptionInfo info)
			: this()
		{
			loadData(info);
		}

		/// <summary>
		/// Runs the shared setup, then fills the rows from the decoded PGP message.
		/// </summary>
		public FormEncryptionInfo(PGPDecodedMessage pgpDecodedMessage, string emailFrom)
			: this()
		{
			loadData(pgpDecodedMessage);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Sets the theme for this dialog.
		/// </summary>
		/// <param name="theme">Theme to set.</param>
		protected override void setTheme(IColorTheme theme)
		{
			base.setTheme(theme);
			// Gives the grid the themed form background so it blends in; Invalidate repaints it
			// with the new colour.
			controlDataGridInfo.BackColor = BackColor;
			controlDataGridInfo.Invalidate();
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Defines controlDataGridInfo grid view columns.
		/// </summary>
		private void defineGridViewColumns()
		{
			// Icon column
			DataGridColumn statusImageColumn = new DataGridColumn("StatusImage", string.Empty, 25);
			// The image comes from the CellNeedImage handler instead of a bound property; that
			// handler finds this column by the name "StatusImage".
			statusImageColumn.UseBindingImages = true;
			statusImageColumn.UseFixedWidth = true;
			statusImageColumn.ShowSortArrow = false;
			statusImageColumn.ContentHorizontalAlign = HorizontalAlignment.Center;
			statusImageColumn.ContentVerticalAlign = VerticalAlignment.Center;
			controlDataGridInfo.Columns.Add(statusImageColumn);

			// Name column
			DataGridColumn nameColumn = new DataGridColumn(Resources.UI.Forms.EncryptionInfoColumnItem, 130);
			// The setter stores an empty string for any value that is not a string, so Name never
			// becomes null.
			nameColumn.SetBinding<UIEncryptionInfo>(item => item.Name, (item, value) => item.Name = value as string ?? string.Empty);
			nameColumn.ShowSortArrow = false;
			controlDataGridInfo.Columns.Add(nameColumn);

			// Description column
			DataGridColumn descriptionColumn = new DataGridColumn(Resources.UI.Forms.EncryptionInfoColumnDescription, 500);
			descriptionColumn.SetBinding<UIEncryptionInfo>(item => item.Description, (item, value) => item.Description = value as string ?? string.Empty);
			descriptionColumn.ShowSortArrow = false;
			controlDataGridInfo.Columns.Add(descriptionColumn);
		}

		/// <summary>
		/// Loads data related to given decoded PGP message.
		/// </summary>
		/// <param name="decodedMessage">Decoded PGP message instance.</param>
		private void loadData(PGPDecodedMessage decodedMessage)
		{
			// The checks run in a fixed order, and the first one that fails adds a single Failed
			// row. Only when every check passes are five rows added. For example, if the key is
			// found but its password is wrong, the grid shows one row whose description includes
			// EncryptionKeyId.
			items.Clear();
			if (!decodedMessage.IsMessageFormatOk)
			{
				var formatErrorItem = new UIEncryptionInfo();
				formatErrorItem.Name = Resources.UI.Forms.Decryption;
				formatErrorItem.Description = Resources.UI.Forms.MessageIsMalformed;
				formatErrorItem.Status = ItemStatus.Failed;
				items.Add(formatErrorItem);
			}
			else if (!decodedMessage.IsEncryptionKeyAvailable)
			{
				var keyMissingItem = new UIEncryptionInfo();
				keyMissingItem.Name = Resources.UI.Forms.Decryption;
				keyMissingItem.Description = string.Format(Resources.UI.Forms.PrivateKeyNotFound, decodedMessage.EncryptionKeyId);
				keyMissingItem.Status = ItemStatus.Failed;
				items.Add(keyMissingItem);
			}
			else if (!decodedMessage.IsEncryptionKeyPasswordOk)
			{
				var keyPasswordIssueItem = new UIEncryptionInfo();
				keyPasswordIssueItem.Name = Resources.UI.Forms.Decryption;
				keyPasswordIssueItem.Description = string.Format(Resources.UI.Forms.PasswordForPrivateKey, decodedMessage.EncryptionKeyId);
				keyPasswordIssueItem.Status = ItemStatus.Failed;
				items.Add(keyPasswordIssueItem);
			}
			else if (!decodedMessage.IsDecryptedSuccessfuly)
			{
				var decryptionFailedItem = new UIEncryptionInfo();
				decryptionFailedItem.Name = Resources.UI.Forms.Decryption;
				decryptionFailedItem.Description = string.Format(Resources.UI.Forms.DecryptionFailed, decodedMessage.EncryptionKeyId);
				decryptionFailedItem.Status = ItemStatus.Failed;
				items.Add(decryptionFailedItem);
			}
			else if (decodedMessage.HasIntegrityProtection == true && decodedMessage.IsIntegrityVerified != true)
			{
				var integrityCompromisedItem = new UIEncryptionInfo();
				integrityCompromisedItem.Name = Resources.UI.Forms.Decryption;
				integrityCompromisedItem.Description = Resources.UI.Forms.DataIntegrityHasBeenCompromised;
				integrityCompromisedItem.Status = ItemStatus.Failed;
				items.Add(integrityCompromisedItem);
			}
			else if (decodedMessage.HasIntegrityProtection == false && (decodedMessage.IsSigned != true || decodedMessage.IsSignatureVerified != true))
			{
				var encryptedItem = new UIEncryptionInfo();
				encryptedItem.Name = Resources.UI.Forms.Decryption;
				encryptedItem.Description = Resources.UI.Forms.MessageHasNeitherIntegrityNorSignature;
				encryptedItem.Status = ItemStatus.Failed;
				items.Add(encryptedItem);
			}
			else
			{
				var encryptedItem = new UIEncryptionInfo();
				encryptedItem.Name = Resources.UI.Forms.Decryption;
				encryptedItem.Description = Resources.UI.Forms.MessageDecryptedSuccessfully;
				encryptedItem.Status = ItemStatus.Ok;
				items.Add(encryptedItem);

				var encryptionKeyItem = new UIEncryptionInfo();
				encryptionKeyItem.Name = Resources.UI.Forms.EncryptionKey;
				encryptionKeyItem.Description = string.Format(Resources.UI.Forms.PrivateKeyID, decodedMessage.EncryptionKeyUserId, decodedMessage.EncryptionKeyId);
				encryptionKeyItem.Status = ItemStatus.Ok;
				items.Add(encryptionKeyItem);

				var algorithmItem = new UIEncryptionInfo();
				algorithmItem.Name = Resources.UI.Forms.EncryptionInfoAlgorithm;
				algorithmItem.Description = string.Format(Resources.UI.Forms.EncryptionInfoAlgorithmDescription, decodedMessage.EncryptionKeyAlgorithm, decodedMessage.EncryptionKeySize);
				algorithmItem.Status = ItemStatus.Ok;
				items.Add(algorithmItem);

				var symmetricItem = new UIEncryptionInfo();
				symmetricItem.Name = Resources.UI.Forms.SymmetricAlgorithm;
				symmetricItem.Description = decodedMessage.EncryptionSymmetricAlgorithm ?? string.Empty;
				symmetricItem.Status = ItemStatus.Ok;
				items.Add(symmetricItem);

				var validityItem = new UIEncryptionInfo();
				validityItem.Name = Resources.UI.Forms.KeyValidity;
				// A null validity result counts as outside the validity period. This row alone can
				// turn the success path into a warning.
				validityItem.Description = decodedMessage.IsPublicKeyInValidityPeriod ?? false ? Resources.UI.Forms.EmailDateInsideKeyValidity : Resources.UI.Forms.EmailDateOutsideKeyValidity;
				validityItem.Status = decodedMessage.IsPublicKeyInValidityPeriod ?? false ? ItemStatus.Ok : ItemStatus.Failed;
				items.Add(validityItem);
			}

			// The button stays hidden on this path because no certificate is loaded for PGP
			// results.
			controlDataGridInfo.SetDataSource(items);
			buttonCertificateDetails.Visible = false;

			// Here the warning icon is set through ImageList, while the IEncryptionInfo overload
			// sets a scaled Image directly.
			if (!items.All(x => x.Status == ItemStatus.Ok))
			{
				pictureBoxEncryptionState.ImageList = MultiResImageResources.Warning;
				labelEncryptionState.Text = Resources.UI.Forms.TheEncryptionHasProblem;
			}
		}

		/// <summary>
		/// Loads data related to given load result instance.
		/// </summary>
		/// <param name="encryptionInfo">Message solution result instance.</param>
		private void loadData(IEncryptionInfo encryptionInfo)
		{
			// Also keeps the info in a field. The certificate field is reassigned only when the
			// info is not null.
			items.Clear();
			this.encryptionInfo = encryptionInfo;

			// With null info no rows are added and the grid is not rebound. All() on the empty
			// list returns true, so the header stays OK.
			if (this.encryptionInfo != null)
			{
				certificate = this.encryptionInfo.EncryptionCertificates.FirstOrDefault();

				// So we have message encrypted, but we were not able to decrypt it
				if (!string.IsNullOrEmpty(this.encryptionInfo.EncryptionError))
				{
					var encryptionMessageErrorCaption = new UIEncryptionInfo();
					encryptionMessageErrorCaption.Name = Resources.UI.Forms.EncryptionMessageErrorCaption;
					encryptionMessageErrorCaption.Description = this.encryptionInfo.EncryptionError;
					encryptionMessageErrorCaption.Status = ItemStatus.Failed;
					items.Add(encryptionMessageErrorCaption);
				}
				else
				{
					// Encryption status
					if (certificate != null)
					{
						// Algorithm
						var encryptionAlgorithm = new UIEncryptionInfo();
						encryptionAlgorithm.Name = Resources.UI.Forms.EncryptionInfoAlgorithm;
						// Without algorithm data, the row shows the unknown-status text and is
						// marked Failed.
						if (this.encryptionInfo.Algorithm != null)
						{
							encryptionAlgorithm.Description = string.Format(Resources.UI.Forms.EncryptionInfoAlgorithmDescription, this.encryptionInfo.Algorithm.FriendlyName, this.encryptionInfo.Algorithm.KeyLength);
							encryptionAlgorithm.Status = ItemStatus.Ok;
						}
						else
						{
							encryptionAlgorithm.Description = Resources.UI.Forms.EncryptionInfoUnknownStatus;
							encryptionAlgorithm.Status = ItemStatus.Failed;
						}
						items.Add(encryptionAlgorithm);

						// Identification
						var encryptionIdentification = new UIEncryptionInfo();
						encryptionIdentification.Name = Resources.UI.Forms.EncryptionInfoIdentification;
						// The row passes if either the issuer or the serial number is present.
						// With a serial but no issuer, the serial-only format is used. With both
						// empty, the row shows unknown status and fails.
						if (!string.IsNullOrEmpty(this.encryptionInfo.EncryptionCertificateIssuer) || !string.IsNullOrEmpty(this.encryptionInfo.EncryptionCertificateSerialNumber))
						{
							if (string.IsNullOrEmpty(this.encryptionInfo.EncryptionCertificateIssuer))
							{
								encryptionIdentification.Description = string.Format(Resources.UI.Forms.EncryptionInfoIdentificationDescriptionSerialOnly, this.encryptionInfo.EncryptionCertificateSerialNumber);
							}
							else
							{
								encryptionIdentification.Description = string.Format(Resources.UI.Forms.EncryptionInfoIdentificationDescription, this.encryptionInfo.EncryptionCertificateIssuer, this.encryptionInfo.EncryptionCertificateSerialNumber);
							}

							encryptionIdentification.Status = ItemStatus.Ok;
						}
						else
						{
							encryptionIdentification.Description = Resources.UI.Forms.EncryptionInfoUnknownStatus;
							encryptionIdentification.Status = ItemStatus.Failed;
						}
						items.Add(encryptionIdentification);
					}

					// Local Certificate
					var encryptionLocalCertificate = new UIEncryptionInfo();
					encryptionLocalCertificate.Name = Resources.UI.Forms.EncryptionInfoLocalCertificate;
					if (certificate != null)
					{
						// Shows the certificate's friendly name and the first of its serial
						// numbers.
						encryptionLocalCertificate.Description = string.Format(Resources.UI.Forms.EncryptionInfoLocalCertificateDescription, certificate.FriendlyName, certificate.SerialNumbers.First());
						encryptionLocalCertificate.Status = ItemStatus.Ok;
					}
					else
					{
						encryptionLocalCertificate.Description = Resources.UI.Forms.CertificateNotFound;
						encryptionLocalCertificate.Status = ItemStatus.Failed;
					}
					items.Add(encryptionLocalCertificate);

					// Certificate details button
					var showCertificateButton = certificate != null && !certificate.IsPgpCertificate;
					// Visible and Enabled are set together, so the button is usable only for a
					// non-PGP certificate.
					buttonCertificateDetails.Visible = showCertificateButton;
					buttonCertificateDetails.Enabled = showCertificateButton;

					if (certificate != null)
					{
						// Validation
						var encryptionUserValidation = new UIEncryptionInfo()
						{
							Name = Resources.UI.Forms.EncryptionInfoValidation,
							Description = encryptionInfo.CertificateValidationError?.Description ?? string.Empty
						};

						// A missing validation error counts as Ok, and the description then stays
						// empty.
						if (encryptionInfo.CertificateValidationError == null || encryptionInfo.CertificateValidationError.Error == ValidationErrorType.NoError)
						{
							encryptionUserValidation.Status = ItemStatus.Ok;
						}
						else
						{
							encryptionUserValidation.Status = ItemStatus.Failed;
						}

						// Add item to the list if it fails or it's a certificate
						if (encryptionUserValidation.Status == ItemStatus.Failed || !certificate.IsPgpCertificate)
						{
							// For a PGP certificate that passed validation, no validation row is
							// added, so a clean PGP result shows no empty validation line.
							items.Add(encryptionUserValidation);
						}
					}
				}

				// Binding happens only inside the non-null branch, after all rows are added.
				controlDataGridInfo.SetDataSource(items);
			}

			if (!items.All(x => x.Status == ItemStatus.Ok))
			{
				// The warning image is picked for a 16x16 size scaled to this form's DPI, matching
				// the row icons.
				pictureBoxEncryptionState.Image = MultiResImageResources.Warning.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)));
				labelEncryptionState.Text = Resources.UI.Forms.TheEncryptionHasProblem;
			}
		}
		#endregion

		#region Instance controls events handlers

		/// <summary>
		/// Certificate details button click event - displays certificate details.
		/// </summary>
		private void buttonCertificateDetails_Click(object sender, EventArgs e)
		{
			// Without a certificate the click does nothing. A certificate with no X509 data shows
			// an error box instead of the details view.
			if (certificate != null)
			{
				if (certificate.X509Certificate == null)
				{
					Common.UI.MessageBox.Show(this, Resources.Security_base.CertificateDetailsCertificateInvalid, Resources.Security_base.CertificateDetails, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					CertificateUI.DisplayCertificate(certificate.X509Certificate);
				}
			}
		}
		#endregion

		#region Instance events handlers
		protected override void OnLayout(LayoutEventArgs levent)
		{
			// On macOS the third table column is collapsed to zero width. The count check keeps
			// the index in range.
			if (OperatingSystem.IsMacOS() && tableEncryptionDetails.ColumnStyles.Count > 2)
			{
				tableEncryptionDetails.ColumnStyles[2].Width = 0f;
			}

			base.OnLayout(levent);

			// Border height is the outer height minus the client height. Example: outer height 439
			// with client height 400 gives 39; a table height of 300, table margin 6 and form
			// padding 10 then give 39 + 300 + 10 = 349.
			var borderHeight = Height - ClientSize.Height;
			int height = borderHeight + tableEncryptionDetails.Size.Height + Math.Max(tableEncryptionDetails.Margin.Vertical, Padding.Vertical);

			// Setting the minimum and maximum heights equal locks the height to the content, while
			// the width may grow from 700 without limit. The check skips the assignment when both
			// already match, so a repeat layout pass does not set them again.
			if (height != MaximumSize.Height || height != MinimumSize.Height)
			{
				MaximumSize = new Size(int.MaxValue, height);
				MinimumSize = new Size(700, height);
			}
		}
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Runs after base.OnLoad, so the bold label font is based on the form font in effect
			// at load time.
			setFont();
		}

		protected override void OnFontChanged(EventArgs e)
		{
			base.OnFontChanged(e);

			// The font can change before InitializeComponent has created the label, so the label
			// may still be null here.
			if (labelEncryptionState != null)
			{
				setFont();
			}
		}

		private void setFont()
		{
			// Builds a bold variant of the current form font through FontCache, so the state
			// caption stands out from the rest.
			labelEncryptionState.Font = FontCache.CreateFont(Font, FontStyle.Bold);
		}

		private void buttonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void FormEncryptionInfo_Load(object sender, EventArgs e)
		{

		}

		private void ControlDataGridInfo_CellNeedImage(object sender, DataGridCellNeedValueEventArgs e)
		{
			// Only the status column with a UIEncryptionInfo row gets an image; other cells keep
			// whatever value they already have.
			if (e.Column?.Name == "StatusImage" && e.BoundObject is UIEncryptionInfo encryptionItem)
			{
				// Both icons use a 16x16 size scaled to this form's DPI.
				var imageSize = ScaleUtils.Scale(this, new Size(16, 16));

				switch (encryptionItem.Status)
				{
					case ItemStatus.Ok:
						e.Value = MultiResImageResources.TickGreen.GetSuitableImageForSize(imageSize);

						break;

					case ItemStatus.Failed:
						e.Value = MultiResImageResources.CrossRed.GetSuitableImageForSize(imageSize);

						break;

					default:
						// Only reached if a status outside the two defined values is stored in a
						// row.
						throw new InvalidOperationException($"Invalid {nameof(ItemStatus)} value: {encryptionItem.Status}");
				}
			}
		}
		#endregion

		#region Designer-generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components is released only on explicit disposal; base.Dispose always runs.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEncryptionInfo));
			this.tableEncryptionDetails = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.labelDescription = new RenriVel.Common.UI.Controls.LabelEx();
			this.pictureBoxEncryptionState = new RenriVel.Common.UI.Controls.PictureBoxEx();
			this.labelEncryptionState = new RenriVel.Common.UI.Controls.LabelEx();
			this.controlDataGridInfo = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			this.flowLayoutPanel_Buttons = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.buttonClose = new RenriVel.Common.UI.Controls.ControlButton();
			this.buttonCertificateDetails = new RenriVel.Common.UI.Controls.ControlButton();
			this.tableEncryptionDetails.SuspendLayout();
			this.flowLayoutPanel_Buttons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// tableEncryptionDetails
			// 
			resources.ApplyResources(this.tableEncryptionDetails, "tableEncryptionDetails");
			this.tableEncryptionDetails.Controls.Add(this.labelDescription, 0, 0);
			this.tableEncryptionDetails.Controls.Add(this.pictureBoxEncryptionState, 0, 1);
			this.tableEncryptionDetails.Controls.Add(this.labelEncryptionState, 1, 1);
			this.tableEncryptionDetails.Controls.Add(this.controlDataGridInfo, 0, 2);
			this.tableEncryptionDetails.Controls.Add(this.flowLayoutPanel_Buttons, 1, 4);
			this.tableEncryptionDetails.Name = "tableEncryptionDetails";
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.tableEncryptionDetails.SetColumnSpan(this.labelDescription, 2);
			this.labelDescription.Name = "labelDescription";
			// 
			// pictureBoxEncryptionState
			// 
			this.pictureBoxEncryptionState.AutoSizing = true;
			this.pictureBoxEncryptionState.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.pictureBoxEncryptionState.ImageListDefaultSize = new System.Drawing.Size(16, 16);
			resources.ApplyResources(this.pictureBoxEncryptionState, "pictureBoxEncryptionState");
			this.pictureBoxEncryptionState.Name = "pictureBoxEncryptionState";
			// 
			// labelEncryptionState
			// 
			resources.ApplyResources(this.labelEncryptionState, "labelEncryptionState");
			this.labelEncryptionState.Name = "labelEncryptionState";
			// 
			// controlDataGridInfo
			// 
			this.controlDataGridInfo.AutoHeight = true;
			this.controlDataGridInfo.AutoHideVerticalScrollbar = false;
			this.controlDataGridInfo.AutomaticallyResizeColumnsToFit = true;
			this.controlDataGridInfo.BackColor = System.Drawing.SystemColors.Control;
			this.tableEncryptionDetails.SetColumnSpan(this.controlDataGridInfo, 2);
			resources.ApplyResources(this.controlDataGridInfo, "controlDataGridInfo");
			this.controlDataGridInfo.MaxAutoHeightRows = 10;
			this.controlDataGridInfo.Name = "controlDataGridInfo";
			this.controlDataGridInfo.ShowColumnHeader = false;
			this.controlDataGridInfo.UseSorting = true;
			this.controlDataGridInfo.CellNeedImage += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.ControlDataGridInfo_CellNeedImage);
			// 
			// flowLayoutPanel_Buttons
			// 
			resources.ApplyResources(this.flowLayoutPanel_Buttons, "flowLayoutPanel_Buttons");
			this.flowLayoutPanel_Buttons.Controls.Add(this.buttonClose);
			this.flowLayoutPanel_Buttons.Controls.Add(this.buttonCertificateDetails);
			this.flowLayoutPanel_Buttons.Name = "flowLayoutPanel_Buttons";
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonCertificateDetails
			// 
			resources.ApplyResources(this.buttonCertificateDetails, "buttonCertificateDetails");
			this.buttonCertificateDetails.Name = "buttonCertificateDetails";
			this.buttonCertificateDetails.Click += new System.EventHandler(this.buttonCertificateDetails_Click);
			// 
			// FormEncryptionInfo
			// 
			resources.ApplyResources(this, "$this");
			this.CancelButton = buttonClose;
			this.Controls.Add(tableEncryptionDetails);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEncryptionInfo";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormEncryptionInfo_Load);
			this.tableEncryptionDetails.ResumeLayout(false);
			this.tableEncryptionDetails.PerformLayout();
			this.flowLayoutPanel_Buttons.ResumeLayout(false);
			this.flowLayoutPanel_Buttons.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Created and laid out in InitializeComponent; the code above assumes they are set once
		/// the constructor finishes.
		/// </summary>
		private TableLayoutPanelEx tableEncryptionDetails;
		private ControlButton buttonClose;
		private ControlDataGrid controlDataGridInfo;
		private LabelEx labelDescription;
		private LabelEx labelEncryptionState;
		private PictureBoxEx pictureBoxEncryptionState;
		private ControlButton buttonCertificateDetails;
		private FlowLayoutPanelEx flowLayoutPanel_Buttons;
		#endregion

	/// <summary>
	/// Item displayed in the encryption info grid.
	/// </summary>
	private class UIEncryptionInfo
	{

		/// <summary>
		/// Status of given item
		/// </summary>
		public ItemStatus Status { get; set; }

		/// <summary>
		/// Item name
		/// </summary>
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Item description
		/// </summary>
		public string Description { get; set; } = string.Empty;


		/// <summary>
		/// Creates new instance of UIEncryptionInfo
		/// </summary>
		public UIEncryptionInfo()
		{
		}
	}
	}
}
