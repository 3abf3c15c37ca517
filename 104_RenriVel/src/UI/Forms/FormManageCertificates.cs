/*
 * Shows certificates in one grouped, multi-select grid and lets the user create, import, export,
 * inspect, e-mail and delete them, and upload PGP keys to certificate storage services or remove
 * them from those services. The form has two modes. Normally it lists certificates from the
 * security manager, and a tab splits them into those with a private key and those without. When it
 * is built from a lookup service and a list of found certificates, it shows only that list, hides
 * the private-key tab and Delete, and turns the action button into Close. Tab switches,
 * security-manager updates and every action end in LoadCertificates, which rebuilds the grid and
 * calls UpdateButtons to recompute the toolbar from the current selection.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Abstractions.UI.Security;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Protocols.Imap;
using RenriVel.RestoreState;
using RenriVel.Security;
using RenriVel.Security.CertificateStorage;
using RenriVel.Security.CertificateStorage.Keybook;
using RenriVel.Security.CertificateStorage.Keys.OpenPGPOrg;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Security;
using RenriVel.Utils;
using BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using MailAddress = RenriVel.Mail.MailAddress;
using MessageBox = RenriVel.Common.UI.MessageBox;
using ToolStripItem = System.Windows.Forms.ToolStripItem;
using UICertificate = RenriVel.Abstractions.UI.Security.UICertificate;

#endregion

namespace RenriVel.UI.Forms
{
    /// <summary>
    /// The form's behaviour depends on whether loadedCertificates is null, and most handlers test
    /// it to pick between normal mode and lookup-result mode. A single grid control serves both
    /// tabs and is moved into whichever tab panel becomes active.
    /// </summary>
    public class FormManageCertificates : BorderlessBaseFormWithToolbar
    {
        /// <summary>
        /// Chooses the tab to open on. Only PublicKeys acts in the OpeningTab constructor;
        /// KeybookKeys is passed by the lookup constructor, which switches tabs itself.
        /// </summary>
        public enum OpeningTab
        {
            PrivateKeys,
            PublicKeys,
            KeybookKeys
        }

        /// <summary>
        /// Null in design mode, because the parameterless constructor only assigns it outside
        /// design mode; OnClosed checks for null before unsubscribing.
        /// </summary>
        private readonly SecurityManager securityManager;
        /// <summary>
        /// Grid selection captured just before a tab switch, so LoadFocusSelection can reapply it
        /// after the grid is reloaded for the new tab.
        /// </summary>
        private List<Object> savedSelection;
        private Object savedFocus;

        /// <summary>
        /// Service that produced loadedCertificates; null in normal mode. Its Name feeds the window
        /// title, the info texts and the Remove-from context menu.
        /// </summary>
        private readonly ICertificateLookupService lookupService;
        /// <summary>
        /// Non-null only when the form shows lookup results; this is the mode flag checked
        /// throughout. It holds UICertificate wrappers made in the constructor, and
        /// DeleteFromProvider removes entries from it so a reload no longer shows them.
        /// </summary>
        private readonly List<UICertificate> loadedCertificates;
        /// <summary>
        /// True when the e-mail the lookup was run for is one of the user's own configured
        /// addresses. In that case the Keybook and OpenPGPOrg actions offer removal rather than
        /// upload, and removal is allowed without upload flags.
        /// </summary>
        private readonly Boolean hasAccessToLoadedCertificatesMailbox;
        /// <summary>
        /// Lazily built inverted copies of the keypair and keybook image lists for dark
        /// backgrounds. They are reused across DPI changes and disposed in OnClosed.
        /// </summary>
        private ImageList invertedKeypairImage;
        private ImageList invertedKeybookImage;

        /// <summary>
        /// Lookup-result constructor. The chained constructors run first, so loadedCertificates
        /// must be assigned before PerformClick: switching to the other tab fires
        /// AfterPanelActivated, which calls LoadCertificates, and that must already see the lookup
        /// list instead of querying the security manager.
        /// </summary>
        public FormManageCertificates(ICertificateLookupService lookupService, List<Certificate> loadedCertificates, String email) : this(OpeningTab.KeybookKeys)
        {
            this.lookupService = lookupService;
            // Select followed by ToList builds a new list owned by this form, so removing entries
            // later does not touch the caller's list.
            this.loadedCertificates = loadedCertificates.Select(c => new UICertificate(c, Program.SecurityManager)).ToList();

            // Lookup mode always shows the second tab; the My Certificates tab button is hidden
            // just below, so the user cannot switch back.
            stripButton_OtherCertificates.PerformClick();
            stripButton_ActionButton.Text = Resources.UI.Forms.Close;
            stripButton_ActionButton.ImageList = ImageResources.Cross;
            stripButton_Delete.Visibility = ToolStripItemVisibility.Hide;
            stripButton_MyCertificates.Visibility = ToolStripItemVisibility.Hide;
            stripButton_OtherCertificates.Text = Resources.UI.Forms.FormManageCertificatesTabTitleKeybook;
            Text = String.Format(Resources.UI.Forms.FormManageCertificatesKeybookWindowTitleWithEmail, email,
                lookupService.Name);

            // Lookup mode shows only the top info block; these hide the bottom block that the
            // parameterless constructor made visible depending on the feature flag.
            pictureBox_Info_Bottom.Visible = false;
            label_InfoBottom.Visible = false;
            if (lookupService is KeybookCertificateStorageService)
            {
                label_InfoTop.Text = Resources.UI.Forms.FormManageCertificatesKeybookSearchInfoText;
            }
            else
            {
                label_InfoTop.Text = String.Format(Resources.UI.Forms.FormManageCertificatesLookupServiceDescription,
                    lookupService.Name, BrandingUtils.BrandFullName);
            }

            linkLabel_MoreInfoTop.Text = String.Format(Resources.UI.Forms.FormManageCertificatesMoreInfoAboutLookupService, lookupService.Name);
            linkLabel_MoreInfoBottom.Visible = false;

            // Gathers every address of every MailAccount. A match against the searched e-mail
            // means the user owns that mailbox, which unlocks removal in UpdateButtons, the action
            // click handlers and ProcessCmdKey.
            IEnumerable<MailAddress> allAccounts = Program.AccountManager.Accounts.OfType<MailAccount>().SelectMany(acc => acc.MailAddresses);
            hasAccessToLoadedCertificatesMailbox = allAccounts.Any(ma => ma.EqualAddress(MailAddress.Create(email)));

            // Runs again because hasAccessToLoadedCertificatesMailbox is only set on the line
            // above, after the tab switch has already called UpdateButtons with it still false.
            UpdateButtons();
        }

        /// <summary>
        /// For PublicKeys it activates the other tab, which loads certificates without a private
        /// key. PrivateKeys and KeybookKeys leave the designer default, the My Certificates button.
        /// </summary>
        public FormManageCertificates(OpeningTab openingTab) : this()
        {
            if (openingTab == OpeningTab.PublicKeys)
            {
                stripButton_OtherCertificates.PerformClick();
                UpdateButtons();
            }
        }

        /// <summary>
        /// Addresses bound to IMAP accounts of one particular server type. A selected certificate
        /// carrying any of these addresses cannot use the Keybook or OpenPGPOrg actions or the
        /// Upload context menu.
        /// </summary>
        private readonly List<String> protonMailMailAddresses = new List<String>();

        /// <summary>
        /// Base setup shared by both other constructors. It only wires services and images outside
        /// design mode, so a designer instance never touches Program state.
        /// </summary>
        public FormManageCertificates()
        {
            InitializeComponent();
            // Replaces the designer's focus-ring padding of the two tab buttons with (0, 5, 0, 8).
            stripButton_MyCertificates.FocusRingPadding = stripButton_OtherCertificates.FocusRingPadding = new Padding(0, 5, 0, 8);

            if (!UIUtils.DesignMode)
            {
                Icon = BrandingUtils.ApplicationIcon;

                securityManager = Program.SecurityManager;

                stripButton_KeybookAction.Visibility = Program.KeybookCertificateStorageService.IsEnabled
                    ? ToolStripItemVisibility.Show
                    : ToolStripItemVisibility.Hide;

                // First throws if no registered service has the OpenPGPOrg provider name, so
                // constructing this form requires that service to be registered.
                ICertificateStorageService openpgpOrgService = Program.CertificateStorageServices.First(cs => cs.Name == OpenPGPOrgServiceBase.ProviderName);
                stripButton_OpenPGPOrgAction.Visibility = openpgpOrgService.IsEnabled
                    ? ToolStripItemVisibility.Show
                    : ToolStripItemVisibility.Hide;

                // Shows the bottom info block only when the branding features include Keybook
                // support; the lookup constructor hides it again afterwards.
                label_InfoBottom.Visible = linkLabel_MoreInfoBottom.Visible = pictureBox_Info_Bottom.Visible =
                    BrandingUtils.Features.HasFlag(ApplicationFeatures.KeybookSupport);

                // Keeps the grid in step with certificate changes made elsewhere. It is
                // unsubscribed in OnClosed so a closed form does not keep reloading.
                securityManager.CertificatesUpdated += SecurityManager_CertificatesUpdated;

                UpdateButtons();

                // Puts one placeholder item into each submenu before its first opening.
                // contextMenuManageCertificates_Opening clears both submenus and rebuilds them
                // from the enabled services.
                menuItem_Context_Upload.DropDownItems.Add(new ToolStripMenuItemEx(String.Empty));
                menuItem_Context_RemoveFrom.DropDownItems.Add(new ToolStripMenuItemEx(String.Empty));

                // A missing binding account adds nothing because of the empty-collection fallback.
                // Only the plain address strings are kept, because UpdateButtons and the context
                // menu compare them with certificate e-mails by Contains.
                protonMailMailAddresses = Program.AccountManager.AllAccounts
                    .OfType<ImapAccount>()
                    .Where(i => i.IMAPConfiguration.ServerType == ImapServerType.ProtonMail)
                    .SelectMany(i => i.GetBindingAccount<MailAccount>()?.MailAddresses ?? [])
                    .Select(ma => ma.Address)
                    .ToList();

                stripButton_ActionButton.ImageList = MultiResImageResources.New;
                stripButton_Import.ImageList = MultiResImageResources.Import;
                stripButton_Export.ImageList = MultiResImageResources.Export;
                stripButton_Details.ImageList = MultiResImageResources.Customize;
                stripButton_SendPublicKey.ImageList = MultiResImageResources.Mail;
                stripButton_Delete.ImageList = MultiResImageResources.Trash;
                stripButton_KeybookAction.ImageList = MultiResImageResources.Keybook;
                stripButton_OpenPGPOrgAction.ImageList = MultiResImageResources.KeysOpenPGPOrg;

                menuItem_stripButtonExport_ExportToFile.ImageList = MultiResImageResources.Save;
                menuItem_stripButtonExport_QRExport.ImageList = MultiResImageResources.QRCodeTransparent;

                // Groups grid rows by CertificateType; together with the designer's UseGroups and
                // HandleGroupsAutomatically this produces the group headers.
                dataGrid_Certificates.SetGroupBinding<UICertificate>(item => item.CertificateType);
            }
        }

        /// <summary>
        /// Posts LoadCertificates through the form's invoke queue instead of running it inside the
        /// event caller, so the grid is rebuilt from the form's message loop.
        /// </summary>
        private void SecurityManager_CertificatesUpdated(Object sender, EventArgs e)
        {
            Marshalling.SafeBeginInvoke(this, new Action(LoadCertificates));
        }

        /// <summary>
        /// Images are set on load rather than in the constructor so that BackColor, which decides
        /// inversion, reflects the applied style.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SetImages();
            UIUtils.SetDataGridStyleFromSettings(dataGrid_Certificates);
        }

        /// <summary>
        /// Cleanup order: detach from the security manager first so no queued reload targets new
        /// state, then dispose the cached inverted image lists.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            if (securityManager != null)
            {
                securityManager.CertificatesUpdated -= SecurityManager_CertificatesUpdated;
            }

            if (invertedKeypairImage != null)
            {
                invertedKeypairImage.Dispose();
                invertedKeypairImage = null;
            }

            if (invertedKeybookImage != null)
            {
                invertedKeybookImage.Dispose();
                invertedKeybookImage = null;
            }

            base.OnClosed(e);
        }

        /// <summary>
        /// Reapplies the info images after a DPI change. The cached inverted lists are reused, not
        /// rebuilt.
        /// </summary>
        protected override void OnDpiChanged(EventArgs e)
        {
            base.OnDpiChanged(e);
            SetImages();
        }

        /// <summary>
        /// Select-all selects every grid row and Escape closes the form. Both return true so the
        /// key is consumed; any other key goes to the base handling.
        /// </summary>
        protected override Boolean ProcessDialogKey(Keys keyData)
        {
            KeyEventArgs e = new KeyEventArgs(keyData);
            if (keyData.IsSelectAll())
            {
                dataGrid_Certificates.SelectAll();
                return true;
            }

            if (e.KeyCode == Keys.Escape)
            {
                Close();
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Picks plain or inverted image lists from whether BackColor is dark, creating each
        /// inverted list at most once. In lookup mode only the top picture is set, to the keybook
        /// image, because the bottom block is hidden.
        /// </summary>
        private void SetImages()
        {
            ImageList keypairImage = MultiResImageResources.Keypair;
            ImageList keybookImage = MultiResImageResources.Keybook;

            if (BackColor.IsDarkColor())
            {
                invertedKeypairImage ??= keypairImage.Inverted();
                invertedKeybookImage ??= keybookImage.Inverted();
                keypairImage = invertedKeypairImage;
                keybookImage = invertedKeybookImage;
            }

            if (loadedCertificates == null)
            {
                pictureBox_Info_Top.ImageList = keypairImage;
                pictureBox_Info_Bottom.ImageList = keybookImage;
            }
            else
            {
                pictureBox_Info_Top.ImageList = keybookImage;
            }
        }

        /// <summary>
        /// Prefers the focused row, usually the row under a right-click, and falls back to the
        /// first selected row. Returns null when neither exists.
        /// </summary>
        private Certificate GetFocusedOrSelectedCertificate()
        {
            return (dataGrid_Certificates.FocusedItem as UICertificate)?.Certificate ?? GetSelectedCertificate();
        }

        private List<Certificate> GetAllSelectedCertificates()
        {
            return dataGrid_Certificates.SelectedItems.Cast<UICertificate>().Select(c => c.Certificate).ToList();
        }

        /// <summary>
        /// First selected row only, in the grid's order; null with an empty selection. Most
        /// single-certificate actions use this.
        /// </summary>
        private Certificate GetSelectedCertificate()
        {
            return dataGrid_Certificates.SelectedItems.Cast<UICertificate>().FirstOrDefault()?.Certificate;
        }

        /// <summary>
        /// Builds a fresh list on every call, so the grid's old data source is replaced and not
        /// edited in place. In normal mode the active tab decides the filter: the My Certificates
        /// panel shows certificates with a private key, the other panel those without. In lookup
        /// mode the tab is ignored and loadedCertificates is shown as is.
        /// </summary>
        private void LoadCertificates()
        {
            Boolean withPrivateKey = tabSwitcher.CurrentPanel == tabMyCertificates;

            BindableList<UICertificate> certificates = new BindableList<UICertificate>();
            if (loadedCertificates != null)
            {
                certificates.AddRange(loadedCertificates);
            }
            else
            {
                certificates.AddRange(securityManager.AllCertificates.Where(c => c.HasPrivateKey == withPrivateKey).Select(c => new UICertificate(c, Program.SecurityManager)).ToList());
            }

            // The list is sorted before binding, so row order within groups follows
            // UICertificate's own ordering.
            certificates.Sort();
            dataGrid_Certificates.SetDataSource(certificates);
            dataGrid_Certificates.Invalidate();

            UpdateButtons();
        }

        /// <summary>
        /// Copies the selected items into a new list, so the copy survives the grid's data source
        /// being replaced during the switch.
        /// </summary>
        private void SaveFocusSelection()
        {
            savedSelection = new List<Object>(dataGrid_Certificates.SelectedItems);
            savedFocus = dataGrid_Certificates.FocusedItem;
        }

        /// <summary>
        /// A null saved selection becomes an empty one. If nothing ends up selected, for example on
        /// first activation or when the saved items are no longer in the new list, the first row is
        /// selected so the toolbar has a target.
        /// </summary>
        private void LoadFocusSelection()
        {
            dataGrid_Certificates.SelectedItems = savedSelection ?? new List<Object>();
            dataGrid_Certificates.FocusedItem = savedFocus;

            if (dataGrid_Certificates.SelectedItems?.Any() != true)
            {
                dataGrid_Certificates.SelectFirst();
            }
        }

        private void dataGridCertificates_FocusedIndexChanged(Object sender, DataGridFocusedIndexChangedEventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Recomputes enabled state, visibility and text of the toolbar buttons from the current
        /// selection. It is called after every reload and every selection or focus change.
        /// </summary>
        protected void UpdateButtons()
        {
            // The count limits the Keybook and OpenPGPOrg actions and Details to a single
            // selection. Every other check uses only the first selected certificate.
            Int32 count = dataGrid_Certificates.SelectedItems.Count();
            Certificate selectedCertificate = GetSelectedCertificate();
            Boolean hasProtonMailMailAddress = selectedCertificate?.Emails.Any(e => protonMailMailAddresses.Contains(e)) == true;
            Boolean isPgpCertificate = selectedCertificate != null && selectedCertificate.IsPgpCertificate;

            stripButton_Export.Enabled = selectedCertificate != null;
            stripButton_Import.Enabled = loadedCertificates == null || selectedCertificate != null;
            // Enabled only for exactly one selected PGP certificate with no flagged address.
            // Without a private key the certificate must not yet be verified in Keybook, unless
            // the user owns the mailbox. With a private key it must already be verified there.
            // Example: a private key with VerifiedInKeybook null gives a disabled button; such
            // keys are offered for upload through the context menu instead.
            stripButton_KeybookAction.Enabled = isPgpCertificate && count == 1 && !hasProtonMailMailAddress &&
                                                ((!selectedCertificate.HasPrivateKey && (!selectedCertificate.VerifiedInKeybook.HasValue || hasAccessToLoadedCertificatesMailbox)) ||
                                                  (selectedCertificate.HasPrivateKey && selectedCertificate.VerifiedInKeybook.HasValue));
            // Same rule as the Keybook button, applied to the OpenPGPOrg upload and verification
            // flags.
            stripButton_OpenPGPOrgAction.Enabled = isPgpCertificate && count == 1 && !hasProtonMailMailAddress &&
                                                   ((!selectedCertificate.HasPrivateKey && (!selectedCertificate.VerifiedInOpenPGPOrg.HasValue || hasAccessToLoadedCertificatesMailbox)) ||
                                                    (selectedCertificate.HasPrivateKey && selectedCertificate.VerifiedInOpenPGPOrg.HasValue));
            stripButton_Details.Enabled = selectedCertificate != null;
            stripButton_Delete.Enabled = selectedCertificate != null;
            stripButton_SendPublicKey.Enabled = selectedCertificate != null;

            // In lookup mode only the button matching the lookup service stays visible, with a
            // Remove caption; for any other service both are hidden. If the button is enabled, the
            // caption chosen further down replaces the one set here.
            if (loadedCertificates != null)
            {
                if (lookupService is KeybookCertificateStorageServiceBase)
                {
                    stripButton_KeybookAction.Text = Resources.UI.Forms.FormManageCertificatesMenuTextRemoveFromEmKeybook;
                    stripButton_OpenPGPOrgAction.Visibility = ToolStripItemVisibility.Hide;
                }
                else if (lookupService is OpenPGPOrgServiceBase)
                {
                    stripButton_OpenPGPOrgAction.Text = Resources.UI.Forms.FormManageCertificatesMenuTextRemoveFromOpenPGPOrg;
                    stripButton_KeybookAction.Visibility = ToolStripItemVisibility.Hide;
                }
                else
                {
                    stripButton_KeybookAction.Visibility = stripButton_OpenPGPOrgAction.Visibility = ToolStripItemVisibility.Hide;
                }
            }

            if (stripButton_KeybookAction.Enabled)
            {
                // The caption follows the click handler's choice. Example: no mailbox access and
                // UploadedToKeybook null gives Upload; mailbox access, or both upload and
                // verification values present, gives Remove.
                stripButton_KeybookAction.Text = !hasAccessToLoadedCertificatesMailbox && (!selectedCertificate.UploadedToKeybook.HasValue || !selectedCertificate.VerifiedInKeybook.HasValue)
                    ? Resources.UI.Forms.FormManageCertificatesMenuTextUploadToEmKeybook
                    : Resources.UI.Forms.FormManageCertificatesMenuTextRemoveFromEmKeybook;
            }

            if (stripButton_OpenPGPOrgAction.Enabled)
            {
                stripButton_OpenPGPOrgAction.Text = !hasAccessToLoadedCertificatesMailbox && (!selectedCertificate.UploadedToOpenPGPOrg.HasValue || !selectedCertificate.VerifiedInOpenPGPOrg.HasValue)
                    ? Resources.UI.Forms.FormManageCertificatesMenuTextUploadToOpenPGPOrg
                    : Resources.UI.Forms.FormManageCertificatesMenuTextRemoveFromOpenPGPOrg;
            }

            // Overrides the earlier setting: Details needs exactly one selected row, so a
            // multi-selection disables it even though a first certificate exists.
            stripButton_Details.Enabled = count == 1;
        }

        /// <summary>
        /// In lookup mode the action button was relabelled Close in the constructor; otherwise it
        /// opens the PGP key creation dialog.
        /// </summary>
        private void stripButton_Action_Click(Object sender, EventArgs e)
        {
            if (loadedCertificates != null)
            {
                Close();
            }
            else
            {
                CreatePGPCertificate();
            }
        }

        private void stripButton_Import_Click(Object sender, EventArgs e)
        {
            ImportCertificate();
        }

        private void stripButton_Details_Click(Object sender, EventArgs e)
        {
            ShowDetails();
        }

        private void stripButton_Delete_Click(Object sender, EventArgs e)
        {
            Delete();
        }

        private void stripButton_SendPublicKey_Click(Object sender, EventArgs e)
        {
            SendPublicKey();
        }

        /// <summary>
        /// Uses the same condition as the caption in UpdateButtons: remove when the user owns the
        /// mailbox or the certificate is both uploaded and verified, otherwise upload. The grid is
        /// reloaded afterwards so the flags and captions refresh.
        /// </summary>
        private void stripButton_KeybookAction_Click(Object sender, EventArgs e)
        {
            Certificate selectedCertificate = GetSelectedCertificate();

            if (selectedCertificate != null)
            {
                if (hasAccessToLoadedCertificatesMailbox || (selectedCertificate.UploadedToKeybook.HasValue && selectedCertificate.VerifiedInKeybook.HasValue))
                {
                    DeleteFromProvider(Program.KeybookCertificateStorageService, selectedCertificate);
                }
                else
                {
                    Program.KeybookCertificateStorageService.UploadCertificateToCertificateStore(selectedCertificate, null);
                }

                LoadCertificates();
            }
        }

        private void stripButton_OpenPGPOrgAction_Click(Object sender, EventArgs e)
        {
            Certificate selectedCertificate = GetSelectedCertificate();

            if (selectedCertificate != null)
            {
                // Looks up the OpenPGPOrg service by provider name on every click; First throws if
                // it is not registered.
                ICertificateStorageService certificateStorageService = Program.CertificateStorageServices.First(cs => cs.Name == OpenPGPOrgServiceBase.ProviderName);
                if (hasAccessToLoadedCertificatesMailbox || (selectedCertificate.UploadedToOpenPGPOrg.HasValue && selectedCertificate.VerifiedInOpenPGPOrg.HasValue))
                {
                    DeleteFromProvider(certificateStorageService, selectedCertificate);
                }
                else
                {
                    certificateStorageService.UploadCertificateToCertificateStore(selectedCertificate, null);
                }

                LoadCertificates();
            }
        }

        /// <summary>
        /// Handles Delete and Enter before child controls do, and always consumes them. Enter shows
        /// details. Delete in normal mode goes through Delete and its confirmation. In lookup mode
        /// it removes the selected certificate from the lookup service, or from every enabled
        /// service when that service is not a storage service, and only when the user owns the
        /// mailbox or an upload flag is set.
        /// </summary>
        protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData.Compat() == Keys.Delete || keyData == Keys.Enter)
            {
                if (keyData == Keys.Enter)
                {
                    ShowDetails();
                }
                else if (loadedCertificates != null)
                {
                    Certificate certificate = GetSelectedCertificate();
                    if (certificate != null && (hasAccessToLoadedCertificatesMailbox || certificate.UploadedToKeybook != null || certificate.UploadedToOpenPGPOrg != null))
                    {
                        if (lookupService is ICertificateStorageService cs)
                        {
                            DeleteFromProvider(cs, certificate);
                        }
                        else
                        {
                            foreach (ICertificateStorageService certificateStorageService in Program.CertificateStorageServices.Where(cs => cs.IsEnabled))
                            {
                                DeleteFromProvider(certificateStorageService, certificate);
                            }
                        }
                    }
                }
                else
                {
                    Delete();
                }

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void dataGridCertificates_CellDoubleClicked(Object sender, DataGridCellClickedEventArgs e)
        {
            ShowDetails();
        }

        private void dataGridCertificates_SelectedIndicesChanged(Object sender, EventArgs e)
        {
            UpdateButtons();
        }

        /// <summary>
        /// Skipped while no panel is current. Otherwise it reloads for the new tab, moves the
        /// shared grid into the new panel, adds a 1-pixel padding used by tab_Paint's border, and
        /// then restores the selection saved before the switch.
        /// </summary>
        private void tabSwitcher_AfterPanelActivated(Object sender, PanelEventArgs e)
        {
            if (tabSwitcher.CurrentPanel == null)
            {
                return;
            }

            LoadCertificates();
            tabSwitcher.CurrentPanel.Controls.Add(dataGrid_Certificates);
            tabSwitcher.CurrentPanel.Padding = new Padding(1);

            LoadFocusSelection();
        }

        private void tabSwitcher_BeforePanelActivated(Object sender, PanelActivatingEventArgs e)
        {
            SaveFocusSelection();
        }

        /// <summary>
        /// Draws a border around the grid inside the tab panel, in the space left by the padding
        /// set on activation.
        /// </summary>
        private void tab_Paint(Object sender, PaintEventArgs e)
        {
            e.Graphics.DrawControlRectangle(dataGrid_Certificates);
        }

        /// <summary>
        /// Rebuilt on every opening from the focused or selected certificate. Export, with private
        /// key, is offered only in normal mode for a certificate with a private key, and Export
        /// Public Key covers the remaining cases. Delete is hidden in lookup mode. Upload is
        /// offered only for a PGP key with a private key that is verified in neither service.
        /// </summary>
        private void contextMenuManageCertificates_Opening(Object sender, CancelEventArgs e)
        {
            Certificate focusedOrSelectedCertificate = GetFocusedOrSelectedCertificate();
            Boolean hasProtonMailMailAddress = focusedOrSelectedCertificate?.Emails.Any(l => protonMailMailAddresses.Contains(l)) == true;
            Boolean isPgpCertificate = focusedOrSelectedCertificate != null && focusedOrSelectedCertificate.IsPgpCertificate;

            menuItem_Context_Export.Visible = loadedCertificates == null && focusedOrSelectedCertificate?.HasPrivateKey == true;
            menuItem_Context_ExportPublicKey.Visible = loadedCertificates == null || focusedOrSelectedCertificate?.HasPrivateKey != true;
            menuItem_Context_Details.Visible = focusedOrSelectedCertificate != null;
            menuItem_Context_Delete.Visible = loadedCertificates == null;

            menuItem_Context_Upload.Visible = isPgpCertificate && !hasProtonMailMailAddress && focusedOrSelectedCertificate.HasPrivateKey &&
                                              focusedOrSelectedCertificate.VerifiedInKeybook == null && focusedOrSelectedCertificate.VerifiedInOpenPGPOrg == null;
            menuItem_Context_RemoveFrom.Visible = hasAccessToLoadedCertificatesMailbox || (isPgpCertificate && (focusedOrSelectedCertificate.UploadedToKeybook != null || focusedOrSelectedCertificate.UploadedToOpenPGPOrg != null));
            menuItem_Context_ExportPublicKey_QRExport.Visible = menuItem_Context_Export_QRExport.Visible = FormQRExport.QRExportAvailable;

            menuItem_Context_Upload.DropDownItems.Clear();
            // One Upload entry is added per enabled service, skipping services where the
            // certificate is both uploaded and verified. Each lambda captures that iteration's
            // provider and certificate. The parent item is hidden if no entry remains.
            foreach (ICertificateStorageService provider in Program.CertificateStorageServices.Where(cs => cs.IsEnabled))
            {
                Certificate certificate = GetFocusedOrSelectedCertificate();
                if (certificate != null && (certificate.GetUploadedValueForProvider(provider.Name) != null && certificate.GetVerifiedValueForProvider(provider.Name) != null))
                {
                    continue;
                }

                ToolStripMenuItemEx menuItemUpload = new ToolStripMenuItemEx(String.Format(Resources.UI.Forms.FormManageCertificatesUploadToService, provider.Name));
                menuItemUpload.Click += (_, _) => UploadToProvider(provider, certificate);

                menuItem_Context_Upload.DropDownItems.Add(menuItemUpload);
            }

            if (menuItem_Context_Upload.DropDownItems.Count == 0)
            {
                menuItem_Context_Upload.Visible = false;
            }

            menuItem_Context_RemoveFrom.DropDownItems.Clear();
            // Offers removal from a service where the certificate has an upload value, or from the
            // service that produced the lookup results. With no entries the parent item is hidden,
            // even when the earlier visibility test allowed it.
            foreach (ICertificateStorageService provider in Program.CertificateStorageServices.Where(cs => cs.IsEnabled))
            {
                Certificate certificate = GetFocusedOrSelectedCertificate();
                if (certificate != null && (certificate.GetUploadedValueForProvider(provider.Name) != null || (lookupService != null && lookupService.Name == provider.Name)))
                {
                    ToolStripMenuItemEx menuItemRemoveFrom = new ToolStripMenuItemEx(String.Format(Resources.UI.Forms.FormManageCertificatesRemoveFromService, provider.Name));
                    menuItemRemoveFrom.Click += (_, _) => DeleteFromProvider(provider, certificate);

                    menuItem_Context_RemoveFrom.DropDownItems.Add(menuItemRemoveFrom);
                }
            }

            if (menuItem_Context_RemoveFrom.DropDownItems.Count == 0)
            {
                menuItem_Context_RemoveFrom.Visible = false;
            }
        }

        /// <summary>
        /// In lookup mode the empty-grid menu, with create and import entries, never opens.
        /// </summary>
        private void contextMenuDataGrid_Opening(Object sender, CancelEventArgs e)
        {
            if (loadedCertificates != null)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Every link passes through UIUtils.AddStandardUrlQuery before it is opened.
        /// </summary>
        private void OpenURL(String urlBase)
        {
            UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(urlBase));
        }

        /// <summary>
        /// In lookup mode the top link describes the lookup service, so it reuses the bottom
        /// handler, which opens that service's InformationLink.
        /// </summary>
        private void linkLabel_InfoTop_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (loadedCertificates != null)
            {
                linkLabel_InfoBottom_LinkClicked(sender, e);
            }
            else
            {
                OpenURL(BrandingUtils.EncryptionInfoUrl);
            }
        }

        /// <summary>
        /// Uses the lookup service's own information link when there is one, and a fixed page
        /// otherwise.
        /// </summary>
        private void linkLabel_InfoBottom_LinkClicked(Object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (lookupService != null)
            {
                OpenURL(lookupService.InformationLink);
            }
            else
            {
                OpenURL("https://www.vendor.example/application/certificate-manager/keybook");
            }
        }

        private void menuItem_Context_CreatePGPKeypair_Click(Object sender, EventArgs e)
        {
            CreatePGPCertificate();
        }

        private void menuItem_Context_Import_Click(Object sender, EventArgs e)
        {
            ImportCertificate();
        }

        private void menuItem_Context_Export_QRExport_Click(Object sender, EventArgs e)
        {
            using (FormCertificateQRExport form = new FormCertificateQRExport(GetAllSelectedCertificates()))
            {
                form.ShowDialog(this);
            }
        }

        private void menuItem_Context_Export_ExportToFile_ExportPublicKey_Click(Object sender, EventArgs e)
        {
            ExportPublicKey(true);
        }

        private void menuItem_Context_Export_ExportToFile_ExportPrivatePublicKey_Click(Object sender, EventArgs e)
        {
            ExportPrivateKey(true);
        }

        private void menuItem_Context_Details_Click(Object sender, EventArgs e)
        {
            ShowDetails(true);
        }

        private void menuItem_Context_SendPublicKey_Click(Object sender, EventArgs e)
        {
            SendPublicKey(true);
        }

        private void menuItem_Context_Delete_Click(Object sender, EventArgs e)
        {
            Delete(true);
        }

        private void menuItem_Context_ExportPublicKey_ExportToFile_Click(Object sender, EventArgs e)
        {
            ExportPublicKey(true);
        }

        /// <summary>
        /// Checks availability again because this click can be reached even though the menu only
        /// hides QR entries when opening.
        /// </summary>
        private void menuItem_Context_ExportPublicKey_QRExport_Click(Object sender, EventArgs e)
        {
            if (FormQRExport.QRExportAvailable)
            {
                using (FormCertificateQRExport form = new FormCertificateQRExport(GetAllSelectedCertificates()))
                {
                    form.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// The grid is reloaded after the dialog closes, whatever its result, so a newly created
        /// key appears.
        /// </summary>
        private void CreatePGPCertificate()
        {
            using (FormCreatePgpCertificate form = new FormCreatePgpCertificate(Program.KeybookCertificateStorageService))
            {
                form.ShowDialog(this);
                LoadCertificates();
            }
        }

        /// <summary>
        /// In lookup mode it imports the selected found certificate into the local store after user
        /// verification. Only a Failure result aborts. The task is waited on synchronously, so the
        /// form waits until verification finishes. Outside lookup mode it runs the file import.
        /// Both paths end with a reload.
        /// </summary>
        private void ImportCertificate()
        {
            if (loadedCertificates != null)
            {
                Certificate cert = GetSelectedCertificate();
                Task<UserVerificationResult> userVerificationTask = Program.BiometricProtection.VerifyUserAsync(this, Resources.UI.Security.AppNeedsToVerifyUserIdentityWhenImportingCertificates);
                if (userVerificationTask.GetAwaiter().GetResult() == UserVerificationResult.Failure)
                {
                    return;
                }

                securityManager.AddCertificate(cert);

                String resultText = String.Format(Resources.UI.Security.PGPKeyImportedSuccessfully, cert.FriendlyName);
                String resultTitle = Resources.UI_base.PGPKeyImport;

                // When the store already held a valid duplicate of this certificate, an extra note
                // is added to the success message.
                if (CommonOperations.CertificateHasValidDuplicity(Program.SecurityManager, cert, out _))
                {
                    resultText += "\n\n" + Resources.UI.Security.ApplicationRepositoryAlreadyContains;
                }

                MessageBox.Show(this, resultText, resultTitle);
            }
            else
            {
                CommonOperations.ImportCertificateFromFile(this);
            }

            LoadCertificates();
        }

        /// <summary>
        /// The fromContext flag makes context-menu actions act on the focused row, meaning the row
        /// that was right-clicked, rather than on the first selected row.
        /// </summary>
        private void ShowDetails(Boolean fromContext = false)
        {
            Certificate selectedCertificate = fromContext ? GetFocusedOrSelectedCertificate() : GetSelectedCertificate();
            if (selectedCertificate != null)
            {
                CertificateUI.DisplayCertificate(selectedCertificate, this);
            }
        }

        private void ExportPublicKey(Boolean fromContext = false)
        {
            Certificate selectedCertificate = fromContext ? GetFocusedOrSelectedCertificate() : GetSelectedCertificate();
            if (selectedCertificate != null)
            {
                CommonOperations.ExportPublicKey(this, selectedCertificate);
            }
        }

        private void ExportPrivateKey(Boolean fromContext = false)
        {
            Certificate selectedCertificate = fromContext ? GetFocusedOrSelectedCertificate() : GetSelectedCertificate();
            if (selectedCertificate != null)
            {
                CommonOperations.ExportPgpPrivateKey(this, selectedCertificate, false);
            }
        }

        private void SendPublicKey(Boolean fromContext = false)
        {
            Certificate selectedCertificate = fromContext ? GetFocusedOrSelectedCertificate() : GetSelectedCertificate();
            if (selectedCertificate != null)
            {
                CommonOperations.SendPublicKeyByEmail(this, selectedCertificate);
            }
        }

        /// <summary>
        /// Asks for confirmation once for the whole batch. From the context menu only the focused
        /// or selected certificate is removed; from the toolbar or keyboard every selected one is.
        /// Each certificate is first offered for removal from every enabled service, each with its
        /// own prompt, and then removed from the local security manager.
        /// </summary>
        private void Delete(Boolean fromContext = false)
        {
            if (MessageBox.Show(this, Resources.UI.Forms.DoYouReallyWantToRemoveSelectedCertificates,
                Resources.UI.Forms.RemoveCertificates, MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                return;
            }

            List<Certificate> certsToRemove = new List<Certificate>();
            if (fromContext)
            {
                Certificate certificate = GetFocusedOrSelectedCertificate();
                if (certificate != null)
                {
                    certsToRemove.Add(certificate);
                }
            }
            else
            {
                certsToRemove.AddRange(GetAllSelectedCertificates());
            }

            foreach (Certificate certificate in certsToRemove)
            {
                foreach (ICertificateStorageService certificateStorageService in Program.CertificateStorageServices.Where(cs => cs.IsEnabled))
                {
                    DeleteFromProvider(certificateStorageService, certificate);
                }

                securityManager.RemoveCertificate(certificate);
            }

            LoadCertificates();
        }

        /// <summary>
        /// Upload uses a null second argument, the same as the toolbar action buttons, and reloads
        /// so the upload flags show in the grid.
        /// </summary>
        private void UploadToProvider(ICertificateStorageService provider, Certificate certificate)
        {
            provider.UploadCertificateToCertificateStore(certificate, null);
            LoadCertificates();
        }

        private void menuItem_stripButtonExport_ExportPublicKeyToFile_Click(Object sender, EventArgs e)
        {
            ExportPublicKey();
        }

        /// <summary>
        /// Does nothing with an empty selection instead of opening an empty QR dialog.
        /// </summary>
        private void menuItem_stripButtonExport_QRExport_Click(Object sender, EventArgs e)
        {
            List<Certificate> certificates = GetAllSelectedCertificates();
            if (certificates.Count == 0)
            {
                return;
            }

            using (FormCertificateQRExport formCertificateQrExport = new FormCertificateQRExport(certificates))
            {
                formCertificateQrExport.ShowDialog(this);
            }
        }

        /// <summary>
        /// The QR entry needs QR support, normal mode and a target certificate. The private-key
        /// file entry needs normal mode and a private key. Otherwise the public-key file entry is
        /// shown.
        /// </summary>
        private void stripButton_Export_DropDownOpening(Object sender, CancelEventArgs e)
        {
            Certificate selectedCertificate = GetFocusedOrSelectedCertificate();
            menuItem_stripButtonExport_QRExport.Visible = FormQRExport.QRExportAvailable && loadedCertificates == null && selectedCertificate != null;
            menuItem_stripButtonExport_ExportToFile.Visible = loadedCertificates == null && selectedCertificate?.HasPrivateKey == true;
            menuItem_stripButtonExport_ExportPublicKeyToFile.Visible = loadedCertificates != null || selectedCertificate?.HasPrivateKey != true;
        }

        /// <summary>
        /// A click on the button itself prefers QR export of all selected certificates when QR
        /// support exists, and falls back to file export.
        /// </summary>
        private void stripButton_Export_Click(Object sender, EventArgs e)
        {
            if (FormQRExport.QRExportAvailable)
            {
                using (FormCertificateQRExport form = new FormCertificateQRExport(GetAllSelectedCertificates()))
                {
                    form.ShowDialog(this);
                }
            }
            else
            {
                ExportKeyToFile();
            }
        }

        private void menuItem_stripButtonExport_ExportToFile_Click(Object sender, EventArgs e)
        {
            ExportKeyToFile();
        }

        private void menuItem_Context_Export_ExportToFile_Click(Object sender, EventArgs e)
        {
            ExportKeyToFile();
        }

        /// <summary>
        /// Non-PGP certificates and certificates without a private key go straight to public-key
        /// export. For a PGP key with a private key the user chooses, and a null answer means the
        /// dialog was cancelled, so nothing is exported.
        /// </summary>
        private void ExportKeyToFile()
        {
            Certificate selectedCertificate = GetFocusedOrSelectedCertificate();
            if (selectedCertificate == null)
            {
                return;
            }

            if (!selectedCertificate.IsPgpCertificate || !selectedCertificate.HasPrivateKey)
            {
                ExportPublicKey();
            }
            else
            {
                Boolean? exportPrivateKey = ShowFileExportDialog();
                if (exportPrivateKey != null)
                {
                    if (exportPrivateKey == true)
                    {
                        ExportPrivateKey();
                    }
                    else
                    {
                        ExportPublicKey();
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the dialog ends with OK and SelectedOption is 1, false for any other
        /// option confirmed with OK, and null when the dialog is not confirmed. ExportKeyToFile
        /// treats true as private-key export.
        /// </summary>
        public static Boolean? ShowFileExportDialog()
        {
            using (FormOptionSelect dlg = FormOptionSelect.Create(Resources.UI.Forms.FormCertificateExportTitle,
                       Resources.UI.Forms.FormCertificateExportCaption, Resources.UI.Forms.FormCertificateExportTitle1,
                       Resources.UI.Forms.FormCertificateExportDescription1, MultiResImageResources.PublicKey,
                       Resources.UI.Forms.FormCertificateExportTitle2, Resources.UI.Forms.FormCertificateExportDescription2,
                       MultiResImageResources.PrivatePublicKey))
            {
                return dlg.ShowDialog() == DialogResult.OK ? dlg.SelectedOption == 1 : null;
            }
        }

        /// <summary>
        /// Prompts and deletes only when the certificate has an upload value for this provider, or
        /// in lookup mode, where the result came from the service. In lookup mode a confirmed
        /// removal also drops the matching wrapper from loadedCertificates so the reload hides it.
        /// The reload runs even when the prompt was skipped or declined.
        /// </summary>
        private void DeleteFromProvider(ICertificateStorageService provider, Certificate certificate)
        {
            if (certificate.GetUploadedValueForProvider(provider.Name) != null || loadedCertificates != null)
            {
                if (MessageBox.Show(this, String.Format(Resources.UI.Forms.FormManageCertificatesRemoveFromProviderDescription,
                        provider.Name), Resources.UI.Forms.RemoveCertificates, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    provider.DeleteCertificateFromCertificateStore(certificate);

                    if (loadedCertificates != null)
                    {
                        UICertificate cert = loadedCertificates.FirstOrDefault(uc => uc.Certificate == certificate);
                        if (cert != null)
                        {
                            loadedCertificates.Remove(cert);
                        }
                    }
                }
            }

            LoadCertificates();
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormManageCertificates));
            contextMenuManageCertificates = new ContextMenuStripEx(components);
            menuItem_Context_Export = new ToolStripMenuItemEx();
            menuItem_Context_Export_QRExport = new ToolStripMenuItemEx();
            menuItem_Context_Export_ExportToFile = new ToolStripMenuItemEx();
            menuItem_Context_ExportPublicKey = new ToolStripMenuItem();
            menuItem_Context_ExportPublicKey_QRExport = new ToolStripMenuItemEx();
            menuItem_Context_ExportPublicKey_ExportToFile = new ToolStripMenuItemEx();
            menuItem_Context_Details = new ToolStripMenuItemEx();
            menuItem_Context_SendPublicKey = new ToolStripMenuItemEx();
            menuItem_Context_Delete = new ToolStripMenuItemEx();
            menuItem_Context_Upload = new ToolStripMenuItem();
            menuItem_Context_RemoveFrom = new ToolStripMenuItemEx();
            menuItem_Context_CreatePGPKeypair = new ToolStripMenuItemEx();
            menuItem_Context_Import = new ToolStripMenuItemEx();
            contextMenuDataGrid = new ContextMenuStripEx(components);
            stripButton_Import = new ControlMainToolStripButton();
            stripButton_Export = new ControlMainToolStripButton();
            menuItem_stripButtonExport_QRExport = new ToolStripMenuItemEx();
            menuItem_stripButtonExport_ExportToFile = new ToolStripMenuItemEx();
            menuItem_stripButtonExport_ExportPublicKeyToFile = new ToolStripMenuItemEx();
            stripButton_Details = new ControlMainToolStripButton();
            stripButton_SendPublicKey = new ControlMainToolStripButton();
            stripButton_Delete = new ControlMainToolStripButton();
            stripButton_KeybookAction = new ControlMainToolStripButton();
            stripButton_OpenPGPOrgAction = new ControlMainToolStripButton();
            realPositionManageCertificates = new RealPosition(components);
            dataGrid_Certificates = new ControlDatagridManageCertificates();
            tabSwitcher = new ControlPanelToolStripTabSwitcher();
            toolStrip_ItemType = new ControlToolStrip();
            stripButton_MyCertificates = new ControlToolStripUnderlinedButton();
            stripButton_OtherCertificates = new ControlToolStripUnderlinedButton();
            tabMyCertificates = new SwitchPanel();
            tabOthersCertificates = new SwitchPanel();
            tableLayoutTabs = new TableLayoutPanel();
            panel_Info = new AutomationViewPanel();
            tableLayout_Info = new TableLayoutPanel();
            label_InfoTop = new LabelEx();
            linkLabel_MoreInfoTop = new LinkLabelEx();
            label_InfoBottom = new LabelEx();
            linkLabel_MoreInfoBottom = new LinkLabelEx();
            pictureBox_Info_Top = new PictureBoxEx();
            pictureBox_Info_Bottom = new PictureBoxEx();
            toolStrip_Center.SuspendLayout();
            panel_Content.SuspendLayout();
            contextMenuManageCertificates.SuspendLayout();
            contextMenuDataGrid.SuspendLayout();
            ((ISupportInitialize)realPositionManageCertificates).BeginInit();
            tabSwitcher.SuspendLayout();
            toolStrip_ItemType.SuspendLayout();
            tabMyCertificates.SuspendLayout();
            tableLayoutTabs.SuspendLayout();
            panel_Info.SuspendLayout();
            tableLayout_Info.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // stripButton_ActionButton
            // 
            resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
            stripButton_ActionButton.Click += stripButton_Action_Click;
            // 
            // toolStrip_Center
            // 
            toolStrip_Center.Controls.Add(stripButton_Import);
            toolStrip_Center.Controls.Add(stripButton_Export);
            toolStrip_Center.Controls.Add(stripButton_Details);
            toolStrip_Center.Controls.Add(stripButton_SendPublicKey);
            toolStrip_Center.Controls.Add(stripButton_KeybookAction);
            toolStrip_Center.Controls.Add(stripButton_OpenPGPOrgAction);
            toolStrip_Center.Controls.Add(stripButton_Delete);
            toolStrip_Center.Items.Add(stripButton_Import);
            toolStrip_Center.Items.Add(stripButton_Export);
            toolStrip_Center.Items.Add(stripButton_Details);
            toolStrip_Center.Items.Add(stripButton_SendPublicKey);
            toolStrip_Center.Items.Add(stripButton_KeybookAction);
            toolStrip_Center.Items.Add(stripButton_OpenPGPOrgAction);
            toolStrip_Center.Items.Add(stripButton_Delete);
            resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
            // 
            // panel_Content
            // 
            panel_Content.Controls.Add(tableLayoutTabs);
            resources.ApplyResources(panel_Content, "panel_Content");
            // 
            // contextMenuManageCertificates
            // 
            contextMenuManageCertificates.Items.AddRange(new ToolStripItem[]
            {
                menuItem_Context_Export, menuItem_Context_ExportPublicKey, menuItem_Context_Details,
                menuItem_Context_SendPublicKey, menuItem_Context_Delete, menuItem_Context_Upload, menuItem_Context_RemoveFrom
            });
            contextMenuManageCertificates.Name = "contextMenuManageCertificates";
            resources.ApplyResources(contextMenuManageCertificates, "contextMenuManageCertificates");
            contextMenuManageCertificates.Opening += contextMenuManageCertificates_Opening;
            // 
            // menuItem_Context_Export
            // 
            menuItem_Context_Export.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Context_Export_QRExport, menuItem_Context_Export_ExportToFile });
            menuItem_Context_Export.Name = "menuItem_Context_Export";
            resources.ApplyResources(menuItem_Context_Export, "menuItem_Context_Export");
            // 
            // menuItem_Context_Export_QRExport
            // 
            menuItem_Context_Export_QRExport.Name = "menuItem_Context_Export_QRExport";
            resources.ApplyResources(menuItem_Context_Export_QRExport, "menuItem_Context_Export_QRExport");
            menuItem_Context_Export_QRExport.Click += menuItem_Context_Export_QRExport_Click;
            // 
            // menuItem_Context_Export_ExportToFile
            // 
            menuItem_Context_Export_ExportToFile.Name = "menuItem_Context_Export_ExportToFile";
            resources.ApplyResources(menuItem_Context_Export_ExportToFile, "menuItem_Context_Export_ExportToFile");
            menuItem_Context_Export_ExportToFile.Click += menuItem_Context_Export_ExportToFile_Click;
            // 
            // menuItem_Context_ExportPublicKey
            // 
            menuItem_Context_ExportPublicKey.DropDownItems.AddRange(new ToolStripItem[] { menuItem_Context_ExportPublicKey_QRExport, menuItem_Context_ExportPublicKey_ExportToFile });
            menuItem_Context_ExportPublicKey.Name = "menuItem_Context_ExportPublicKey";
            resources.ApplyResources(menuItem_Context_ExportPublicKey, "menuItem_Context_ExportPublicKey");
            // 
            // menuItem_Context_ExportPublicKey_QRExport
            // 
            menuItem_Context_ExportPublicKey_QRExport.Name = "menuItem_Context_ExportPublicKey_QRExport";
            resources.ApplyResources(menuItem_Context_ExportPublicKey_QRExport, "menuItem_Context_ExportPublicKey_QRExport");
            menuItem_Context_ExportPublicKey_QRExport.Click += menuItem_Context_ExportPublicKey_QRExport_Click;
            // 
            // menuItem_Context_ExportPublicKey_ExportToFile
            // 
            menuItem_Context_ExportPublicKey_ExportToFile.Name = "menuItem_Context_ExportPublicKey_ExportToFile";
            resources.ApplyResources(menuItem_Context_ExportPublicKey_ExportToFile, "menuItem_Context_ExportPublicKey_ExportToFile");
            menuItem_Context_ExportPublicKey_ExportToFile.Click += menuItem_Context_ExportPublicKey_ExportToFile_Click;
            // 
            // menuItem_Context_Details
            // 
            menuItem_Context_Details.Name = "menuItem_Context_Details";
            resources.ApplyResources(menuItem_Context_Details, "menuItem_Context_Details");
            menuItem_Context_Details.Click += menuItem_Context_Details_Click;
            // 
            // menuItem_Context_SendPublicKey
            // 
            menuItem_Context_SendPublicKey.Name = "menuItem_Context_SendPublicKey";
            resources.ApplyResources(menuItem_Context_SendPublicKey, "menuItem_Context_SendPublicKey");
            menuItem_Context_SendPublicKey.Click += menuItem_Context_SendPublicKey_Click;
            // 
            // menuItem_Context_Delete
            // 
            menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(menuItem_Context_Delete, "menuItem_Context_Delete");
            menuItem_Context_Delete.Click += menuItem_Context_Delete_Click;
            // 
            // menuItem_Context_Upload
            // 
            menuItem_Context_Upload.Name = "menuItem_Context_Upload";
            resources.ApplyResources(menuItem_Context_Upload, "menuItem_Context_Upload");
            // 
            // menuItem_Context_RemoveFrom
            // 
            menuItem_Context_RemoveFrom.Name = "menuItem_Context_RemoveFrom";
            resources.ApplyResources(menuItem_Context_RemoveFrom, "menuItem_Context_RemoveFrom");
            // 
            // menuItem_Context_CreatePGPKeypair
            // 
            menuItem_Context_CreatePGPKeypair.Name = "menuItem_Context_CreatePGPKeypair";
            resources.ApplyResources(menuItem_Context_CreatePGPKeypair, "menuItem_Context_CreatePGPKeypair");
            menuItem_Context_CreatePGPKeypair.Click += menuItem_Context_CreatePGPKeypair_Click;
            // 
            // menuItem_Context_Import
            // 
            menuItem_Context_Import.Name = "menuItem_Context_Import";
            resources.ApplyResources(menuItem_Context_Import, "menuItem_Context_Import");
            menuItem_Context_Import.Click += menuItem_Context_Import_Click;
            // 
            // contextMenuDataGrid
            // 
            contextMenuDataGrid.Items.AddRange(new ToolStripItem[] { menuItem_Context_CreatePGPKeypair, menuItem_Context_Import });
            contextMenuDataGrid.Name = "contextMenuDataGrid";
            resources.ApplyResources(contextMenuDataGrid, "contextMenuDataGrid");
            contextMenuDataGrid.Opening += contextMenuDataGrid_Opening;
            // 
            // stripButton_Import
            // 
            resources.ApplyResources(stripButton_Import, "stripButton_Import");
            stripButton_Import.Name = "stripButton_Import";
            stripButton_Import.Click += stripButton_Import_Click;
            // 
            // stripButton_Export
            // 
            stripButton_Export.DropDownItems.AddRange(new ToolStripItem[] { menuItem_stripButtonExport_QRExport, menuItem_stripButtonExport_ExportToFile, menuItem_stripButtonExport_ExportPublicKeyToFile });
            resources.ApplyResources(stripButton_Export, "stripButton_Export");
            stripButton_Export.Name = "stripButton_Export";
            stripButton_Export.DropDownOpening += stripButton_Export_DropDownOpening;
            stripButton_Export.Click += stripButton_Export_Click;
            // 
            // menuItem_stripButtonExport_QRExport
            // 
            menuItem_stripButtonExport_QRExport.Name = "menuItem_stripButtonExport_QRExport";
            resources.ApplyResources(menuItem_stripButtonExport_QRExport, "menuItem_stripButtonExport_QRExport");
            menuItem_stripButtonExport_QRExport.Click += menuItem_stripButtonExport_QRExport_Click;
            // 
            // menuItem_stripButtonExport_ExportToFile
            // 
            menuItem_stripButtonExport_ExportToFile.Name = "menuItem_stripButtonExport_ExportToFile";
            resources.ApplyResources(menuItem_stripButtonExport_ExportToFile, "menuItem_stripButtonExport_ExportToFile");
            menuItem_stripButtonExport_ExportToFile.Click += menuItem_stripButtonExport_ExportToFile_Click;
            // 
            // menuItem_stripButtonExport_ExportPublicKeyToFile
            // 
            menuItem_stripButtonExport_ExportPublicKeyToFile.Name = "menuItem_stripButtonExport_ExportPublicKeyToFile";
            resources.ApplyResources(menuItem_stripButtonExport_ExportPublicKeyToFile, "menuItem_stripButtonExport_ExportPublicKeyToFile");
            menuItem_stripButtonExport_ExportPublicKeyToFile.Click += menuItem_stripButtonExport_ExportPublicKeyToFile_Click;
            // 
            // stripButton_Details
            // 
            resources.ApplyResources(stripButton_Details, "stripButton_Details");
            stripButton_Details.Name = "stripButton_Details";
            stripButton_Details.Click += stripButton_Details_Click;
            // 
            // stripButton_SendPublicKey
            // 
            resources.ApplyResources(stripButton_SendPublicKey, "stripButton_SendPublicKey");
            stripButton_SendPublicKey.Name = "stripButton_SendPublicKey";
            stripButton_SendPublicKey.Click += stripButton_SendPublicKey_Click;
            // 
            // stripButton_Delete
            // 
            resources.ApplyResources(stripButton_Delete, "stripButton_Delete");
            stripButton_Delete.Name = "stripButton_Delete";
            stripButton_Delete.Click += stripButton_Delete_Click;
            // 
            // stripButton_KeybookAction
            // 
            resources.ApplyResources(stripButton_KeybookAction, "stripButton_KeybookAction");
            stripButton_KeybookAction.Name = "stripButton_KeybookAction";
            stripButton_KeybookAction.Click += stripButton_KeybookAction_Click;
            // 
            // stripButton_OpenPGPOrgAction
            // 
            resources.ApplyResources(stripButton_OpenPGPOrgAction, "stripButton_OpenPGPOrgAction");
            stripButton_OpenPGPOrgAction.Name = "stripButton_OpenPGPOrgAction";
            stripButton_OpenPGPOrgAction.Click += stripButton_OpenPGPOrgAction_Click;
            // 
            // realPositionManageCertificates
            // 
            realPositionManageCertificates.Parent = this;
            // 
            // dataGrid_Certificates
            // 
            dataGrid_Certificates.AllowGroupHeaderSelection = false;
            dataGrid_Certificates.AutomaticallyResizeColumnsToFit = true;
            dataGrid_Certificates.ContentTooltipMode = ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            dataGrid_Certificates.ContextMenuStrip = contextMenuManageCertificates;
            resources.ApplyResources(dataGrid_Certificates, "dataGrid_Certificates");
            dataGrid_Certificates.FullRowSelect = true;
            dataGrid_Certificates.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
            dataGrid_Certificates.HandleGroupsAutomatically = true;
            dataGrid_Certificates.MultiLine = true;
            dataGrid_Certificates.Name = "dataGrid_Certificates";
            dataGrid_Certificates.NoDataContextMenuStrip = contextMenuDataGrid;
            dataGrid_Certificates.ShowColumnHeader = false;
            dataGrid_Certificates.UseGroups = true;
            dataGrid_Certificates.MultiSelect = true;
            dataGrid_Certificates.FocusedIndexChanged += dataGridCertificates_FocusedIndexChanged;
            dataGrid_Certificates.CellDoubleClicked += dataGridCertificates_CellDoubleClicked;
            dataGrid_Certificates.SelectedIndicesChanged += dataGridCertificates_SelectedIndicesChanged;
            // 
            // tabSwitcher
            // 
            resources.ApplyResources(tabSwitcher, "tabSwitcher");
            tabSwitcher.BorderStyle = BorderStyle.None;
            tabSwitcher.BoundToolStrip = toolStrip_ItemType;
            tabSwitcher.Controls.Add(tabMyCertificates);
            tabSwitcher.Controls.Add(tabOthersCertificates);
            tabSwitcher.Name = "tabSwitcher";
            tabSwitcher.TabDisplayStyle = TabDisplayStyle.Numbered;
            tabSwitcher.TabSize = new Size(0, 0);
            tabSwitcher.BeforePanelActivated += tabSwitcher_BeforePanelActivated;
            tabSwitcher.AfterPanelActivated += tabSwitcher_AfterPanelActivated;
            // 
            // toolStrip_ItemType
            // 
            resources.ApplyResources(toolStrip_ItemType, "toolStrip_ItemType");
            toolStrip_ItemType.Controls.Add(stripButton_MyCertificates);
            toolStrip_ItemType.Controls.Add(stripButton_OtherCertificates);
            toolStrip_ItemType.Items.Add(stripButton_MyCertificates);
            toolStrip_ItemType.Items.Add(stripButton_OtherCertificates);
            toolStrip_ItemType.ItemsMargin = new Padding(3, 3, 3, 0);
            toolStrip_ItemType.ItemsPadding = new Padding(5, 8, 10, 8);
            toolStrip_ItemType.ItemsWithoutTextPadding = new Padding(5, 8, 5, 8);
            toolStrip_ItemType.Name = "toolStrip_ItemType";
            // 
            // stripButton_MyCertificates
            // 
            stripButton_MyCertificates.AllowRoundedCorners = false;
            stripButton_MyCertificates.Checked = true;
            stripButton_MyCertificates.FocusRingPadding = new Padding(0, 0, 0, 8);
            resources.ApplyResources(stripButton_MyCertificates, "stripButton_MyCertificates");
            stripButton_MyCertificates.Name = "stripButton_MyCertificates";
            stripButton_MyCertificates.Style = ButtonDisplayStyle.Text;
            stripButton_MyCertificates.Tag = "tabMyCertificates";
            // 
            // stripButton_OtherCertificates
            // 
            stripButton_OtherCertificates.AllowRoundedCorners = false;
            stripButton_OtherCertificates.FocusRingPadding = new Padding(0, 0, 0, 8);
            resources.ApplyResources(stripButton_OtherCertificates, "stripButton_OtherCertificates");
            stripButton_OtherCertificates.Name = "stripButton_OtherCertificates";
            stripButton_OtherCertificates.Style = ButtonDisplayStyle.Text;
            stripButton_OtherCertificates.Tag = "tabOthersCertificates";
            // 
            // tabMyCertificates
            // 
            tabMyCertificates.Controls.Add(dataGrid_Certificates);
            resources.ApplyResources(tabMyCertificates, "tabMyCertificates");
            tabMyCertificates.Name = "tabMyCertificates";
            tabMyCertificates.TabStop = true;
            tabMyCertificates.Paint += tab_Paint;
            // 
            // tabOthersCertificates
            // 
            resources.ApplyResources(tabOthersCertificates, "tabOthersCertificates");
            tabOthersCertificates.Name = "tabOthersCertificates";
            tabOthersCertificates.TabStop = true;
            tabOthersCertificates.Paint += tab_Paint;
            // 
            // tableLayoutTabs
            // 
            resources.ApplyResources(tableLayoutTabs, "tableLayoutTabs");
            tableLayoutTabs.Controls.Add(toolStrip_ItemType, 0, 0);
            tableLayoutTabs.Controls.Add(tabSwitcher, 0, 1);
            tableLayoutTabs.Controls.Add(panel_Info, 1, 1);
            tableLayoutTabs.Name = "tableLayoutTabs";
            // 
            // panel_Info
            // 
            panel_Info.Controls.Add(tableLayout_Info);
            resources.ApplyResources(panel_Info, "panel_Info");
            panel_Info.Name = "panel_Info";
            // 
            // tableLayout_Info
            // 
            resources.ApplyResources(tableLayout_Info, "tableLayout_Info");
            tableLayout_Info.Controls.Add(label_InfoTop, 1, 0);
            tableLayout_Info.Controls.Add(linkLabel_MoreInfoTop, 1, 1);
            tableLayout_Info.Controls.Add(label_InfoBottom, 1, 3);
            tableLayout_Info.Controls.Add(linkLabel_MoreInfoBottom, 1, 4);
            tableLayout_Info.Controls.Add(pictureBox_Info_Top, 0, 0);
            tableLayout_Info.Controls.Add(pictureBox_Info_Bottom, 0, 3);
            tableLayout_Info.Name = "tableLayout_Info";
            // 
            // label_InfoTop
            // 
            resources.ApplyResources(label_InfoTop, "label_InfoTop");
            label_InfoTop.Name = "label_InfoTop";
            // 
            // linkLabel_MoreInfoTop
            // 
            resources.ApplyResources(linkLabel_MoreInfoTop, "linkLabel_MoreInfoTop");
            linkLabel_MoreInfoTop.Name = "linkLabel_MoreInfoTop";
            linkLabel_MoreInfoTop.TabStop = true;
            linkLabel_MoreInfoTop.LinkClicked += linkLabel_InfoTop_LinkClicked;
            // 
            // label_InfoBottom
            // 
            resources.ApplyResources(label_InfoBottom, "label_InfoBottom");
            label_InfoBottom.Name = "label_InfoBottom";
            // 
            // linkLabel_MoreInfoBottom
            // 
            resources.ApplyResources(linkLabel_MoreInfoBottom, "linkLabel_MoreInfoBottom");
            linkLabel_MoreInfoBottom.Name = "linkLabel_MoreInfoBottom";
            linkLabel_MoreInfoBottom.TabStop = true;
            linkLabel_MoreInfoBottom.LinkClicked += linkLabel_InfoBottom_LinkClicked;
            // 
            // pictureBox_Info_Top
            // 
            pictureBox_Info_Top.AutoSizing = true;
            resources.ApplyResources(pictureBox_Info_Top, "pictureBox_Info_Top");
            pictureBox_Info_Top.ImageAlign = ContentAlignment.TopCenter;
            pictureBox_Info_Top.Name = "pictureBox_Info_Top";
            pictureBox_Info_Top.ImageListDefaultSize = new Size(64, 64);
            // 
            // pictureBox_Info_Bottom
            // 
            pictureBox_Info_Bottom.AutoSizing = true;
            resources.ApplyResources(pictureBox_Info_Bottom, "pictureBox_Info_Bottom");
            pictureBox_Info_Bottom.ImageAlign = ContentAlignment.TopCenter;
            pictureBox_Info_Bottom.Name = "pictureBox_Info_Bottom";
            pictureBox_Info_Bottom.ImageListDefaultSize = new Size(64, 64);
            // 
            // FormManageCertificates
            // 
            resources.ApplyResources(this, "$this");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormManageCertificates";
            realPositionManageCertificates.SetRestoreLocation(this, true);
            ShowIcon = false;
            Controls.SetChildIndex(panel_Content, 0);
            toolStrip_Center.ResumeLayout(false);
            toolStrip_Center.PerformLayout();
            panel_Content.ResumeLayout(false);
            panel_Content.PerformLayout();
            contextMenuManageCertificates.ResumeLayout(false);
            contextMenuDataGrid.ResumeLayout(false);
            ((ISupportInitialize)realPositionManageCertificates).EndInit();
            tabSwitcher.ResumeLayout(false);
            toolStrip_ItemType.ResumeLayout(false);
            toolStrip_ItemType.PerformLayout();
            tabMyCertificates.ResumeLayout(false);
            tableLayoutTabs.ResumeLayout(false);
            tableLayoutTabs.PerformLayout();
            panel_Info.ResumeLayout(false);
            tableLayout_Info.ResumeLayout(false);
            tableLayout_Info.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Container created in InitializeComponent that owns the designer components; Dispose
        /// releases it.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Created with the components container; InitializeComponent calls SetRestoreLocation on
        /// it for this form.
        /// </summary>
        private RealPosition realPositionManageCertificates;
        private ContextMenuStripEx contextMenuManageCertificates;
        private ContextMenuStripEx contextMenuDataGrid;
        private ControlMainToolStripButton stripButton_Import;
        private ControlMainToolStripButton stripButton_Export;
        private ControlMainToolStripButton stripButton_Details;
        private ControlMainToolStripButton stripButton_SendPublicKey;
        private ControlMainToolStripButton stripButton_Delete;
        private ControlMainToolStripButton stripButton_KeybookAction;
        private ControlMainToolStripButton stripButton_OpenPGPOrgAction;
        /// <summary>
        /// Bound to toolStrip_ItemType, so clicking a tab button activates the panel named in that
        /// button's Tag and raises the Before and After activation events handled above.
        /// </summary>
        private ControlPanelToolStripTabSwitcher tabSwitcher;
        /// <summary>
        /// Panel for the My Certificates tab; LoadCertificates loads certificates with a private
        /// key while it is current.
        /// </summary>
        private SwitchPanel tabMyCertificates;
        private SwitchPanel tabOthersCertificates;
        /// <summary>
        /// Single grid shared by both tab panels. The designer places it in tabMyCertificates, and
        /// tabSwitcher_AfterPanelActivated moves it into whichever panel becomes current.
        /// </summary>
        private ControlDatagridManageCertificates dataGrid_Certificates;
        private ControlToolStrip toolStrip_ItemType;
        private TableLayoutPanel tableLayoutTabs;
        /// <summary>
        /// Checked in the designer, so the form starts on the My Certificates tab unless a
        /// constructor activates the other one.
        /// </summary>
        private ControlToolStripUnderlinedButton stripButton_MyCertificates;
        private ControlToolStripUnderlinedButton stripButton_OtherCertificates;
        private ToolStripMenuItemEx menuItem_Context_CreatePGPKeypair;
        private ToolStripMenuItemEx menuItem_Context_Import;
        private ToolStripMenuItemEx menuItem_Context_Export;
        private ToolStripMenuItemEx menuItem_Context_Details;
        private ToolStripMenuItemEx menuItem_Context_SendPublicKey;
        private ToolStripMenuItemEx menuItem_Context_Delete;
        /// <summary>
        /// Its submenu is filled by contextMenuManageCertificates_Opening with one removal entry
        /// per matching service, and it is hidden when the submenu is empty.
        /// </summary>
        private ToolStripMenuItemEx menuItem_Context_RemoveFrom;
        private AutomationViewPanel panel_Info;
        private TableLayoutPanel tableLayout_Info;
        private LabelEx label_InfoTop;
        private LinkLabelEx linkLabel_MoreInfoTop;
        private LabelEx label_InfoBottom;
        private LinkLabelEx linkLabel_MoreInfoBottom;
        private PictureBoxEx pictureBox_Info_Top;
        private PictureBoxEx pictureBox_Info_Bottom;
        private ToolStripMenuItem menuItem_Context_ExportPublicKey;
        /// <summary>
        /// Like RemoveFrom, its submenu is rebuilt on every opening from the enabled services, and
        /// it is hidden when no entry is left.
        /// </summary>
        private ToolStripMenuItem menuItem_Context_Upload;
        /// <summary>
        /// Shown only when QR support exists, the form is in normal mode and a certificate is
        /// targeted; see stripButton_Export_DropDownOpening.
        /// </summary>
        private ToolStripMenuItemEx menuItem_stripButtonExport_QRExport;
        private ToolStripMenuItemEx menuItem_stripButtonExport_ExportToFile;
        private ToolStripMenuItemEx menuItem_stripButtonExport_ExportPublicKeyToFile;
        private ToolStripMenuItemEx menuItem_Context_Export_QRExport;
        private ToolStripMenuItemEx menuItem_Context_Export_ExportToFile;
        private ToolStripMenuItemEx menuItem_Context_ExportPublicKey_QRExport;
        private ToolStripMenuItemEx menuItem_Context_ExportPublicKey_ExportToFile;

        #endregion
    }
}
