/*
 * Shows an editor for the received-from and sent-to address rules of one mail classification,
 * keeping at most one open window per repository and classification pair. Show loads the matching
 * rules in a long operation, merges the From and To rules of each address into one row, and opens
 * the form on the UI thread. While the form is open, grid edits and repository add/remove events
 * update the rows and four sets of pending changes. Closing with OK runs Save, which writes those
 * sets to the repository. Rows are kept in case-insensitive address order so that new ones can be
 * placed by binary search.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Filters.UI;
using RenriVel.Mail.Classification;
using RenriVel.Mail.Classification.Query;
using RenriVel.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Classification;
using RenriVel.Storage.Classification.Data;
using MatchType = RenriVel.Filters.UI.MatchType;

namespace RenriVel.UI.Forms
{
	public class wizardRuleFormClassificationAddressSelector : wizardRuleFormAddressSelector
	{
		#region Nested types

		/// <summary>
		/// A grid row holding one exact-match address plus the directions it is classified for;
		/// both flags false is not a supported state.
		/// </summary>
		private class AddressWithSource
			: AddressWithMatchType, IEquatable<AddressWithSource>
		{
			public AddressWithSource(string address, bool received, bool sent)
				: base(address, MatchType.ExactMatch)
			{
				Received = received;
				Sent = sent;
			}

			public bool Received { get; }

			public bool Sent { get; }

			public override string ToString()
			{
				// Picks the display text from the two flags; a row with neither flag set throws.
				return Received switch
				{
					true when !Sent => string.Format(Classification_base.ReceivedFromAddress, EscapedAddress),
					false when Sent => string.Format(Classification_base.SentToAddress, EscapedAddress),
					true when Sent => string.Format(Classification_base.SentToAndReceivedFromAddress, EscapedAddress),
					_ => throw new NotSupportedException()
				};
			}

			/// <summary>
			/// Hashes the address case-insensitively so that it agrees with Equals, which ignores
			/// address case but compares both flags.
			/// </summary>
			public override int GetHashCode()
			{
				HashCode hash = default;
				hash.Add(Address, StringComparer.OrdinalIgnoreCase);
				hash.Add(Received);
				hash.Add(Sent);
				return hash.ToHashCode();
			}

			public override bool Equals(object obj)
			{
				return Equals(obj as AddressWithSource);
			}

			public bool Equals(AddressWithSource other)
			{
				if (other is null)
					return false;

				return Address.Equals(other.Address, StringComparison.OrdinalIgnoreCase)
					&& Received == other.Received
					&& Sent == other.Sent;
			}
		}

		/// <summary>
		/// Orders rows by address, ignoring case; an item that is not an AddressWithSource compares
		/// as null, which sorts before any address. Show and Repository_AddedItems both rely on
		/// this order.
		/// </summary>
		private class AddressWithSourceComparer : IComparer<AddressWithMatchType>
		{
			public static AddressWithSourceComparer Instance { get; } = new AddressWithSourceComparer();

			public int Compare(AddressWithMatchType x, AddressWithMatchType y)
			{
				var ax = x as AddressWithSource;
				var ay = y as AddressWithSource;
				return StringComparer.OrdinalIgnoreCase.Compare(ax?.Address, ay?.Address);
			}
		}

		/// <summary>
		/// A combo box entry naming a direction; its position in the list, not this object, is what
		/// the form reads back.
		/// </summary>
		private class UISourceType
		{
			public UISourceType(bool received, bool sent)
			{
				Received = received;
				Sent = sent;
			}

			public bool Received { get; }

			public bool Sent { get; }

			public override string ToString()
			{
				return Received switch
				{
					true when !Sent => Classification_base.ReceivedFrom,
					false when Sent => Classification_base.SentTo,
					true when Sent => Classification_base.SentToAndReceivedFrom,
					_ => throw new NotSupportedException()
				};
			}
		}

		#endregion

		/// <summary>
		/// Forms that are currently open, shared by all instances; Show uses it to reuse a window,
		/// and OnFormClosed removes closed ones.
		/// </summary>
		private static List<wizardRuleFormClassificationAddressSelector> openedForms = new List<wizardRuleFormClassificationAddressSelector>();
		private readonly string accountName;
		private readonly IMailClassificationsRepository repository;
		private readonly MailClassification classification;

		/// <summary>
		/// Pending changes since the form opened, one set per direction and kind, compared ignoring
		/// case; Save applies them and repository events clear entries that the repository already
		/// reflects.
		/// </summary>
		private readonly HashSet<string> addedReceivedAddresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<string> removedReceivedAddresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<string> addedSentAddresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
		private readonly HashSet<string> removedSentAddresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		private wizardRuleFormClassificationAddressSelector(
			string accountName,
			IEnumerable<AddressWithSource> rules,
			IMailClassificationsRepository repository, 
			MailClassification classification)
			: base(new RuleFromAddressUIConfiguration()
			{
				AllowedMatchType = new[]
				{
					MatchType.ExactMatch
				}
			})
		{
			this.accountName = accountName;
			this.repository = repository;
			this.classification = classification;

			UpdateFormTitle();
			// In the designer the repository and rows are not used, so data loading and event
			// subscriptions are skipped.
			if (!UIUtils.DesignMode)
			{
				dataSource.AddRange(rules);

				
				comboBox_MatchType.AutoSize = true;
				tableLayoutPanel1.ColumnStyles[1].SizeType = SizeType.AutoSize;
				dataGridAddresses.CellDoubleClicked += DataGridAddresses_CellDoubleClicked;

				// These subscriptions keep the grid in step with rule changes made elsewhere;
				// Dispose and Save remove them.
				repository.AddedItems += Repository_AddedItems;
				repository.RemovedItems += Repository_RemovedItems;

				Icon = BrandingUtils.ApplicationIcon;
				ShowInTaskbar = true;
				TopMost = false;

				stripButton_ActionButton.Click += StripButton_ActionButton_Click;
				stripButton_Export.Visibility = ToolStripItemVisibility.Hide;
				stripButton_Export.Visible = false;
				stripButton_Import.Visibility = ToolStripItemVisibility.Hide;
				stripButton_Import.Visible = false;
			}
		}

		private void UpdateFormTitle()
		{
			// An unknown classification value throws rather than leaving the title unset.
			Text = classification switch
			{
				MailClassification.None => string.Format(Classification_base.FilterMailsNoneForAccount, accountName),
				MailClassification.Personal => string.Format(Classification_base.FilterMailsPersonalForAccount, accountName),
				MailClassification.Social => string.Format(Classification_base.FilterMailsSocialForAccount, accountName),
				MailClassification.Promotions => string.Format(Classification_base.FilterMailsPromotionsForAccount, accountName),
				MailClassification.Updates => string.Format(Classification_base.FilterMailsUpdatesForAccount, accountName),
				MailClassification.Forums => string.Format(Classification_base.FilterMailsForumsForAccount, accountName),
				_ => throw new NotSupportedException()
			};
		}

		/// <summary>
		/// The allowed match types are ignored; the combo box is refilled with direction choices
		/// instead. The order received, sent, both gives indices 0, 1 and 2, which TryAddAddress
		/// and DataGridAddresses_CellDoubleClicked both depend on.
		/// </summary>
		protected override void ConfigureComboBox(IEnumerable<MatchType> allowedMatchTypes)
		{
			var dg = comboBox_MatchType.DataGrid;
			
			var items = new List<UISourceType>
			{
				new UISourceType(true, false),
				new UISourceType(false, true),
				new UISourceType(true, true)
			};

			dg.SetDataSource(new BindableList<UISourceType>(items), null);
			comboBox_MatchType.SelectedIndex = 0;
		}

		protected override void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			// The title comes from culture-specific resources, so it is rebuilt after the base
			// class relocalizes the rest.
			base.CultureChanger_CultureChanged(sender, e);
			UpdateFormTitle();
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			repository.AddedItems -= Repository_AddedItems;
			repository.RemovedItems -= Repository_RemovedItems;
		}

		private void Repository_AddedItems(object sender, ItemEventArgs<IClassificationRuleRepositoryItem> e)
		{
			// Checking for a relevant item first avoids marshalling to the UI thread when none of
			// the added rules belong to this classification.
			if (e.Items.Any(i => i.Classification == classification))
			{
				Marshalling.SafeBeginInvoke(this, () =>
				{
					foreach (var item in e.Items)
					{
						if (item.Classification != classification)
							continue;

						// The repository now holds this rule, so any pending add or remove for the
						// same address and direction is dropped.
						if (item.Source == MailSource.From)
						{
							addedReceivedAddresses.Remove(item.Pattern);
							removedReceivedAddresses.Remove(item.Pattern);
						}
						else if (item.Source == MailSource.To)
						{
							addedSentAddresses.Remove(item.Pattern);
							removedSentAddresses.Remove(item.Pattern);
						}
						else
							throw new NotImplementedException();

						// Rows are matched on the escaped address against the rule pattern,
						// ignoring case.
						int index = dataSource.FindIndex(a =>
							a is AddressWithSource ea && ea.EscapedAddress.Equals(item.Pattern, StringComparison.OrdinalIgnoreCase));

						if (index >= 0)
						{
							var entry = (AddressWithSource)dataSource[index];
							// An existing row gains the new direction by being replaced; for
							// example, a Received-only row plus a To rule becomes a row marked
							// both received and sent. A row that already has the direction is left
							// alone.
							if ((item.Source == MailSource.From && !entry.Received) ||
							    (item.Source == MailSource.To && !entry.Sent))
							{
								dataSource.RemoveAt(index);
								dataSource.Insert(index,
									new AddressWithSource(
										entry.EscapedAddress,
										entry.Received || item.Source == MailSource.From,
										entry.Sent || item.Source == MailSource.To));
							}
						}
						else
						{
							var address = new AddressWithSource(
								item.Pattern,
								item.Source == MailSource.From,
								item.Source == MailSource.To);
							// BinarySearch returns the bitwise complement of the insertion point
							// when the address is absent, so ~index keeps the list in comparer
							// order.
							index = dataSource.BinarySearch(address, AddressWithSourceComparer.Instance);
							dataSource.Insert(~index, address);
						}
					}
				});
			}
		}

		private void Repository_RemovedItems(object sender, ItemEventArgs<IClassificationRuleRepositoryItem> e)
		{
			if (e.Items.Any(i => i.Classification == classification))
			{
				Marshalling.SafeBeginInvoke(this, () =>
				{
					foreach (var item in e.Items)
					{
						if (item.Classification != classification)
							continue;

						// As in Repository_AddedItems, the repository's state replaces any pending
						// change for this address and direction.
						if (item.Source == MailSource.From)
						{
							addedReceivedAddresses.Remove(item.Pattern);
							removedReceivedAddresses.Remove(item.Pattern);
						}
						else if (item.Source == MailSource.To)
						{
							addedSentAddresses.Remove(item.Pattern);
							removedSentAddresses.Remove(item.Pattern);
						}
						else
							throw new NotImplementedException();

						int index = dataSource.FindIndex(a =>
							a is AddressWithSource ea && ea.EscapedAddress.Equals(item.Pattern, StringComparison.OrdinalIgnoreCase));

						if (index >= 0)
						{
							var entry = (AddressWithSource)dataSource[index];
							// A row marked for both directions keeps the other one; for example,
							// removing the From rule of a both-ways row leaves it marked sent
							// only.
							if (entry.Received && entry.Sent)
							{
								dataSource.RemoveAt(index);
								dataSource.Insert(index,
									new AddressWithSource(
										entry.EscapedAddress,
										entry.Received && item.Source != MailSource.From,
										entry.Sent && item.Source != MailSource.To));
							}
							else if ((item.Source == MailSource.From && entry.Received) ||
							         (item.Source == MailSource.To && entry.Sent))
								dataSource.RemoveAt(index);
						}
					}
				});
			}
		}

		protected override void DataSource_CollectionChanged(
			object sender,
			NotifyCollectionChangedEventArgs<AddressWithMatchType> e)
		{
			base.DataSource_CollectionChanged(sender, e);
			// Every row removed from the grid, whether by the user or by a replacement in this
			// class, is recorded as a pending removal for each of its directions, and any pending
			// add for that direction is cancelled.
			if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems is not null)
			{
				foreach (AddressWithSource address in e.OldItems.OfType<AddressWithSource>())
				{
					if (address.Received)
					{
						removedReceivedAddresses.Add(address.EscapedAddress);
						addedReceivedAddresses.Remove(address.EscapedAddress);
					}
					if (address.Sent)
					{
						removedSentAddresses.Add(address.EscapedAddress);
						addedSentAddresses.Remove(address.EscapedAddress);
					}
				}
			}
		}

		private void DataGridAddresses_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			var address = e.BoundObject as AddressWithSource;
			if (address == null)
				return;

			textAddress.Text = address.EscapedAddress;
			// Maps the row back to the combo box indices set up in ConfigureComboBox, so re-adding
			// the text edits the same row.
			comboBox_MatchType.SelectedIndex = address.Received switch
			{
				true when !address.Sent => 0,
				false when address.Sent => 1,
				true when address.Sent => 2,
				_ => throw new NotSupportedException()
			};

			textAddress.Select();
		}

		protected override bool TryAddAddress(
			string address,
			MatchType matchType,
			ref bool wasInvalid)
		{
			// Index 0 means received from, 1 sent to and 2 both, so index 2 sets both flags.
			bool to = comboBox_MatchType.SelectedIndex
				is 1
				or 2;

			bool from = comboBox_MatchType.SelectedIndex
				is 0
				or 2;

			// Text that does not parse as an address, or a domain-only form starting with '@', is
			// reported as invalid.
			if (!RenriVel.Mail.MailAddress.TryCreateFromDisplay(address, out var addr) ||
				addr.Address.StartsWith('@'))
			{
				wasInvalid = true;
				return false;
			}

			if (addr.Address.Contains('*') || addr.Address.Contains('?'))
			{
				var result = RenriVel.Common.UI.MessageBox.Show(this,
					Classification_base.WildcardsNotSupportedMessage,
					Classification_base.WildcardsNotSupportedTitle,
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Warning);

				// Declining the wildcard warning refuses the address without flagging it as
				// invalid.
				if (result != DialogResult.Yes)
				{
					wasInvalid = false;
					return false;
				}
			}

			int index = dataSource.FindIndex(a => a.EscapedAddress.Equals(addr.Address, StringComparison.OrdinalIgnoreCase));
			// FindIndex returns -1 when the address is absent, so ~index is 0 and the new row is
			// inserted at the top and focused.
			if (index < 0)
			{
				dataSource.Insert(~index, new AddressWithSource(addr.Address, from, to));
				dataGridAddresses.FocusedIndex = ~index;

				if (to)
					addedSentAddresses.Add(addr.Address);
				if (from)
					addedReceivedAddresses.Add(addr.Address);
			}
			else
			{
				var entry = (AddressWithSource)dataSource[index];

				// Nothing changes when the chosen directions already match the row. Otherwise the
				// row is replaced with the union of old and new directions, and the replacement's
				// RemoveAt is recorded through DataSource_CollectionChanged.
				if (from != entry.Received || to != entry.Sent)
				{
					dataSource.RemoveAt(index);
					dataSource.Insert(
						index,
						new AddressWithSource(addr.Address,
							from || entry.Received,
							to || entry.Sent));

					dataGridAddresses.FocusedIndex = index;

					// The pending-add sets follow the directions chosen now, not the merged row.
					if (to)
						addedSentAddresses.Add(addr.Address);
					else
						addedSentAddresses.Remove(addr.Address);

					if (from)
						addedReceivedAddresses.Add(addr.Address);
					else
						addedReceivedAddresses.Remove(addr.Address);
				}
			}

			return true;
		}

		private void StripButton_ActionButton_Click(object sender, EventArgs e)
		{
			// Setting OK before closing is what makes OnFormClosingInternal save.
			DialogResult = DialogResult.OK;
			Close();
		}

		private bool Save()
		{
			// Unsubscribing first keeps the repository events raised by the writes below from
			// reaching this form's handlers.
			repository.AddedItems -= Repository_AddedItems;
			repository.RemovedItems -= Repository_RemovedItems;
			// Removals run before additions, so an address that sits in both a removed set and an
			// added set for one direction ends up classified.
			foreach (string remove in removedReceivedAddresses)
				repository.RemoveFrom(RenriVel.Mail.MailAddress.CreateFromValid(null, remove));
			
			foreach (string remove in removedSentAddresses)
				repository.RemoveTo(RenriVel.Mail.MailAddress.CreateFromValid(null, remove));
			
			foreach (string from in addedReceivedAddresses)
				repository.ClassifyFromAs(
					RenriVel.Mail.MailAddress.CreateFromValid(null, from),
					classification);

			foreach (string to in addedSentAddresses)
				repository.ClassifyToAs(
					RenriVel.Mail.MailAddress.CreateFromValid(null, to),
					classification);

			return true;
		}

		public static void Show(
			IWin32Window parent,
			string accountName,
			IMailClassificationsRepository repository,
			MailClassification classification)
		{
			// A window already open for the same repository and classification is brought back
			// instead of opening a second one.
			wizardRuleFormClassificationAddressSelector openedForm = openedForms.FirstOrDefault(f => f.repository == repository && f.classification == classification);

			if (openedForm is not null)
			{
				openedForm.Restore();
				return;
			}

			Program.LongOperationService.InitOperation(
				Classification_base.LoadingClassificationRules,
				(ct) =>
				{
					Dictionary<string, AddressWithSource> rules = new Dictionary<string, AddressWithSource>(StringComparer.OrdinalIgnoreCase);

					// Runs inside the long operation; if cancellation is requested, it returns
					// before any form is created.
					foreach (var rule in repository.Find(new MailClassificationQuery(classification)))
					{
						if (ct.IsCancellationRequested)
							return;

						// Patterns that do not parse as addresses are skipped. A From rule and a
						// To rule with the same pattern, compared ignoring case, merge into one
						// row marked for both directions.
						if (RenriVel.Mail.MailAddress.TryCreate(rule.Pattern, out var addr))
						{
							if (!rules.TryGetValue(rule.Pattern, out AddressWithSource source))
							{
								rules[rule.Pattern] = new AddressWithSource(
									addr.Address,
									rule.Source == MailSource.From,
									rule.Source == MailSource.To);
							}
							else
							{
								rules[rule.Pattern] = new AddressWithSource(
									source.EscapedAddress,
									source.Received || rule.Source == MailSource.From,
									source.Sent || rule.Source == MailSource.To);
							}
						}
					}

					// The form is built on the UI thread and only then registered in openedForms.
					Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
						{
							openedForm = new wizardRuleFormClassificationAddressSelector(
								accountName,
								rules.Values.OrderBy(a => (AddressWithMatchType)a, AddressWithSourceComparer.Instance),
								repository,
								classification);
							openedForm.Show(parent);
							openedForms.Add(openedForm);
						});
				});
		}

		protected override void OnFormClosingInternal(FormClosingEventArgs e)
		{
			// Changes are written only when the user closes a form whose DialogResult is OK; a
			// false result from Save would cancel the close.
			if (!e.Cancel && e.CloseReason == CloseReason.UserClosing && DialogResult == DialogResult.OK)
				e.Cancel = !Save();
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			openedForms.Remove(this);
			base.OnFormClosed(e);
		}
	}
}
