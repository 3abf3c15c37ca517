/*
 * Displays the certificates held by the security manager in four tabbed grids (personal, others,
 * authorities, root) and lets the user import, view, change the trust level of, and remove them.
 * The constructor sets things up in a fixed order: controls are built, then the four lists are
 * created, filled, and bound to the grids, and the active grid is chosen.
 * getCertificateCollections decides which lists a certificate belongs in. Loading and import add
 * certificates through it, and removal goes through it again, so one certificate can sit in two
 * lists and still be removed from both. Most action handlers act on activeControlDatagrid rather
 * than on the control that raised the event, so that field must track the visible tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Security.Cryptography.X509Certificates;
using RenriVel.UI.Security;
using RenriVel.Security;
using RenriVel.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Collections;
using BorderStyle = System.Windows.Forms.BorderStyle;
using ToolStripItem = System.Windows.Forms.ToolStripItem;
using CommonOperations = RenriVel.Abstractions.UI.Security.CommonOperations;

namespace RenriVel.UI.Forms
{
	public class FormEditCertificates : BorderlessBaseForm
	{
		/// <summary>
		/// Taken from Program.SecurityManager when the form is built; it supplies LocalCertificates
		/// at load time and receives RemoveCertificate calls.
		/// </summary>
		private SecurityManager securityManager;
		/// <summary>
		/// The four lists below are the grids' data sources, so adding to or removing from them is
		/// how the grids change. One UICertificate instance may be held by two of them at once.
		/// </summary>
		private BindableList<UICertificate> collectionPersonal;
		private BindableList<UICertificate> collectionOthers;
		private BindableList<UICertificate> collectionAuthorities;
		private BindableList<UICertificate> collectionRoot;
		/// <summary>
		/// The grid on the currently shown tab, set by changeActiveControlDataGrid. The view, trust
		/// level, remove and Delete-key handlers all read it.
		/// </summary>
		private ControlDataGrid activeControlDatagrid;

		/// <summary>
		/// Holds the two context menus, which are constructed with this container, so Dispose
		/// releases them through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ControlPanelTabSwitcher tabCertificates;
		private SwitchPanel tab_Certificates_Personal;
		private SwitchPanel tab_Certificates_Others;
		private FlowLayoutPanel flow_Personal_ControlButtons;
		private Button button_Personal_Import;
		private Button button_Personal_View;
		private Button button_Personal_Remove;
		private ControlToolStripButton button_Close;
		private FlowLayoutPanel flow_Others_ControlButtons;
		private Button button_Others_Import;
		private Button button_Others_View;
		private Button button_Others_Remove;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private ColumnHeader columnHeader3;
		private SwitchPanel tab_Certificates_Authorities;
		private ControlDataGrid controlDataGrid_Authorities_Certificates;
		private FlowLayoutPanel flow_Authorities_ContolButtons;
		private Button button_Authorities_Import;
		private Button button_Authorities_View;
		private Button button_Authorities_Remove;
		private ControlDataGrid controlDataGrid_Personal_Certificates;
		private ControlDataGrid controlDataGrid_Others_Certificates;
		private SwitchPanel tab_Certificates_Root;
		private ControlDataGrid controlDataGrid_Root_Certificates;
		private FlowLayoutPanel flow_Root_ControlButtons;
		private Button button_Root_Import;
		private Button button_Root_View;
		private Button button_Root_Remove;
		private ContextMenuStripEx menuItem_Actions_View;
		private ToolStripMenuItem toolStripMenuItemView;
		private ToolStripMenuItem menuItem_Actions_RemoveSelected;
		private Button button_Personal_Trustlevel;
		private Button button_Others_Trustlevel;
		private Button button_Authorities_Trustlevel;
		private Button button_Root_Trustlevel;
		private ContextMenuStripEx contextMenuStripNoData;
		private ToolStripMenuItem menuItem_Actions_TrustLevel;
		private ToolStripMenuItem menuItem_NoData_Import;
		private TableLayoutPanel tableLayout_FormButtons;

		/// <summary>
		/// The order matters. initializeCollections must run before loadCertificates, or adding
		/// would hit null lists. The lists are filled before initializeDataGrids binds them, and
		/// changeActiveControlDataGrid needs tabCertificates from InitializeComponent.
		/// </summary>
		public FormEditCertificates()
		{
			securityManager = Program.SecurityManager;

			InitializeComponent();
			initializeCollections();
			loadCertificates();
			initializeDataGrids();
			changeActiveControlDataGrid();
		}

		/// <summary>
		/// Creates empty lists only; they are filled by loadCertificates and later by imports.
		/// </summary>
		protected void initializeCollections()
		{
			// Create collection objects.
			collectionPersonal = new BindableList<UICertificate>();
			collectionOthers = new BindableList<UICertificate>();
			collectionAuthorities = new BindableList<UICertificate>();
			collectionRoot = new BindableList<UICertificate>();
		}

		/// <summary>
		/// Each grid gets a status icon column of fixed width 25 with no header text, then text
		/// columns bound by property path. For example, "Certificate.Subject" reads
		/// UICertificate.Certificate.Subject. The personal grid shows subject emails in its second
		/// column and has no associated emails column. The other three grids show associated emails
		/// second and subject emails last. Data sources are attached only after all columns exist.
		/// </summary>
		protected void initializeDataGrids()
		{
			// Initialize header columns.

			// Personal grid.
			DataGridColumn column = new DataGridColumn("", 50);
			column.SetBindingImage("StatusImage");
			column.UseFixedWidth = true;
			column.FixedWidth = 25;
			column.ShowSortArrow = false;
			controlDataGrid_Personal_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.SubjectEmails, 100);
			column.Binding = "SubjectEmails";
			column.ShowSortArrow = false;
			controlDataGrid_Personal_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Subject, 100);
			column.Binding = "Certificate.Subject";
			column.ShowSortArrow = false;
			controlDataGrid_Personal_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Issuer, 100);
			column.Binding = "Certificate.Issuer";
			column.ShowSortArrow = false;
			controlDataGrid_Personal_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Serial, 100);
			column.Binding = "Certificate.SerialNumber";
			column.ShowSortArrow = false;
			controlDataGrid_Personal_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Thumbprint, 100);
			column.Binding = "Certificate.Thumbprint";
			column.ShowSortArrow = false;
			controlDataGrid_Personal_Certificates.Columns.Add(column);

			// Others grid.
			column = new DataGridColumn("", 50);
			column.SetBindingImage("StatusImage");
			column.UseFixedWidth = true;
			column.FixedWidth = 25;
			column.ShowSortArrow = false;
			controlDataGrid_Others_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.AssociatedEmails, 100);
			column.Binding = "AssociatedEmails";
			column.ShowSortArrow = false;
			controlDataGrid_Others_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Subject, 100);
			column.Binding = "Certificate.Subject";
			column.ShowSortArrow = false;
			controlDataGrid_Others_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Issuer, 100);
			column.Binding = "Certificate.Issuer";
			column.ShowSortArrow = false;
			controlDataGrid_Others_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Serial, 100);
			column.Binding = "Certificate.SerialNumber";
			column.ShowSortArrow = false;
			controlDataGrid_Others_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Thumbprint, 100);
			column.Binding = "Certificate.Thumbprint";
			column.ShowSortArrow = false;
			controlDataGrid_Others_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.SubjectEmails, 100);
			column.Binding = "SubjectEmails";
			column.ShowSortArrow = false;
			controlDataGrid_Others_Certificates.Columns.Add(column);

			// Authorities grid.
			column = new DataGridColumn("", 50);
			column.SetBindingImage("StatusImage");
			column.UseFixedWidth = true;
			column.FixedWidth = 25;
			column.ShowSortArrow = false;
			controlDataGrid_Authorities_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.AssociatedEmails, 100);
			column.Binding = "AssociatedEmails";
			column.ShowSortArrow = false;
			controlDataGrid_Authorities_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Subject, 100);
			column.Binding = "Certificate.Subject";
			column.ShowSortArrow = false;
			controlDataGrid_Authorities_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Issuer, 100);
			column.Binding = "Certificate.Issuer";
			column.ShowSortArrow = false;
			controlDataGrid_Authorities_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Serial, 100);
			column.Binding = "Certificate.SerialNumber";
			column.ShowSortArrow = false;
			controlDataGrid_Authorities_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Thumbprint, 100);
			column.Binding = "Certificate.Thumbprint";
			column.ShowSortArrow = false;
			controlDataGrid_Authorities_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.SubjectEmails, 100);
			column.Binding = "SubjectEmails";
			column.ShowSortArrow = false;
			controlDataGrid_Authorities_Certificates.Columns.Add(column);

			// Root grid.
			column = new DataGridColumn("", 50);
			column.SetBindingImage("StatusImage");
			column.FixedWidth = 25;
			column.UseFixedWidth = true;
			column.ShowSortArrow = false;
			controlDataGrid_Root_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.AssociatedEmails, 100);
			column.Binding = "AssociatedEmails";
			column.ShowSortArrow = false;
			controlDataGrid_Root_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Subject, 100);
			column.Binding = "Certificate.Subject";
			column.ShowSortArrow = false;
			controlDataGrid_Root_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Issuer, 100);
			column.Binding = "Certificate.Issuer";
			column.ShowSortArrow = false;
			controlDataGrid_Root_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Serial, 100);
			column.Binding = "Certificate.SerialNumber";
			column.ShowSortArrow = false;
			controlDataGrid_Root_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.Thumbprint, 100);
			column.Binding = "Certificate.Thumbprint";
			column.ShowSortArrow = false;
			controlDataGrid_Root_Certificates.Columns.Add(column);

			column = new DataGridColumn(Resources.UI.Forms.SubjectEmails, 100);
			column.Binding = "SubjectEmails";
			column.ShowSortArrow = false;
			controlDataGrid_Root_Certificates.Columns.Add(column);

			// Finally add items to control datagrids.
			controlDataGrid_Personal_Certificates.SetDataSource(collectionPersonal);
			controlDataGrid_Others_Certificates.SetDataSource(collectionOthers);
			controlDataGrid_Authorities_Certificates.SetDataSource(collectionAuthorities);
			controlDataGrid_Root_Certificates.SetDataSource(collectionRoot);
		}

		/// <summary>
		/// Row wrapper that exposes the bound properties for the grids. The Certificate is set once
		/// in the constructor and never replaced, which is what makes the email caches below valid
		/// for the wrapper's whole life.
		/// </summary>
		protected class UICertificate
		{
			private Certificate certificate;
			private string associatedEmailCache;
			private string subjectEmailCache;
			
			public UICertificate(Certificate certificate)
			{
				this.certificate = certificate;
			}

			/// <summary>
			/// A revoked certificate gets the red cross even when it is also trusted, because
			/// revocation is tested first. A trusted certificate gets the tick, and any other
			/// certificate gets no image. The base 16x16 size is scaled through
			/// DisplaySettingsManager, so on a display with a scale factor of 1.5 the requested
			/// size is whatever ScaleSize returns for that factor.
			/// </summary>
			public Image StatusImage
			{
				get
				{
					if (Certificate.IsRevoked)
						return MultiResImageResources.CrossRed.GetSuitableImageForSize(RenriVel.Common.UI.DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16)));
					else if (Certificate.IsTrusted)
						return MultiResImageResources.Tick.GetSuitableImageForSize(RenriVel.Common.UI.DisplaySettingsManager.Instance.ScaleSize(new Size(16, 16)));
					else
						return null;
				}
			}

			/// <summary>
			/// Built on the first read and cached. Duplicates are dropped while keeping first-seen
			/// order, so emails a, b, a give "a, b". No emails gives an empty string, which is
			/// still non-null and so is cached too.
			/// </summary>
			public string AssociatedEmails
			{
				get
				{
					if (associatedEmailCache == null)
					{
						List<string> emails = new List<string>();
						foreach (string email in Certificate.Emails)
						{
							if (!emails.Contains(email))
								emails.Add(email);
						}
						associatedEmailCache = String.Join(", ", emails.ToArray());
					}
					return associatedEmailCache;
				}
			}

			/// <summary>
			/// Same caching as AssociatedEmails but without removing duplicates, so a, b, a gives
			/// "a, b, a".
			/// </summary>
			public string SubjectEmails
			{
				get
				{
					if (subjectEmailCache == null)
					{
						List<string> emails = new List<string>();
						foreach (string email in Certificate.SubjectEmails)
						{
							emails.Add(email);
						}
						subjectEmailCache = String.Join(", ", emails.ToArray());
					}
					return subjectEmailCache;
				}
			}

			public Certificate Certificate
			{
				get
				{
					return certificate;
				}
			}

			/// <summary>
			/// Hash and equality both delegate to the wrapped Certificate, so two wrappers of equal
			/// certificates compare equal. The Contains check in addCertificateItem depends on
			/// this, since each import creates a fresh wrapper.
			/// </summary>
			public override int GetHashCode()
			{
				return Certificate.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				UICertificate uiCertificate = obj as UICertificate;
				return (uiCertificate != null && Certificate.Equals(uiCertificate.Certificate));
			}
		}

		/// <summary>
		/// KeyCode drops modifier bits, so Escape closes the form with or without Shift or Ctrl
		/// held. Returning true stops the key from being processed further.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			KeyEventArgs e = new KeyEventArgs(keyData);
			if (e.KeyCode == Keys.Escape)
			{
				Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Two independent choices, each yielding at most one list. First: a private key selects
		/// personal, otherwise a subject email selects others. Second: self-signed selects root,
		/// otherwise a certification authority selects authorities. If neither choice matched,
		/// others is the fallback. Example: a self-signed authority certificate with a private key
		/// yields personal then root. A certificate with no key, no email, not self-signed and not
		/// an authority yields others only. The yield order matters because addCertificateItem only
		/// checks the first list for duplicates.
		/// </summary>
		private IEnumerable<BindableList<UICertificate>> getCertificateCollections(Certificate certificate)
		{
			bool listed = false;

			if (certificate.HasPrivateKey)
			{
				yield return collectionPersonal;
				// Do not yield break here, since a user can have a certificate which has a private key and is also able to sign
				// others certificates which are not his.
				listed = true;
			}
			else if (certificate.HasSubjectEmail)
			{
				yield return collectionOthers;
				listed = true;
			}

			if (certificate.IsSelfSigned)
			{
				yield return collectionRoot;
				listed = true;
			}
			else if (certificate.IsCertificationAuthority)
			{
				yield return collectionAuthorities;
				listed = true;
			}

			if (!listed)
				yield return collectionOthers;
		}

		/// <summary>
		/// Adds without duplicate checks, because the lists are empty when the constructor calls
		/// this.
		/// </summary>
		private void loadCertificates()
		{
			foreach (Certificate certificate in securityManager.LocalCertificates)
			{
				addCertificateItem(certificate, false);
			}
		}

		/// <summary>
		/// The same wrapper instance goes into every list the certificate belongs to. With
		/// checkIfPresent set, only the first yielded list is searched. If the certificate is
		/// already there, nothing is added to any list. Otherwise it is added to all of them,
		/// including any second list where it might already be present.
		/// </summary>
		private void addCertificateItem(Certificate certificateItem, bool checkIfPresent)
		{
			UICertificate certificate = new UICertificate(certificateItem);

			int c = 0;
			foreach (BindableList<UICertificate> certCollection in getCertificateCollections(certificateItem))
			{
				// c only advances on this path, so it counts lists just when a duplicate check is
				// requested.
				if (checkIfPresent)
				{
					// If we are checking for items which already exist and if we only check the first list, then return here if
					// the list item is already present.
					if (c++ == 0 && certCollection.Contains(certificate))
						return;
				}

				certCollection.Add(certificate);
			}
		}

		/// <summary>
		/// Only the personal tab at index 0 imports with the personal filter; the other three tabs
		/// all use the others filter. A null result leaves the lists untouched. An imported
		/// certificate lands in whichever lists it classifies into, which need not include the
		/// current tab.
		/// </summary>
		private void importCertificate()
		{
			CommonOperations.CertificateFilter filter;
			if (tabCertificates.SelectedIndex == 0)
				filter = CommonOperations.CertificateFilter.personal;
			else
				filter = CommonOperations.CertificateFilter.others;

			Certificate certificateItem = CommonOperations.ImportCertificateFromFile(filter);
			if (certificateItem != null)
			{
				addCertificateItem(certificateItem, true);
			}
		}

		private void button_Import_Click(object sender, EventArgs e)
		{
			importCertificate();
		}

		private void button_Remove_Click(object sender, EventArgs e)
		{
			removeSelectedCertificates(activeControlDatagrid);
		}

		private void controlDataGrid_Certificates_KeyDown(object sender, KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			if (key == Keys.Delete)
			{
				removeSelectedCertificates(activeControlDatagrid);
				e.Handled = true;
			}
		}

		/// <summary>
		/// Nothing is removed unless the user answers Yes. The confirmation always shows, even with
		/// an empty selection, which can occur through the Delete key or the context menu.
		/// </summary>
		private void removeSelectedCertificates(ControlDataGrid controlDataGrid)
		{
			// Ask user for confirmation, then remove selected certificates.
			if (RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.DoYouReallyWantToRemoveSelectedCertificates,
				Resources.UI.Forms.RemoveCertificates, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// Saved before removal so focus can be restored near where it was.
				int previousIndex = controlDataGrid.FocusedIndex;
				// Copies the selection first, so the removal loop works from a fixed set even if
				// removing from the bound lists changes the grid's selection.
				List<UICertificate> removeCertificates = new List<UICertificate>();
				foreach (UICertificate uiCertificate in controlDataGrid.SelectedItems)
				{
					removeCertificates.Add(uiCertificate);
				}
				
				// Each certificate is removed from the lists it classifies into, then from the
				// security manager.
				foreach (UICertificate uiCertificate in removeCertificates)
				{
					// Remove certificates from all possible collections.
					foreach (BindableList<UICertificate> certCollection in getCertificateCollections(uiCertificate.Certificate))
					{
						certCollection.Remove(uiCertificate);
					}

					securityManager.RemoveCertificate(uiCertificate.Certificate);
				}

				// Keeps the same index if it still exists, otherwise focuses the new last row. For
				// example, with focus at index 3 and two rows left, focus goes to index 1; with
				// five rows left it stays at 3. An emptied grid leaves focus unchanged.
				if (controlDataGrid.DataSource.Count > 0)
				{
					if (controlDataGrid.DataSource.Count > previousIndex)
						controlDataGrid.FocusedIndex = previousIndex;
					else
						controlDataGrid.FocusedIndex = controlDataGrid.DataSource.Count - 1;
				}
			}
		}

		private void controlDataGrid_Certificates_DoubleClick(object sender, EventArgs e)
		{
			viewFocusedCertificate(activeControlDatagrid);
		}

		private void button_View_Click(object sender, EventArgs e)
		{
			viewFocusedCertificate(activeControlDatagrid);
		}

		/// <summary>
		/// A grid with no focused item gives null, which viewCertificate ignores.
		/// </summary>
		private void viewFocusedCertificate(ControlDataGrid dataGrid)
		{
			viewCertificate(dataGrid.FocusedItem as UICertificate);
		}

		/// <summary>
		/// Shows the standard Windows certificate dialog for the underlying X509 certificate, with
		/// this form as owner.
		/// </summary>
		private void viewCertificate(UICertificate certificate)
		{
			if (certificate != null)
			{
				X509Certificate2UI.DisplayCertificate(certificate.Certificate.X509Certificate, this.Handle);
			}
		}

		/// <summary>
		/// Only a middle-button double click reacts. The menu is positioned and tagged using the
		/// personal grid, whichever grid raised the event.
		/// </summary>
		private void controlDataGridCertificates_MouseClick(object sender, MouseEventArgs e)
		{
			MouseButtons button = e.Button;
			if (button == MouseButtons.Middle && e.Clicks == 2)
			{
				displayCertificateToolStrip(controlDataGrid_Personal_Certificates, e);
			}
		}

		/// <summary>
		/// The trust dialog is modal and disposed on close. On OK the active grid is invalidated so
		/// the StatusImage column is redrawn with the new trust state.
		/// </summary>
		private void viewTrustlevelCertificate(UICertificate certificate)
		{
			if (certificate != null)
			{
				using (FormCertificateTrustlevel formCertTrustLevel = new FormCertificateTrustlevel(certificate.Certificate))
				{
					if (formCertTrustLevel.ShowDialog() == DialogResult.OK)
					{
						activeControlDatagrid.Invalidate();
					}
				}
			}
		}

		private void button_Trustlevel_Click(object sender, EventArgs e)
		{
			viewTrustlevelCertificate(activeControlDatagrid.FocusedItem as UICertificate);
		}

		/// <summary>
		/// The menu only appears when the grid has a focused item. The grid is stored in Tag before
		/// showing. Event coordinates are client coordinates, so PointToScreen converts them for
		/// Show.
		/// </summary>
		private void displayCertificateToolStrip(ControlDataGrid dataGrid, MouseEventArgs e)
		{
			if (dataGrid.FocusedItem != null)
			{
				menuItem_Actions_View.Tag = dataGrid;
				menuItem_Actions_View.Show(dataGrid.PointToScreen(e.Location));
			}
		}

		private void toolStripMenuItemView_Click(object sender, EventArgs e)
		{
			viewFocusedCertificate(activeControlDatagrid);
		}

		private void toolStripMenuItemRemove_Click(object sender, EventArgs e)
		{
			removeSelectedCertificates(activeControlDatagrid);
		}

		private void toolStripMenuItemTrustlevel_Click(object sender, EventArgs e)
		{
			viewTrustlevelCertificate(activeControlDatagrid.FocusedItem as UICertificate);
		}

		private void toolStripMenuItemImport_Click(object sender, EventArgs e)
		{
			importCertificate();
		}

		/// <summary>
		/// View, trust level and remove are enabled only while at least one row is selected; Import
		/// is never disabled here. The three handlers below apply the same rule to their own tabs.
		/// </summary>
		private void controlDataGrid_Personal_Certificates_SelectedIndicesChanged(object sender, EventArgs e)
		{
			if (controlDataGrid_Personal_Certificates.SelectedItemsCount > 0)
			{
				button_Personal_View.Enabled = true;
				button_Personal_Trustlevel.Enabled = true;
				button_Personal_Remove.Enabled = true;
			}
			else
			{
				button_Personal_View.Enabled = false;
				button_Personal_Trustlevel.Enabled = false;
				button_Personal_Remove.Enabled = false;
			}
		}

		private void controlDataGrid_Others_Certificates_SelectedIndicesChanged(object sender, EventArgs e)
		{
			if (controlDataGrid_Others_Certificates.SelectedItemsCount > 0)
			{
				button_Others_View.Enabled = true;
				button_Others_Trustlevel.Enabled = true;
				button_Others_Remove.Enabled = true;
			}
			else
			{
				button_Others_View.Enabled = false;
				button_Others_Trustlevel.Enabled = false;
				button_Others_Remove.Enabled = false;
			}
		}

		private void controlDataGrid_Authorities_Certificates_SelectedIndicesChanged(object sender, EventArgs e)
		{
			if (controlDataGrid_Authorities_Certificates.SelectedItemsCount > 0)
			{
				button_Authorities_View.Enabled = true;
				button_Authorities_Trustlevel.Enabled = true;
				button_Authorities_Remove.Enabled = true;
			}
			else
			{
				button_Authorities_View.Enabled = false;
				button_Authorities_Trustlevel.Enabled = false;
				button_Authorities_Remove.Enabled = false;
			}
		}

		private void controlDataGrid_Root_Certificates_SelectedIndicesChanged(object sender, EventArgs e)
		{
			if (controlDataGrid_Root_Certificates.SelectedItemsCount > 0)
			{
				button_Root_View.Enabled = true;
				button_Root_Trustlevel.Enabled = true;
				button_Root_Remove.Enabled = true;
			}
			else
			{
				button_Root_View.Enabled = false;
				button_Root_Trustlevel.Enabled = false;
				button_Root_Remove.Enabled = false;
			}
		}

		private void button_Close_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void TabCertificates_AfterPanelActivated(object sender, PanelEventArgs e)
		{
			changeActiveControlDataGrid();
		}

		/// <summary>
		/// Maps tab indices 0 to 3 to the personal, others, authorities and root grids, matching
		/// the order the tabs were added to tabCertificates. It runs once from the constructor and
		/// again after each panel activation.
		/// </summary>
		private void changeActiveControlDataGrid()
		{
			switch (tabCertificates.SelectedIndex)
			{
				case 0:
					activeControlDatagrid = controlDataGrid_Personal_Certificates;
					break;
				case 1:
					activeControlDatagrid = controlDataGrid_Others_Certificates;
					break;
				case 2:
					activeControlDatagrid = controlDataGrid_Authorities_Certificates;
					break;
				case 3:
					activeControlDatagrid = controlDataGrid_Root_Certificates;
					break;
				default:
					// Any fifth tab would reach this branch and throw unless it is given a case
					// here.
					throw new NotImplementedException("FormEditCertificates: Switched to Unknown Tab");
			}
		}

		/// <summary>
		/// Disposes the component container only on explicit disposal, not from a finalizer, and
		/// then lets the base form dispose its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the controls and applies localized text and layout from the form's resources. All
		/// four grids share one action menu and one no-data menu, and use the same double-click,
		/// Delete-key and mouse handlers. Only their selection-change handlers are tab-specific.
		/// Every tab's Import, View, Trustlevel and Remove buttons share one handler per action.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditCertificates));
			this.tabCertificates = new ControlPanelTabSwitcher();
			this.tab_Certificates_Personal = new SwitchPanel();
			this.controlDataGrid_Personal_Certificates = new ControlDataGrid();
			this.menuItem_Actions_View = new ContextMenuStripEx(this.components);
			this.toolStripMenuItemView = new ToolStripMenuItem();
			this.menuItem_Actions_TrustLevel = new ToolStripMenuItem();
			this.menuItem_Actions_RemoveSelected = new ToolStripMenuItem();
			this.contextMenuStripNoData = new ContextMenuStripEx(this.components);
			this.menuItem_NoData_Import = new ToolStripMenuItem();
			this.flow_Personal_ControlButtons = new FlowLayoutPanel();
			this.button_Personal_Import = new Button();
			this.button_Personal_View = new Button();
			this.button_Personal_Trustlevel = new Button();
			this.button_Personal_Remove = new Button();
			this.tab_Certificates_Others = new SwitchPanel();
			this.controlDataGrid_Others_Certificates = new ControlDataGrid();
			this.flow_Others_ControlButtons = new FlowLayoutPanel();
			this.button_Others_Import = new Button();
			this.button_Others_View = new Button();
			this.button_Others_Trustlevel = new Button();
			this.button_Others_Remove = new Button();
			this.tab_Certificates_Authorities = new SwitchPanel();
			this.controlDataGrid_Authorities_Certificates = new ControlDataGrid();
			this.flow_Authorities_ContolButtons = new FlowLayoutPanel();
			this.button_Authorities_Import = new Button();
			this.button_Authorities_View = new Button();
			this.button_Authorities_Trustlevel = new Button();
			this.button_Authorities_Remove = new Button();
			this.tab_Certificates_Root = new SwitchPanel();
			this.controlDataGrid_Root_Certificates = new ControlDataGrid();
			this.flow_Root_ControlButtons = new FlowLayoutPanel();
			this.button_Root_Import = new Button();
			this.button_Root_View = new Button();
			this.button_Root_Trustlevel = new Button();
			this.button_Root_Remove = new Button();
			this.button_Close = new ControlToolStripButton();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.columnHeader3 = new ColumnHeader();
			this.tableLayout_FormButtons = new TableLayoutPanel();
			this.tabCertificates.SuspendLayout();
			this.tab_Certificates_Personal.SuspendLayout();
			this.menuItem_Actions_View.SuspendLayout();
			this.contextMenuStripNoData.SuspendLayout();
			this.flow_Personal_ControlButtons.SuspendLayout();
			this.tab_Certificates_Others.SuspendLayout();
			this.flow_Others_ControlButtons.SuspendLayout();
			this.tab_Certificates_Authorities.SuspendLayout();
			this.flow_Authorities_ContolButtons.SuspendLayout();
			this.tab_Certificates_Root.SuspendLayout();
			this.flow_Root_ControlButtons.SuspendLayout();
			this.tableLayout_FormButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabCertificates
			// 
			this.tabCertificates.Controls.Add(this.tab_Certificates_Personal);
			this.tabCertificates.Controls.Add(this.tab_Certificates_Others);
			this.tabCertificates.Controls.Add(this.tab_Certificates_Authorities);
			this.tabCertificates.Controls.Add(this.tab_Certificates_Root);
			resources.ApplyResources(this.tabCertificates, "tabCertificates");
			this.tabCertificates.FirstTabOffset = 14;
			this.tabCertificates.Name = "tabCertificates";
			this.tabCertificates.TabSize = new Size(0, 0);
			this.tabCertificates.AfterPanelActivated += new EventHandler<PanelEventArgs>(this.TabCertificates_AfterPanelActivated);
			// 
			// tab_Certificates_Personal
			// 
			this.tab_Certificates_Personal.BackColor = Color.White;
			this.tab_Certificates_Personal.Controls.Add(this.controlDataGrid_Personal_Certificates);
			this.tab_Certificates_Personal.Controls.Add(this.flow_Personal_ControlButtons);
			resources.ApplyResources(this.tab_Certificates_Personal, "tab_Certificates_Personal");
			this.tab_Certificates_Personal.ForeColor = Color.Black;
			this.tab_Certificates_Personal.Name = "tab_Certificates_Personal";
			// 
			// controlDataGrid_Personal_Certificates
			// 
			this.controlDataGrid_Personal_Certificates.BorderStyle = BorderStyle.FixedSingle;
			this.controlDataGrid_Personal_Certificates.ContextMenuStrip = this.menuItem_Actions_View;
			resources.ApplyResources(this.controlDataGrid_Personal_Certificates, "controlDataGrid_Personal_Certificates");
			this.controlDataGrid_Personal_Certificates.GridStyle = ControlDataGrid.GridStyleFormat.RowsAndColumns;
			this.controlDataGrid_Personal_Certificates.MultiSelect = true;
			this.controlDataGrid_Personal_Certificates.Name = "controlDataGrid_Personal_Certificates";
			this.controlDataGrid_Personal_Certificates.NoDataContextMenuStrip = this.contextMenuStripNoData;
			this.controlDataGrid_Personal_Certificates.SelectedIndicesChanged += new EventHandler<EventArgs>(this.controlDataGrid_Personal_Certificates_SelectedIndicesChanged);
			this.controlDataGrid_Personal_Certificates.DoubleClick += new EventHandler(this.controlDataGrid_Certificates_DoubleClick);
			this.controlDataGrid_Personal_Certificates.KeyDown += new KeyEventHandler(this.controlDataGrid_Certificates_KeyDown);
			this.controlDataGrid_Personal_Certificates.MouseClick += new MouseEventHandler(this.controlDataGridCertificates_MouseClick);
			// 
			// menuItem_Actions_View
			// 
			this.menuItem_Actions_View.Items.AddRange(new ToolStripItem[] {
				this.toolStripMenuItemView,
				this.menuItem_Actions_TrustLevel,
				this.menuItem_Actions_RemoveSelected});
			this.menuItem_Actions_View.Name = "contextMenuStripCertificateActions";
			resources.ApplyResources(this.menuItem_Actions_View, "menuItem_Actions_View");
			// 
			// toolStripMenuItemView
			// 
			this.toolStripMenuItemView.Name = "toolStripMenuItemView";
			resources.ApplyResources(this.toolStripMenuItemView, "toolStripMenuItemView");
			this.toolStripMenuItemView.Click += new EventHandler(this.toolStripMenuItemView_Click);
			// 
			// menuItem_Actions_TrustLevel
			// 
			this.menuItem_Actions_TrustLevel.Name = "menuItem_Actions_TrustLevel";
			resources.ApplyResources(this.menuItem_Actions_TrustLevel, "menuItem_Actions_TrustLevel");
			this.menuItem_Actions_TrustLevel.Click += new EventHandler(this.toolStripMenuItemTrustlevel_Click);
			// 
			// menuItem_Actions_RemoveSelected
			// 
			this.menuItem_Actions_RemoveSelected.Name = "menuItem_Actions_RemoveSelected";
			resources.ApplyResources(this.menuItem_Actions_RemoveSelected, "menuItem_Actions_RemoveSelected");
			this.menuItem_Actions_RemoveSelected.Click += new EventHandler(this.toolStripMenuItemRemove_Click);
			// 
			// contextMenuStripNoData
			// 
			this.contextMenuStripNoData.Items.AddRange(new ToolStripItem[] {
				this.menuItem_NoData_Import});
			this.contextMenuStripNoData.Name = "contextMenuStripNoData";
			resources.ApplyResources(this.contextMenuStripNoData, "contextMenuStripNoData");
			// 
			// menuItem_NoData_Import
			// 
			this.menuItem_NoData_Import.Name = "menuItem_NoData_Import";
			resources.ApplyResources(this.menuItem_NoData_Import, "menuItem_NoData_Import");
			this.menuItem_NoData_Import.Click += new EventHandler(this.toolStripMenuItemImport_Click);
			// 
			// flow_Personal_ControlButtons
			// 
			resources.ApplyResources(this.flow_Personal_ControlButtons, "flow_Personal_ControlButtons");
			this.flow_Personal_ControlButtons.Controls.Add(this.button_Personal_Import);
			this.flow_Personal_ControlButtons.Controls.Add(this.button_Personal_View);
			this.flow_Personal_ControlButtons.Controls.Add(this.button_Personal_Trustlevel);
			this.flow_Personal_ControlButtons.Controls.Add(this.button_Personal_Remove);
			this.flow_Personal_ControlButtons.Name = "flow_Personal_ControlButtons";
			// 
			// button_Personal_Import
			// 
			resources.ApplyResources(this.button_Personal_Import, "button_Personal_Import");
			this.button_Personal_Import.Name = "button_Personal_Import";
			this.button_Personal_Import.UseVisualStyleBackColor = true;
			this.button_Personal_Import.Click += new EventHandler(this.button_Import_Click);
			// 
			// button_Personal_View
			// 
			resources.ApplyResources(this.button_Personal_View, "button_Personal_View");
			this.button_Personal_View.Name = "button_Personal_View";
			this.button_Personal_View.UseVisualStyleBackColor = true;
			this.button_Personal_View.Click += new EventHandler(this.button_View_Click);
			// 
			// button_Personal_Trustlevel
			// 
			resources.ApplyResources(this.button_Personal_Trustlevel, "button_Personal_Trustlevel");
			this.button_Personal_Trustlevel.Name = "button_Personal_Trustlevel";
			this.button_Personal_Trustlevel.UseVisualStyleBackColor = true;
			this.button_Personal_Trustlevel.Click += new EventHandler(this.button_Trustlevel_Click);
			// 
			// button_Personal_Remove
			// 
			resources.ApplyResources(this.button_Personal_Remove, "button_Personal_Remove");
			this.button_Personal_Remove.Name = "button_Personal_Remove";
			this.button_Personal_Remove.UseVisualStyleBackColor = true;
			this.button_Personal_Remove.Click += new EventHandler(this.button_Remove_Click);
			// 
			// tab_Certificates_Others
			// 
			this.tab_Certificates_Others.BackColor = Color.White;
			this.tab_Certificates_Others.Controls.Add(this.controlDataGrid_Others_Certificates);
			this.tab_Certificates_Others.Controls.Add(this.flow_Others_ControlButtons);
			resources.ApplyResources(this.tab_Certificates_Others, "tab_Certificates_Others");
			this.tab_Certificates_Others.ForeColor = Color.Black;
			this.tab_Certificates_Others.Name = "tab_Certificates_Others";
			// 
			// controlDataGrid_Others_Certificates
			// 
			this.controlDataGrid_Others_Certificates.BorderStyle = BorderStyle.FixedSingle;
			this.controlDataGrid_Others_Certificates.ContextMenuStrip = this.menuItem_Actions_View;
			resources.ApplyResources(this.controlDataGrid_Others_Certificates, "controlDataGrid_Others_Certificates");
			this.controlDataGrid_Others_Certificates.GridStyle = ControlDataGrid.GridStyleFormat.RowsAndColumns;
			this.controlDataGrid_Others_Certificates.MultiSelect = true;
			this.controlDataGrid_Others_Certificates.Name = "controlDataGrid_Others_Certificates";
			this.controlDataGrid_Others_Certificates.NoDataContextMenuStrip = this.contextMenuStripNoData;
			this.controlDataGrid_Others_Certificates.SelectedIndicesChanged += new EventHandler<EventArgs>(this.controlDataGrid_Others_Certificates_SelectedIndicesChanged);
			this.controlDataGrid_Others_Certificates.DoubleClick += new EventHandler(this.controlDataGrid_Certificates_DoubleClick);
			this.controlDataGrid_Others_Certificates.KeyDown += new KeyEventHandler(this.controlDataGrid_Certificates_KeyDown);
			this.controlDataGrid_Others_Certificates.MouseClick += new MouseEventHandler(this.controlDataGridCertificates_MouseClick);
			// 
			// flow_Others_ControlButtons
			// 
			resources.ApplyResources(this.flow_Others_ControlButtons, "flow_Others_ControlButtons");
			this.flow_Others_ControlButtons.Controls.Add(this.button_Others_Import);
			this.flow_Others_ControlButtons.Controls.Add(this.button_Others_View);
			this.flow_Others_ControlButtons.Controls.Add(this.button_Others_Trustlevel);
			this.flow_Others_ControlButtons.Controls.Add(this.button_Others_Remove);
			this.flow_Others_ControlButtons.Name = "flow_Others_ControlButtons";
			// 
			// button_Others_Import
			// 
			resources.ApplyResources(this.button_Others_Import, "button_Others_Import");
			this.button_Others_Import.Name = "button_Others_Import";
			this.button_Others_Import.UseVisualStyleBackColor = true;
			this.button_Others_Import.Click += new EventHandler(this.button_Import_Click);
			// 
			// button_Others_View
			// 
			resources.ApplyResources(this.button_Others_View, "button_Others_View");
			this.button_Others_View.Name = "button_Others_View";
			this.button_Others_View.UseVisualStyleBackColor = true;
			this.button_Others_View.Click += new EventHandler(this.button_View_Click);
			// 
			// button_Others_Trustlevel
			// 
			resources.ApplyResources(this.button_Others_Trustlevel, "button_Others_Trustlevel");
			this.button_Others_Trustlevel.Name = "button_Others_Trustlevel";
			this.button_Others_Trustlevel.UseVisualStyleBackColor = true;
			this.button_Others_Trustlevel.Click += new EventHandler(this.button_Trustlevel_Click);
			// 
			// button_Others_Remove
			// 
			resources.ApplyResources(this.button_Others_Remove, "button_Others_Remove");
			this.button_Others_Remove.Name = "button_Others_Remove";
			this.button_Others_Remove.UseVisualStyleBackColor = true;
			this.button_Others_Remove.Click += new EventHandler(this.button_Remove_Click);
			// 
			// tab_Certificates_Authorities
			// 
			this.tab_Certificates_Authorities.BackColor = Color.White;
			this.tab_Certificates_Authorities.Controls.Add(this.controlDataGrid_Authorities_Certificates);
			this.tab_Certificates_Authorities.Controls.Add(this.flow_Authorities_ContolButtons);
			resources.ApplyResources(this.tab_Certificates_Authorities, "tab_Certificates_Authorities");
			this.tab_Certificates_Authorities.ForeColor = Color.Black;
			this.tab_Certificates_Authorities.Name = "tab_Certificates_Authorities";
			// 
			// controlDataGrid_Authorities_Certificates
			// 
			this.controlDataGrid_Authorities_Certificates.BorderStyle = BorderStyle.FixedSingle;
			this.controlDataGrid_Authorities_Certificates.ContextMenuStrip = this.menuItem_Actions_View;
			resources.ApplyResources(this.controlDataGrid_Authorities_Certificates, "controlDataGrid_Authorities_Certificates");
			this.controlDataGrid_Authorities_Certificates.GridStyle = ControlDataGrid.GridStyleFormat.RowsAndColumns;
			this.controlDataGrid_Authorities_Certificates.MultiSelect = true;
			this.controlDataGrid_Authorities_Certificates.Name = "controlDataGrid_Authorities_Certificates";
			this.controlDataGrid_Authorities_Certificates.NoDataContextMenuStrip = this.contextMenuStripNoData;
			this.controlDataGrid_Authorities_Certificates.SelectedIndicesChanged += new EventHandler<EventArgs>(this.controlDataGrid_Authorities_Certificates_SelectedIndicesChanged);
			this.controlDataGrid_Authorities_Certificates.DoubleClick += new EventHandler(this.controlDataGrid_Certificates_DoubleClick);
			this.controlDataGrid_Authorities_Certificates.KeyDown += new KeyEventHandler(this.controlDataGrid_Certificates_KeyDown);
			this.controlDataGrid_Authorities_Certificates.MouseClick += new MouseEventHandler(this.controlDataGridCertificates_MouseClick);
			// 
			// flow_Authorities_ContolButtons
			// 
			resources.ApplyResources(this.flow_Authorities_ContolButtons, "flow_Authorities_ContolButtons");
			this.flow_Authorities_ContolButtons.Controls.Add(this.button_Authorities_Import);
			this.flow_Authorities_ContolButtons.Controls.Add(this.button_Authorities_View);
			this.flow_Authorities_ContolButtons.Controls.Add(this.button_Authorities_Trustlevel);
			this.flow_Authorities_ContolButtons.Controls.Add(this.button_Authorities_Remove);
			this.flow_Authorities_ContolButtons.Name = "flow_Authorities_ContolButtons";
			// 
			// button_Authorities_Import
			// 
			resources.ApplyResources(this.button_Authorities_Import, "button_Authorities_Import");
			this.button_Authorities_Import.Name = "button_Authorities_Import";
			this.button_Authorities_Import.UseVisualStyleBackColor = true;
			this.button_Authorities_Import.Click += new EventHandler(this.button_Import_Click);
			// 
			// button_Authorities_View
			// 
			resources.ApplyResources(this.button_Authorities_View, "button_Authorities_View");
			this.button_Authorities_View.Name = "button_Authorities_View";
			this.button_Authorities_View.UseVisualStyleBackColor = true;
			this.button_Authorities_View.Click += new EventHandler(this.button_View_Click);
			// 
			// button_Authorities_Trustlevel
			// 
			resources.ApplyResources(this.button_Authorities_Trustlevel, "button_Authorities_Trustlevel");
			this.button_Authorities_Trustlevel.Name = "button_Authorities_Trustlevel";
			this.button_Authorities_Trustlevel.UseVisualStyleBackColor = true;
			this.button_Authorities_Trustlevel.Click += new EventHandler(this.button_Trustlevel_Click);
			// 
			// button_Authorities_Remove
			// 
			resources.ApplyResources(this.button_Authorities_Remove, "button_Authorities_Remove");
			this.button_Authorities_Remove.Name = "button_Authorities_Remove";
			this.button_Authorities_Remove.UseVisualStyleBackColor = true;
			this.button_Authorities_Remove.Click += new EventHandler(this.button_Remove_Click);
			// 
			// tab_Certificates_Root
			// 
			this.tab_Certificates_Root.BackColor = Color.White;
			this.tab_Certificates_Root.Controls.Add(this.controlDataGrid_Root_Certificates);
			this.tab_Certificates_Root.Controls.Add(this.flow_Root_ControlButtons);
			resources.ApplyResources(this.tab_Certificates_Root, "tab_Certificates_Root");
			this.tab_Certificates_Root.ForeColor = Color.Black;
			this.tab_Certificates_Root.Name = "tab_Certificates_Root";
			// 
			// controlDataGrid_Root_Certificates
			// 
			this.controlDataGrid_Root_Certificates.BorderStyle = BorderStyle.FixedSingle;
			this.controlDataGrid_Root_Certificates.ContextMenuStrip = this.menuItem_Actions_View;
			resources.ApplyResources(this.controlDataGrid_Root_Certificates, "controlDataGrid_Root_Certificates");
			this.controlDataGrid_Root_Certificates.GridStyle = ControlDataGrid.GridStyleFormat.RowsAndColumns;
			this.controlDataGrid_Root_Certificates.MultiSelect = true;
			this.controlDataGrid_Root_Certificates.Name = "controlDataGrid_Root_Certificates";
			this.controlDataGrid_Root_Certificates.NoDataContextMenuStrip = this.contextMenuStripNoData;
			this.controlDataGrid_Root_Certificates.SelectedIndicesChanged += new EventHandler<EventArgs>(this.controlDataGrid_Root_Certificates_SelectedIndicesChanged);
			this.controlDataGrid_Root_Certificates.DoubleClick += new EventHandler(this.controlDataGrid_Certificates_DoubleClick);
			this.controlDataGrid_Root_Certificates.KeyDown += new KeyEventHandler(this.controlDataGrid_Certificates_KeyDown);
			this.controlDataGrid_Root_Certificates.MouseClick += new MouseEventHandler(this.controlDataGridCertificates_MouseClick);
			// 
			// flow_Root_ControlButtons
			// 
			resources.ApplyResources(this.flow_Root_ControlButtons, "flow_Root_ControlButtons");
			this.flow_Root_ControlButtons.Controls.Add(this.button_Root_Import);
			this.flow_Root_ControlButtons.Controls.Add(this.button_Root_View);
			this.flow_Root_ControlButtons.Controls.Add(this.button_Root_Trustlevel);
			this.flow_Root_ControlButtons.Controls.Add(this.button_Root_Remove);
			this.flow_Root_ControlButtons.Name = "flow_Root_ControlButtons";
			// 
			// button_Root_Import
			// 
			resources.ApplyResources(this.button_Root_Import, "button_Root_Import");
			this.button_Root_Import.Name = "button_Root_Import";
			this.button_Root_Import.UseVisualStyleBackColor = true;
			this.button_Root_Import.Click += new EventHandler(this.button_Import_Click);
			// 
			// button_Root_View
			// 
			resources.ApplyResources(this.button_Root_View, "button_Root_View");
			this.button_Root_View.Name = "button_Root_View";
			this.button_Root_View.UseVisualStyleBackColor = true;
			this.button_Root_View.Click += new EventHandler(this.button_View_Click);
			// 
			// button_Root_Trustlevel
			// 
			resources.ApplyResources(this.button_Root_Trustlevel, "button_Root_Trustlevel");
			this.button_Root_Trustlevel.Name = "button_Root_Trustlevel";
			this.button_Root_Trustlevel.UseVisualStyleBackColor = true;
			this.button_Root_Trustlevel.Click += new EventHandler(this.button_Trustlevel_Click);
			// 
			// button_Root_Remove
			// 
			resources.ApplyResources(this.button_Root_Remove, "button_Root_Remove");
			this.button_Root_Remove.Name = "button_Root_Remove";
			this.button_Root_Remove.UseVisualStyleBackColor = true;
			this.button_Root_Remove.Click += new EventHandler(this.button_Remove_Click);
			// 
			// button_Close
			// 
			resources.ApplyResources(this.button_Close, "button_Close");
			this.button_Close.Name = "button_Close";
			this.button_Close.Style = ButtonDisplayStyle.Text;
			this.button_Close.ToolStripStyle = false;
			this.button_Close.Click += new EventHandler(this.button_Close_Click);
			// 
			// columnHeader1
			// 
			resources.ApplyResources(this.columnHeader1, "columnHeader1");
			// 
			// columnHeader2
			// 
			resources.ApplyResources(this.columnHeader2, "columnHeader2");
			// 
			// columnHeader3
			// 
			resources.ApplyResources(this.columnHeader3, "columnHeader3");
			// 
			// tableLayout_FormButtons
			// 
			resources.ApplyResources(this.tableLayout_FormButtons, "tableLayout_FormButtons");
			this.tableLayout_FormButtons.Controls.Add(this.button_Close, 1, 0);
			this.tableLayout_FormButtons.Name = "tableLayout_FormButtons";
			// 
			// FormEditCertificates
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.Controls.Add(this.tabCertificates);
			this.Controls.Add(this.tableLayout_FormButtons);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormEditCertificates";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.tabCertificates.ResumeLayout(false);
			this.tab_Certificates_Personal.ResumeLayout(false);
			this.tab_Certificates_Personal.PerformLayout();
			this.menuItem_Actions_View.ResumeLayout(false);
			this.contextMenuStripNoData.ResumeLayout(false);
			this.flow_Personal_ControlButtons.ResumeLayout(false);
			this.flow_Personal_ControlButtons.PerformLayout();
			this.tab_Certificates_Others.ResumeLayout(false);
			this.tab_Certificates_Others.PerformLayout();
			this.flow_Others_ControlButtons.ResumeLayout(false);
			this.flow_Others_ControlButtons.PerformLayout();
			this.tab_Certificates_Authorities.ResumeLayout(false);
			this.tab_Certificates_Authorities.PerformLayout();
			this.flow_Authorities_ContolButtons.ResumeLayout(false);
			this.flow_Authorities_ContolButtons.PerformLayout();
			this.tab_Certificates_Root.ResumeLayout(false);
			this.tab_Certificates_Root.PerformLayout();
			this.flow_Root_ControlButtons.ResumeLayout(false);
			this.flow_Root_ControlButtons.PerformLayout();
			this.tableLayout_FormButtons.ResumeLayout(false);
			this.tableLayout_FormButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
