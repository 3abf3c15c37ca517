/*
 * Shows the signature status of a mail message in a fixed-height dialog, with one path for
 * certificate-based signatures (ISignatureInfo) and one for PGP-decoded messages. A constructor
 * builds both grids' columns, then a loadData overload fills the signer grid and sets the overall
 * status icon and text. Focusing a signer row refills the details grid, and the pgpDecodedMessage
 * field decides which path runs. Status icons are drawn on demand: each grid's CellNeedImage
 * handler converts an ItemStatus into a DPI-scaled tick or cross.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Resources;
using RenriVel.UI.Mail;
using RenriVel.UI.Notifications;
using RenriVel.UI.Security;
using ControlDataGrid = RenriVel.Common.UI.Controls.ControlDataGrid;

namespace RenriVel.UI.Forms
{
    public class FormSignatureInfo : BorderlessBaseForm
    {
        /// <summary>
        /// Shared by both grids' image columns and by both CellNeedImage handlers, which pick the
        /// status column by this name; changing it in one place alone would leave the icons blank.
        /// </summary>
        private const string StatusImageColumnName = "StatusImage";

        /// <summary>
        /// Kept so updateDetailData can read FromAddress when building the sender-matching row.
        /// </summary>
        private ISignatureInfo signatureInfo;

        private readonly BindableList<UISignerInfo> signerItems;
        private IContainer components;
        private TableLayoutPanelEx tableSignatureDetails;
        private ControlDataGrid.ControlDataGrid controlDataGridSignatures;
        private LabelEx labelDescription;
        private ControlDataGrid.ControlDataGrid controlDataGridDetails;
        private LabelEx labelSignatureValidation;
        private LabelEx labelSignatures;
        private LabelEx labelDetails;
        private PictureBoxEx pictureBoxSignatureValidation;
        private FlowLayoutPanelEx flowLayoutPanel_Buttons;
        private ControlButton buttonClose;
        private ControlButton buttonCertificateDetails;
        /// <summary>
        /// Non-null only when the PGP constructor was used; the focus handler checks it to choose
        /// UpdatePgpDetailData over updateDetailData.
        /// </summary>
        private readonly RenriVel.Security.PGPDecodedMessage pgpDecodedMessage;
        private readonly string emailFrom = string.Empty;

        /// <summary>
        /// One row of the details grid. Status defaults to Ok because Ok is the enum's zero value,
        /// so a row whose status is never set shows a green tick.
        /// </summary>
        private class UISignatureInfo
        {
            public ItemStatus Status { get; set; }
            public string Name { get; set; } = string.Empty;

            public string Description { get; set; } = string.Empty;
        }

        /// <summary>
        /// One row of the signer grid, built either from a certificate signer or from a PGP
        /// message. Info stays null for the PGP constructor.
        /// </summary>
        private class UISignerInfo
        {
            public string Description { get; }

            public SignerValidationInfo Info { get; }

            public ItemStatus Status { get; }

            public UISignerInfo(SignerValidationInfo info)
            {
                Info = info;

                // A decoding failure takes priority over the certificate, so a signer that failed
                // to decode shows the failure text even if a certificate is present.
                if (info.DecodingFailure != null)
                {
                    Description = Resources.UI.Forms.SignatureDecodingFailure;
                }
                else if (info.Certificate != null)
                {
                    Description = info.Certificate.FriendlyIdentification;
                }
                else
                {
                    Description = Resources.UI.Forms.CertificateNotFound;
                }

                // Any error on the signer marks the row Failed; the details grid shows which check
                // failed.
                Status = info.HasAnyError ? ItemStatus.Failed : ItemStatus.Ok;
            }

            public UISignerInfo(RenriVel.Security.PGPDecodedMessage decodedMessage)
            {
                if (!decodedMessage.IsSignatureKeyAvailable)
                {
                    Description = Resources.UI.Forms.CertificateNotFound;
                }
                else
                {
                    Description = decodedMessage.SignatureKeyUserId ?? string.Empty;
                }
                // The PGP row is always Ok; a PGP failure is reported by the warning label and in
                // the details rows instead.
                Status = ItemStatus.Ok;
            }
        }

        private enum ItemStatus
        {
            Ok,
            Failed,
        }

        /// <summary>
        /// Columns are defined before any loadData call sets a data source, and both public
        /// constructors chain here first.
        /// </summary>
        private FormSignatureInfo()
        {
            InitializeComponent();
            DefineSignerGridColumns();
            DefineSignatureDetailsGridColumns();

            signerItems = new BindableList<UISignerInfo>();
            // The Ok image set is the default; a loadData overload replaces the image with the
            // warning icon only when it finds an error.
            pictureBoxSignatureValidation.ImageList = MultiResImageResources.Ok;
        }

        public FormSignatureInfo(ISignatureInfo signatureInfo) : this()
        {
            loadData(signatureInfo);
        }

        public FormSignatureInfo(RenriVel.Security.PGPDecodedMessage pgpDecodedMessage, string emailFrom) : this()
        {
            this.pgpDecodedMessage = pgpDecodedMessage;
            this.emailFrom = emailFrom;
            loadData(pgpDecodedMessage);
        }

        protected override void setTheme(Common.UI.Themes.IColorTheme theme)
        {
            base.setTheme(theme);
            // The designer makes the details grid transparent; copying the themed form color keeps
            // it matching after a theme switch.
            controlDataGridDetails.BackColor = this.BackColor;
            controlDataGridDetails.Invalidate();
        }

        private void DefineSignatureDetailsGridColumns()
        {
            // The width of 25 is fixed; the cell image comes from
            // ControlDataGridDetails_CellNeedImage, not from a bound property.
            var imageColumn = new ControlDataGrid.DataGridColumn(StatusImageColumnName, string.Empty, 25)
            {
                UseBindingImages = true,
                UseFixedWidth = true,
                ShowSortArrow = false,
                ContentHorizontalAlign = HorizontalAlignment.Center,
                ContentVerticalAlign = ControlDataGrid.VerticalAlignment.Center
            };

            controlDataGridDetails.Columns.Add(imageColumn);

            var uiInfoNameColumn = new ControlDataGrid.DataGridColumn(
                RenriVel.Resources.UI.Forms.EncryptionInfoColumnItem,
                180);

            // Two-way binding on Name; the setter turns a non-string value into an empty string,
            // so Name never becomes null.
            uiInfoNameColumn.SetBinding<UISignatureInfo>(item => item.Name,
                (item, value) => item.Name = value as string ?? string.Empty);

            uiInfoNameColumn.ShowSortArrow = false;

            controlDataGridDetails.Columns.Add(uiInfoNameColumn);

            var uiInfoDescriptionColumn = new ControlDataGrid.DataGridColumn(
                RenriVel.Resources.UI.Forms.EncryptionInfoColumnDescription,
                550);

            uiInfoDescriptionColumn.SetBinding<UISignatureInfo>(item => item.Description,
                (item, value) => item.Description = value as string ?? string.Empty);

            uiInfoDescriptionColumn.ShowSortArrow = false;

            controlDataGridDetails.Columns.Add(uiInfoDescriptionColumn);
        }

        private void DefineSignerGridColumns()
        {
            // Same status column as the details grid, but without centered horizontal alignment.
            var imageColumn = new ControlDataGrid.DataGridColumn(StatusImageColumnName, string.Empty, 25)
            {
                UseBindingImages = true,
                UseFixedWidth = true,
                ShowSortArrow = false,
                ContentVerticalAlign = ControlDataGrid.VerticalAlignment.Center
            };

            controlDataGridSignatures.Columns.Add(imageColumn);

            var encryptionInfoDescColumn = new ControlDataGrid.DataGridColumn(
                RenriVel.Resources.UI.Forms.EncryptionInfoColumnDescription,
                700);

            // Read-only binding: UISignerInfo.Description has no setter, so no write-back delegate
            // is given.
            encryptionInfoDescColumn.SetBinding<UISignerInfo>(item => item.Description, null);

            encryptionInfoDescColumn.ShowSortArrow = false;

            controlDataGridSignatures.Columns.Add(encryptionInfoDescColumn);
        }

        private void loadData(RenriVel.Security.PGPDecodedMessage decodedMessage)
        {
            // Clears any previous rows so a repeated call does not append to them.
            signerItems.Clear();
            signerItems.Add(new UISignerInfo(decodedMessage));
            controlDataGridSignatures.SetDataSource(signerItems);
            if (controlDataGridSignatures.DataSource.EnsureNotNull().Count > 0)
            {
                controlDataGridSignatures.SelectFirst();
            }
            // Only the warning case changes the icon and label; otherwise the defaults set by the
            // designer and constructor stay.
            if (decodedMessage.HasAnySignatureErrors())
            {
                pictureBoxSignatureValidation.Image = MultiResImageResources.Warning.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
                labelSignatureValidation.Text = Resources.UI.Forms.TheSignatureIsNotValid;
            }
            // A PGP message always has exactly one signer, so the signer list and its caption are
            // always hidden on this path.
            controlDataGridSignatures.Visible = false;
            labelSignatures.Visible = false;
        }

        private void loadData(ISignatureInfo signatureInfo)
        {
            // Starts from the overall flag, and any signer with an error below also clears it. A
            // null signatureInfo leaves ok false, so the warning is shown with an empty signer
            // grid.
            bool ok = signatureInfo != null && !signatureInfo.HasSignatureError;

            signerItems.Clear();
            // Stored before the loop so updateDetailData, run when a row is focused, can reach
            // FromAddress.
            this.signatureInfo = signatureInfo;
            if (signatureInfo != null)
            {
                foreach (var info in signatureInfo.SignerValidationInfos)
                {
                    if (info.HasAnyError)
                    {
                        ok = false;
                    }

                    signerItems.Add(new UISignerInfo(info));
                }

                controlDataGridSignatures.SetDataSource(signerItems);
            }
            // The details grid is filled only by the focus-change handler, so selecting the first
            // signer is what puts details on screen.
            if (controlDataGridSignatures.DataSource.EnsureNotNull().Count > 0)
            {
                controlDataGridSignatures.SelectFirst();
            }
            if (!ok)
            {
                pictureBoxSignatureValidation.Image = MultiResImageResources.Warning.GetSuitableImageForSize(ScaleUtils.Scale(this, new Size(16, 16)), false);
                labelSignatureValidation.Text = Resources.UI.Forms.TheSignatureIsNotValid;
            }

            // With a single signer the list adds nothing, so it and its caption are hidden; with
            // zero or several signers they stay visible.
            if (signerItems.Count == 1)
            {
                controlDataGridSignatures.Visible = false;
                labelSignatures.Visible = false;
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // Height comes from the laid-out table plus the larger of its vertical margin and the
            // form's vertical padding.
            var desiredClientSize = new Size()
            {
                Height = tableSignatureDetails.Size.Height + Math.Max(tableSignatureDetails.Margin.Vertical, Padding.Vertical),
                Width = ClientSize.Width
            };

            // Adds the non-client height (caption and borders). Example: table 300, margin 6,
            // padding 10, frame 39 gives 300 + 10 + 39 = 349.
            int desiredFormHeight = desiredClientSize.Height + (Size.Height - ClientSize.Height);
            // Pinning both the minimum and maximum height to the same value lets the user resize
            // the form only horizontally, down to a 700-pixel minimum width.
            if (desiredFormHeight != MaximumSize.Height || desiredFormHeight != MinimumSize.Height)
            {
                MaximumSize = new Size(int.MaxValue, desiredFormHeight);
                MinimumSize = new Size(700, desiredFormHeight);
            }
        }

        /// <summary>
        /// Builds the certificate-path detail rows for one signer. A null info yields an empty grid
        /// and a hidden details button.
        /// </summary>
        private void updateDetailData(SignerValidationInfo info)
        {
            var uiSignatureInfoItems = new BindableList<UISignatureInfo>();
            if (info != null)
            {
                // A decoding failure becomes the only row; no algorithm or certificate checks
                // follow it.
                if (info.DecodingFailure != null)
                {
                    var decodingFailure = new UISignatureInfo();
                    decodingFailure.Name = Resources.UI.Forms.SignatureDecoding;
                    decodingFailure.Description = info.DecodingFailure;
                    decodingFailure.Status = ItemStatus.Failed;

                    uiSignatureInfoItems.Add(decodingFailure);
                }
                else
                {
                    // The algorithm, validation and sender rows exist only when a certificate was
                    // found; without one, only the certificate row below is added.
                    if (info.Certificate != null)
                    {
                        var signatureAlgorithm = new UISignatureInfo();
                        signatureAlgorithm.Name = Resources.UI.Forms.SignatureAlgorithm;

                        var alg = info.SignatureAlgorithm;
                        if (alg != null)
                        {
                            // Takes FriendlyName unless it is an empty string, in which case Value
                            // is used. Example: FriendlyName "" and Value "X" gives "X".
                            if (!string.IsNullOrEmpty(alg.FriendlyName) || !string.IsNullOrEmpty(alg.Value))
                            {
                                signatureAlgorithm.Description = string.Empty == alg.FriendlyName ? alg.Value : alg.FriendlyName;
                                signatureAlgorithm.Status = ItemStatus.Ok;
                            }
                            else
                            {
                                signatureAlgorithm.Description = Resources.UI.Forms.Uknown;
                                signatureAlgorithm.Status = ItemStatus.Failed;
                            }

                            // The signature algorithm row is added only when the algorithm object
                            // exists, while the digest row below is always added, showing Unknown
                            // when the digest algorithm is missing.
                            uiSignatureInfoItems.Add(signatureAlgorithm);
                        }

                        var digestAlgorithm = new UISignatureInfo();
                        digestAlgorithm.Name = Resources.UI.Forms.DigestAlgorithm;

                        var digAlg = info.DigestAlgorithm;
                        if (digAlg != null)
                        {
                            if (!string.IsNullOrEmpty(digAlg.FriendlyName) || !string.IsNullOrEmpty(digAlg.Value))
                            {
                                digestAlgorithm.Description = string.Empty == digAlg.FriendlyName ? digAlg.Value : digAlg.FriendlyName;
                                digestAlgorithm.Status = ItemStatus.Ok;
                            }
                            else
                            {
                                digestAlgorithm.Description = Resources.UI.Forms.Uknown;
                                digestAlgorithm.Status = ItemStatus.Failed;
                            }
                        }
                        else
                        {
                            digestAlgorithm.Description = Resources.UI.Forms.Uknown;
                            digestAlgorithm.Status = ItemStatus.Failed;
                        }

                        uiSignatureInfoItems.Add(digestAlgorithm);

                        var signatureValidation = new UISignatureInfo();
                        signatureValidation.Name = Resources.UI.Forms.SignatureValidation;

                        if (info.HasSignValidationError)
                        {
                            signatureValidation.Description = Resources.UI.Forms.TheMessageHashDiffers;
                            signatureValidation.Status = ItemStatus.Failed;
                        }
                        else
                        {
                            signatureValidation.Description = Resources.UI.Forms.TheSignatureIsValid;
                            signatureValidation.Status = ItemStatus.Ok;
                        }

                        uiSignatureInfoItems.Add(signatureValidation);

                        var senderMatching = new UISignatureInfo();
                        // The row title itself states whether the sender matches; the description
                        // shows the sender address next to the certificate's e-mails.
                        senderMatching.Status = info.MatchesEmail ? ItemStatus.Ok : ItemStatus.Failed;
                        senderMatching.Name = senderMatching.Status == ItemStatus.Ok 
                            ? Resources.UI.Forms.EmailMatchesSender
                            : Resources.UI.Forms.EmailDoesNotMatchSender;

                        senderMatching.Description = string.Format(Resources.UI.Forms.Sender0Certificate1, signatureInfo.FromAddress, info.Emails);

                        uiSignatureInfoItems.Add(senderMatching);
                    }

                    // Always added, whether or not a certificate was found.
                    var certExpiration = new UISignatureInfo();
                    certExpiration.Name = Resources.UI.Forms.CertificateValidation_1;

                    if (info.Certificate == null)
                    {
                        certExpiration.Description = Resources.UI.Forms.CertificateNotFound;
                        certExpiration.Status = ItemStatus.Failed;
                    }
                    else if (info.CertificateValidationError != null)
                    {
                        // A missing referenced certificate shows ErrorDescription; every other
                        // error type shows Description.
                        certExpiration.Description = info.CertificateValidationError.Error == RenriVel.Security.ValidationErrorType.MissingReferencedCertificate
                            ? info.CertificateValidationError.ErrorDescription
                            : info.CertificateValidationError.Description;

                        certExpiration.Status = info.CertificateValidationError.Error == RenriVel.Security.ValidationErrorType.NoError
                            ? ItemStatus.Ok
                            : ItemStatus.Failed;
                    }

                    uiSignatureInfoItems.Add(certExpiration);
                }
            }

            // Certificate details are offered only for a non-PGP certificate; a PGP certificate or
            // a missing certificate hides and disables the button.
            buttonCertificateDetails.Visible = info != null && info.Certificate != null && !info.Certificate.IsPgpCertificate;
            buttonCertificateDetails.Enabled = info != null && info.Certificate != null && !info.Certificate.IsPgpCertificate;

            controlDataGridDetails.SetDataSource(uiSignatureInfoItems);
        }

        /// <summary>
        /// Builds the PGP detail rows from the decoded message; the same rows come back whichever
        /// signer row is focused.
        /// </summary>
        private void UpdatePgpDetailData(RenriVel.Security.PGPDecodedMessage decodedMessage)
        {
            BindableList<UISignatureInfo> uiSignatureInfoItems = new BindableList<UISignatureInfo>();

            // A malformed signature gives a single row and skips every later check.
            if (!decodedMessage.IsSignatureFormatOk)
            {
                var decodingFailure = new UISignatureInfo();
                decodingFailure.Name = Resources.UI.Forms.SignatureDecoding;
                decodingFailure.Description = Resources.UI.Forms.SignatureIsMalformed;
                decodingFailure.Status = ItemStatus.Failed;

                uiSignatureInfoItems.Add(decodingFailure);
            }
            else
            {
                var signatureValidation = new UISignatureInfo();
                signatureValidation.Name = Resources.UI.Forms.SignatureValidation;

                // A missing key is checked before verification, so an unknown key reports the key
                // ID instead of a hash mismatch.
                if (!decodedMessage.IsSignatureKeyAvailable)
                {
                    signatureValidation.Description = string.Format(Resources.UI.Forms.PublicKeyNotFound, decodedMessage.SignatureKeyId);
                    signatureValidation.Status = ItemStatus.Failed;
                }
                else if (!decodedMessage.IsSignatureVerified)
                {
                    signatureValidation.Description = Resources.UI.Forms.TheMessageHashDiffers;
                    signatureValidation.Status = ItemStatus.Failed;
                }
                else
                {
                    signatureValidation.Description = Resources.UI.Forms.TheSignatureIsValid;
                    signatureValidation.Status = ItemStatus.Ok;
                }

                uiSignatureInfoItems.Add(signatureValidation);

                // The hash and key algorithm rows are always Ok, with empty text when the message
                // gives no value.
                var hash = new UISignatureInfo();
                hash.Name = Resources.UI.Forms.HashAlgorithm;
                hash.Description = decodedMessage.SignatureHashAlgorithm ?? string.Empty;
                hash.Status = ItemStatus.Ok;

                uiSignatureInfoItems.Add(hash);

                var keyAlgorithm = new UISignatureInfo();
                keyAlgorithm.Name = Resources.UI.Forms.KeyAlgorithm;
                keyAlgorithm.Description = decodedMessage.SignatureKeyAlgorithm ?? string.Empty;
                keyAlgorithm.Status = ItemStatus.Ok;

                uiSignatureInfoItems.Add(keyAlgorithm);

                // Rows that need the public key itself (identity, sender match, validity period)
                // appear only when the key is available.
                if (decodedMessage.IsSignatureKeyAvailable)
                {
                    var keyItem = new UISignatureInfo();
                    keyItem.Name = Resources.UI.Forms.PublicKey;
                    // The row reads as the user ID, then the localized KeyID label, a colon and
                    // the key ID.
                    keyItem.Description = string.Format("{0}, {1}:{2}", decodedMessage.SignatureKeyUserId, RenriVel.Resources.UI.Forms.KeyID, decodedMessage.SignatureKeyId);
                    keyItem.Status = ItemStatus.Ok;
                    uiSignatureInfoItems.Add(keyItem);
                    var senderMatching = new UISignatureInfo();
                    senderMatching.Status = decodedMessage.IsSignatureKeyUserIdMatching ? ItemStatus.Ok : ItemStatus.Failed;
                    senderMatching.Name = senderMatching.Status == ItemStatus.Ok
                        ? Resources.UI.Forms.EmailMatchesSender
                        : Resources.UI.Forms.EmailDoesNotMatchSender;
                    // Matches against the sender address passed to the constructor; a null user ID
                    // is shown as empty.
                    senderMatching.Description = string.Format(Resources.UI.Forms.Sender0Certificate1, emailFrom, decodedMessage.SignatureKeyUserId != null ? decodedMessage.SignatureKeyUserId : "");

                    uiSignatureInfoItems.Add(senderMatching);

                    var keyValidity = new UISignatureInfo();
                    keyValidity.Name = Resources.UI.Forms.KeyValidity;
                    keyValidity.Description = decodedMessage.IsPublicKeyInValidityPeriod.Value ? RenriVel.Resources.UI.Forms.SignatureDateInsideKeyValidity : RenriVel.Resources.UI.Forms.SignatureDateOutsideKeyValidity;
                    keyValidity.Status = decodedMessage.IsPublicKeyInValidityPeriod.Value ? ItemStatus.Ok : ItemStatus.Failed;

                    uiSignatureInfoItems.Add(keyValidity);
                }
            }

            // The certificate dialog is for X.509 certificates only, so the button stays hidden
            // for PGP.
            buttonCertificateDetails.Visible = false;

            controlDataGridDetails.SetDataSource(uiSignatureInfoItems);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The bold validation font is derived from the form font once the form is loaded.
            setFont();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The base class can raise this before InitializeComponent has created the label, so
            // the null check avoids touching it too early.
            if (labelSignatureValidation != null)
            {
                setFont();
            }
        }

        private void setFont()
        {
            labelSignatureValidation.Font = FontCache.CreateFont(Font, FontStyle.Bold);
        }

        private Image ItemStatusToImage(ItemStatus status)
        {
            // 16x16 is scaled to the form's DPI so the status icons match the text size.
            var size = ScaleUtils.Scale(this, new Size(16, 16));

            switch (status)
            {
                case ItemStatus.Ok:
                    return MultiResImageResources.TickGreen.GetSuitableImageForSize(size, false);

                case ItemStatus.Failed:
                    return MultiResImageResources.CrossRed.GetSuitableImageForSize(size, false);

                default:
                    // Only Ok and Failed exist; any other value reaching here is a cast from
                    // outside the enum.
                    throw new InvalidOperationException($"Invalid {nameof(ItemStatus)} value: {status}");
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void controlDataGridSignatures_FocusedIndexChanged(object sender, ControlDataGrid.DataGridFocusedIndexChangedEventArgs e)
        {
            // On the PGP path, the focused row carries no Info, so the message stored by the
            // constructor is used instead.
            if (this.pgpDecodedMessage != null)
            {
                UpdatePgpDetailData(pgpDecodedMessage);
            }
            else
            {
                var uiSignerInfo = controlDataGridSignatures.FocusedItem as UISignerInfo;
                // A focus change that leaves no item passes null, which clears the details grid.
                updateDetailData(uiSignerInfo?.Info);
            }
        }

        private void buttonCertificateDetails_Click(object sender, EventArgs e)
        {
            var uiSignerInfo = controlDataGridSignatures.FocusedItem as UISignerInfo;

            // Each step of the chain may be null, and any null here ends in an error box instead
            // of opening the certificate viewer.
            if (uiSignerInfo?.Info?.Certificate?.X509Certificate == null)
            {
                RenriVel.Common.UI.MessageBox.Show(this,
                    Resources.Security_base.CertificateDetailsCertificateInvalid,
                    Resources.Security_base.CertificateDetails,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return;
            }

            // The form's window handle makes this dialog the owner of the certificate viewer.
            CertificateUI.DisplayCertificate(uiSignerInfo.Info.Certificate.X509Certificate, this.Handle);
        }

        private void ControlDataGridDetails_CellNeedImage(object sender, ControlDataGrid.DataGridCellNeedValueEventArgs e)
        {
            var itemInfo = e.BoundObject as UISignatureInfo;
            // Only cells of the status column get an image; other columns and other item types are
            // left untouched.
            if (e.Column?.Name == StatusImageColumnName && itemInfo != null)
            {
                e.Value = ItemStatusToImage(itemInfo.Status);
            }
        }

        private void ControlDataGridSignatures_CellNeedImage(object sender, ControlDataGrid.DataGridCellNeedValueEventArgs e)
        {
            var signerInfo = e.BoundObject as UISignerInfo;
            // Same rule as the details grid, but for signer rows and their overall status.
            if (e.Column?.Name == StatusImageColumnName && signerInfo != null)
            {
                e.Value = ItemStatusToImage(signerInfo.Status);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls in the table: description in row 0, status icon and
        /// label in row 1, signer list in rows 2–3, details in rows 4–5 and buttons in row 7, with
        /// most items spanning both columns. It wires the focus-change and image-request handlers
        /// that drive the detail rows and icons, and makes the close button the Cancel button so
        /// Escape closes the dialog. The details grid auto-sizes to at most 10 rows, which sets the
        /// table height used by OnLayout.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormSignatureInfo));
            tableSignatureDetails = new TableLayoutPanelEx();
            labelDescription = new LabelEx();
            pictureBoxSignatureValidation = new PictureBoxEx();
            labelSignatureValidation = new LabelEx();
            labelSignatures = new LabelEx();
            controlDataGridSignatures = new ControlDataGrid.ControlDataGrid();
            labelDetails = new LabelEx();
            controlDataGridDetails = new ControlDataGrid.ControlDataGrid();
            flowLayoutPanel_Buttons = new FlowLayoutPanelEx();
            buttonClose = new ControlButton();
            buttonCertificateDetails = new ControlButton();
            tableSignatureDetails.SuspendLayout();
            flowLayoutPanel_Buttons.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // tableSignatureDetails
            // 
            resources.ApplyResources(tableSignatureDetails, "tableSignatureDetails");
            tableSignatureDetails.Controls.Add(labelDescription, 0, 0);
            tableSignatureDetails.Controls.Add(pictureBoxSignatureValidation, 0, 1);
            tableSignatureDetails.Controls.Add(labelSignatureValidation, 1, 1);
            tableSignatureDetails.Controls.Add(labelSignatures, 0, 2);
            tableSignatureDetails.Controls.Add(controlDataGridSignatures, 0, 3);
            tableSignatureDetails.Controls.Add(labelDetails, 0, 4);
            tableSignatureDetails.Controls.Add(controlDataGridDetails, 0, 5);
            tableSignatureDetails.Controls.Add(flowLayoutPanel_Buttons, 1, 7);
            tableSignatureDetails.Name = "tableSignatureDetails";
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            tableSignatureDetails.SetColumnSpan(labelDescription, 2);
            labelDescription.Name = "labelDescription";
            // 
            // pictureBoxSignatureValidation
            // 
            pictureBoxSignatureValidation.AutoSizing = true;
            pictureBoxSignatureValidation.ImageAlign = ContentAlignment.TopLeft;
            resources.ApplyResources(pictureBoxSignatureValidation, "pictureBoxSignatureValidation");
            pictureBoxSignatureValidation.Name = "pictureBoxSignatureValidation";
            // 
            // labelSignatureValidation
            // 
            resources.ApplyResources(labelSignatureValidation, "labelSignatureValidation");
            labelSignatureValidation.Name = "labelSignatureValidation";
            // 
            // labelSignatures
            // 
            resources.ApplyResources(labelSignatures, "labelSignatures");
            tableSignatureDetails.SetColumnSpan(labelSignatures, 2);
            labelSignatures.Name = "labelSignatures";
            // 
            // controlDataGridSignatures
            // 
            resources.ApplyResources(controlDataGridSignatures, "controlDataGridSignatures");
            controlDataGridSignatures.AutomaticallyResizeColumnsToFit = true;
            controlDataGridSignatures.BorderStyle = BorderStyle.FixedSingle;
            tableSignatureDetails.SetColumnSpan(controlDataGridSignatures, 2);
            controlDataGridSignatures.GridStyle = ControlDataGrid.ControlDataGrid.GridStyleFormat.None;
            controlDataGridSignatures.HighLightColor = Color.FromArgb(255, 255, 102);
            controlDataGridSignatures.Name = "controlDataGridSignatures";
            controlDataGridSignatures.SelectedItemBackColor1 = Color.FromArgb(248, 251, 255);
            controlDataGridSignatures.SelectedItemBackColor2 = Color.FromArgb(227, 240, 255);
            controlDataGridSignatures.ShowColumnHeader = false;
            controlDataGridSignatures.SubItemsContextMenuStrip = null;
            controlDataGridSignatures.SubItemsExpandedItem = null;
            controlDataGridSignatures.UseSorting = true;
            controlDataGridSignatures.FocusedIndexChanged += controlDataGridSignatures_FocusedIndexChanged;
            controlDataGridSignatures.CellNeedImage += ControlDataGridSignatures_CellNeedImage;
            // 
            // labelDetails
            // 
            resources.ApplyResources(labelDetails, "labelDetails");
            tableSignatureDetails.SetColumnSpan(labelDetails, 2);
            labelDetails.Name = "labelDetails";
            // 
            // controlDataGridDetails
            // 
            resources.ApplyResources(controlDataGridDetails, "controlDataGridDetails");
            controlDataGridDetails.AutoHeight = true;
            controlDataGridDetails.AutomaticallyResizeColumnsToFit = true;
            controlDataGridDetails.BackColor = Color.Transparent;
            tableSignatureDetails.SetColumnSpan(controlDataGridDetails, 2);
            controlDataGridDetails.HighLightColor = Color.FromArgb(255, 255, 102);
            controlDataGridDetails.MaxAutoHeightRows = 10;
            controlDataGridDetails.Name = "controlDataGridDetails";
            controlDataGridDetails.SelectedItemBackColor1 = Color.FromArgb(248, 251, 255);
            controlDataGridDetails.SelectedItemBackColor2 = Color.FromArgb(227, 240, 255);
            controlDataGridDetails.ShowColumnHeader = false;
            controlDataGridDetails.SubItemsContextMenuStrip = null;
            controlDataGridDetails.SubItemsExpandedItem = null;
            controlDataGridDetails.UseDoubleBuffering = false;
            controlDataGridDetails.UseSorting = true;
            controlDataGridDetails.CellNeedImage += ControlDataGridDetails_CellNeedImage;
            // 
            // flowLayoutPanel_Buttons
            // 
            resources.ApplyResources(flowLayoutPanel_Buttons, "flowLayoutPanel_Buttons");
            flowLayoutPanel_Buttons.Controls.Add(buttonClose);
            flowLayoutPanel_Buttons.Controls.Add(buttonCertificateDetails);
            flowLayoutPanel_Buttons.Name = "flowLayoutPanel_Buttons";
            // 
            // buttonClose
            // 
            buttonClose.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(buttonClose, "buttonClose");
            buttonClose.Name = "buttonClose";
            buttonClose.Click += buttonClose_Click;
            // 
            // buttonCertificateDetails
            // 
            resources.ApplyResources(buttonCertificateDetails, "buttonCertificateDetails");
            buttonCertificateDetails.Name = "buttonCertificateDetails";
            buttonCertificateDetails.Click += buttonCertificateDetails_Click;
            // 
            // FormSignatureInfo
            // 
            resources.ApplyResources(this, "$this");
            CancelButton = buttonClose;
            Controls.Add(tableSignatureDetails);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormSignatureInfo";
            ShowIcon = false;
            ShowInTaskbar = false;
            tableSignatureDetails.ResumeLayout(false);
            tableSignatureDetails.PerformLayout();
            flowLayoutPanel_Buttons.ResumeLayout(false);
            flowLayoutPanel_Buttons.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
