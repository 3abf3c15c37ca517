using RenriVel.Accounts;
using RenriVel.AccessControl;
using RenriVel.Collections;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.UI.Controls.ControlDataGrid;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.CalDav.Db;
using RenriVel.Commands;
using RenriVel.Properties;
using RenriVel.Resources.Accounts;
using RenriVel.Resources.Protocols;

namespace RenriVel.CalDav
{
	/// <summary>
	/// Summary description for FormDelegation.
	/// </summary>
	class FormDelegation : ThemeForm
	{
		private System.ComponentModel.IContainer components;
		private ControlDataGrid dataGridPrincipals;
		private Button buttonOk;
		private Button buttonCancel;

		private CalDavAccount account;
		private BindableList<PrincipalModelViewEntry> uiList = new BindableList<PrincipalModelViewEntry>();
		private Bitmap bitmapCheck;
		private Bitmap bitmapCheckOff;
		private CancellationTokenSource cancellationTokenSource;
		private bool loadCompleted;

		/// <summary>
		/// One grid row: a user who shared a calendar with this account, whether it is read-only,
		/// and whether it should be shown as a linked account. Rows sort by display name.
		/// </summary>
		private class PrincipalModelViewEntry : IComparable
		{
			public bool Show { get; set; }
			public bool ReadOnly { get; set; }
			public Principal Principal { get; set; }
			public string DisplayName { get { return Principal.DisplayName; } }
			public string Access { get { return ReadOnly ? CalDav_base.DelegationReadOnly : CalDav_base.DelegationReadWrite; } }

			/// <summary>
			/// Throws for anything that is not an entry, so a mixed list cannot be sorted.
			/// </summary>
			public int CompareTo(object obj)
			{
				var other = obj as PrincipalModelViewEntry;
				if (other == null)
				{
					throw new ArgumentException();
				}

				return this.DisplayName.CompareTo(other.DisplayName);
			}
		}

		public FormDelegation(CalDavAccount account)
		{
			InitializeComponent();
			this.account = account;

			this.cancellationTokenSource = new CancellationTokenSource();
		}

		/// <summary>
		/// Builds the checkbox glyph bitmaps and the grid columns, then starts the delegate query.
		/// OK stays disabled until the query succeeds.
		/// </summary>
		private void FormDelegation_Load(object sender, EventArgs e)
		{
			// The screen DC is used only to measure the themed glyph size so both bitmaps match
			// the current visual style.
			using (var graphics = Graphics.FromHwnd(IntPtr.Zero))
			{
				var sizeCheck = CheckBoxRenderer.GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
				bitmapCheck = new Bitmap(sizeCheck.Width, sizeCheck.Height);
				using (var g = Graphics.FromImage(bitmapCheck))
				{
					CheckBoxRenderer.DrawCheckBox(g, new Point(0, 0), System.Windows.Forms.VisualStyles.CheckBoxState.CheckedNormal);
				}

				var sizeCheckOff = CheckBoxRenderer.GetGlyphSize(graphics, System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
				bitmapCheckOff = new Bitmap(sizeCheckOff.Width, sizeCheckOff.Height);
				using (var g = Graphics.FromImage(bitmapCheckOff))
				{
					CheckBoxRenderer.DrawCheckBox(g, new Point(0, 0), System.Windows.Forms.VisualStyles.CheckBoxState.UncheckedNormal);
				}
			}

			dataGridPrincipals.BeginUpdate();

			var column = new DataGridColumn("show", "Show", 24);
			column.EditMode = EditModeType.Editable;
			column.Image = Resources.tick;
			column.DisplayMode = DataGridColumn.DisplayModeType.ImageOnly;
			column.HorizontalAlign = HorizontalAlignment.Center;
			column.ContentHorizontalAlign = column.HorizontalAlign;
			column.ContentVerticalAlign = VerticalAlignment.Center;
			// The Show column displays the checked or unchecked bitmap according to the bound Show
			// value.
			column.SetBindingImage("Show", bitmapCheck, bitmapCheckOff);
			column.AllowSelection = false;
			column.UseFixedWidth = true;
			column.FixedWidth = 24;
			dataGridPrincipals.Columns.Add(column);

			column = new DataGridColumn("principal", CalDav_base.DelegationUser, 100);
			column.Binding = "DisplayName";
			dataGridPrincipals.Columns.Add(column);

			column = new DataGridColumn("access", CalDav_base.DelegationPrivilege, 100);
			column.Binding = "Access";
			dataGridPrincipals.Columns.Add(column);

			dataGridPrincipals.NoItemsText = CalDav_base.DelegationLoading;

			dataGridPrincipals.EndUpdate();

			// Saving before the list has loaded would treat every linked account as unticked and
			// remove it.
			buttonOk.Enabled = false;

			((Synchronizer)account.GetFolderSynchronizer(account.AccountFolder))
			.GetDelegatesAsync(
				cancellationTokenSource.Token,
				(e, readPrincipals, writePrincipals) => this.GetDelegatesAsyncCompleted(e, readPrincipals, writePrincipals));

		}

		/// <summary>
		/// Runs on the synchronizer's thread, so all UI work is marshalled through SafeInvoke. On
		/// cancel only, nothing changes and the loading text stays.
		/// </summary>
		private void GetDelegatesAsyncCompleted(CompletionEventArgs e, System.Collections.Generic.IList<Principal> readPrincipals, System.Collections.Generic.IList<Principal> writePrincipals)
		{
			this.SafeInvoke(new MethodInvoker(() =>
			{
				if (e.CompletionStatus == CompletionStatus.OK)
				{
					// Principal URIs of accounts already linked. A row starts ticked when its
					// user's UniqueId is in this set.
					var principalLookup = new SortedList<string>();
					principalLookup.AddRange(
						this.account.Accounts.Select(a => ((CalDavAccount)a).CalDavConfiguration.PrincipalUri));

					foreach (var principal in readPrincipals)
					{
						uiList.Add(
							new PrincipalModelViewEntry
							{
								Show = principalLookup.Contains(principal.UniqueId),
								ReadOnly = true,
								Principal = principal,
							});
					}

					foreach (var principal in writePrincipals)
					{
						uiList.Add(
							new PrincipalModelViewEntry
							{
								Show = principalLookup.Contains(principal.UniqueId),
								ReadOnly = false,
								Principal = principal,
							});
					}

					// Read and write entries are merged into one list ordered by display name.
					uiList.Sort();

					dataGridPrincipals.SetDataSource(uiList);
					dataGridPrincipals.NoItemsText = CalDav_base.DelegationNoUsers;
					// Checked by OK so that a click during loading does nothing.
					loadCompleted = true;
					buttonOk.Enabled = true;
				}
				else if (e.CompletionStatus == CompletionStatus.Faulted)
				{
					dataGridPrincipals.NoItemsText = String.Format(CalDav_base.DelegationListError, e.Exception.Message);
				}
			}));
		}

		private void dataGridPrincipals_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space && dataGridPrincipals.FocusedItem != null)
			{
				((PrincipalModelViewEntry)dataGridPrincipals.FocusedItem).Show = !((PrincipalModelViewEntry)dataGridPrincipals.FocusedItem).Show;
				// Writing the same item back through the indexer makes the bindable list raise a
				// change, so the grid redraws the checkbox.
				uiList[dataGridPrincipals.FocusedIndex] = (PrincipalModelViewEntry)dataGridPrincipals.FocusedItem;
			}
		}

		private void dataGridPrincipals_CellClicked(object sender, DataGridCellClickedEventArgs e)
		{
			// Only clicks in the first (Show) column toggle the row.
			if (e.Column.DisplayIndex == 0 && dataGridPrincipals.FocusedItem != null)
			{
				((PrincipalModelViewEntry)dataGridPrincipals.FocusedItem).Show = !((PrincipalModelViewEntry)dataGridPrincipals.FocusedItem).Show;
				uiList[dataGridPrincipals.FocusedIndex] = (PrincipalModelViewEntry)dataGridPrincipals.FocusedItem;

			}
		}

		/// <summary>
		/// Links each ticked user that is not yet linked, and unlinks each linked account whose
		/// user is not ticked.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			if (!loadCompleted)
			{
				return;
			}

			// After the loop, this set holds only the linked URIs that nobody ticked, which are
			// the accounts to remove.
			var principalLookup = new SortedList<string>();
			principalLookup.AddRange(
				this.account.Accounts.Select(a => ((CalDavAccount)a).CalDavConfiguration.PrincipalUri));

			foreach (var principalEntry in this.uiList.Where(ae => ae.Show))
			{
				if (!principalLookup.Contains(principalEntry.Principal.UniqueId))
				{
					// The new account borrows the host and credentials of this account rather than
					// having its own.
					var configuration = new CalDavAccountConfiguration(
						principalEntry.Principal.DisplayName,
						String.Empty,
						String.Empty,
						false,
						true,
						this.account.CalDavConfiguration.Host,
						CredentialsModelTypes.UseBindingAccount,
						new NotificationSettingCollection(),
						0);
					configuration.UseSrvBootstrap = true;		// by default locate URI using SRV records
					configuration.DavOptionsMask = this.account.CalDavConfiguration.DavOptionsMask & ~(DavOptions.QueryGetCTag); // turn off the ctag querying
					configuration.PrincipalUri = principalEntry.Principal.UniqueId;
					configuration.ReadOnly = principalEntry.ReadOnly;

					this.account.Accounts.Add(configuration.Account);
					AccountManager.Instance.LocalAccounts.Add(configuration.Account);

					this.account.Save();
					configuration.Account.Load();

					if (AccountManager.Instance.Online)
					{
						configuration.Account.GoOnline();
					}
				}
				else
				{
					// Ticked and already linked: drop it from the set so the account is kept.
					principalLookup.Remove(principalEntry.Principal.UniqueId);
				}
			}

			// ToList takes a snapshot because accounts are removed from the collection inside the
			// loop.
			foreach (CalDavAccount removeAccount in this.account.Accounts.ToList())
			{
				if (principalLookup.Contains(((CalDavAccount)removeAccount).CalDavConfiguration.PrincipalUri))
				{
					// Goes offline and is marked deleted before it is unloaded and detached from
					// both account lists.
					removeAccount.GoOffline(OfflineReason.ConfigurationChanged);
					removeAccount.Configuration.Deleted = true;

					AccountManager.Instance.RemoveAllowedAccount(removeAccount);
					removeAccount.Unload();
					this.account.Accounts.Remove(removeAccount);
					AccountManager.Instance.LocalAccounts.Remove(removeAccount);
				}
			}

			// Saves once more so the removals are stored, even when no account was added.
			this.account.Save();
		}

		private void FormDelegation_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Tells a pending delegate query to stop, so its callback has no work to do for a
			// closed form.
			this.cancellationTokenSource.Cancel();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenriVel.CalDav.FormDelegation));
			this.buttonOk = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.dataGridPrincipals = new RenriVel.UI.Controls.ControlDataGrid.ControlDataGrid();
			this.SuspendLayout();
			// 
			// buttonOk
			// 
			resources.ApplyResources(this.buttonOk, "buttonOk");
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.UseVisualStyleBackColor = true;
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// dataGridPrincipals
			// 
			resources.ApplyResources(this.dataGridPrincipals, "dataGridPrincipals");
			this.dataGridPrincipals.AutomaticallyResizeColumnsToFit = true;
			this.dataGridPrincipals.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dataGridPrincipals.DragDropScrollEnabled = false;
			this.dataGridPrincipals.GroupHeaderMargin = new System.Windows.Forms.Padding(6, 0, 6, 0);
			this.dataGridPrincipals.GroupHeaderSpacing = new System.Windows.Forms.Padding(7, 8, 4, 2);
			this.dataGridPrincipals.Name = "dataGridPrincipals";
			this.dataGridPrincipals.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.dataGridPrincipals.CellClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.dataGridPrincipals_CellClicked);
			this.dataGridPrincipals.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridPrincipals_KeyDown);
			// 
			// FormDelegation
			// 
			this.AcceptButton = this.buttonOk;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.dataGridPrincipals);
			this.Name = "FormDelegation";
			this.ShowIcon = false;
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormDelegation_FormClosed);
			this.Load += new System.EventHandler(this.FormDelegation_Load);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
