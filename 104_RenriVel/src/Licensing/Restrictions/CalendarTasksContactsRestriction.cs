/*
 * Keeps contact and calendar accounts that are not mail accounts offline unless their server host
 * matches AllowedHostRegExp. The OnlineChanging handler finds a host string for each supported
 * account kind and matches it case-insensitively. It vetoes non-matching accounts, and for each
 * vetoed account it asks once whether to disable it. Removing an account from the manager clears
 * it from both lists, so re-adding it repeats the check and the warning. Only the pattern is
 * persisted.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Resources;
using RenriVel.Protocols.CalDav;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.OfflineAddressBook;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Licensing.Restrictions
{
	public class CalendarTasksContactsRestriction : Restriction, IXmlSerializable
	{
		/// <summary>
		/// An empty pattern refuses every contact or calendar account that is not a mail account.
		/// </summary>
		private string allowedHostRegExp = string.Empty;

		private readonly List<IAccount> allowedOnlineAccounts = new List<IAccount>();

		/// <summary>
		/// Accounts already warned; stops the message from repeating on each online attempt by the
		/// same account.
		/// </summary>
		private readonly List<IAccount> disallowedAccounts = new List<IAccount>();

		public string AllowedHostRegExp
		{
			get
			{
				return allowedHostRegExp;
			}
			set
			{
				allowedHostRegExp = value;
			}
		}

		public CalendarTasksContactsRestriction()
			: this(string.Empty)
		{
		}

		public CalendarTasksContactsRestriction(string allowedHostRegExp)
		{
			this.allowedHostRegExp = allowedHostRegExp;
		}

		public void Register(AccountManager accountManager)
		{
			if (accountManager != null)
			{
				accountManager.OnlineChanging += AccountManager_OnlineChanging;
				accountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;
			}
		}

		public void Unregister(AccountManager accountManager)
		{
			if (accountManager != null)
			{
				accountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
				accountManager.OnlineChanging -= AccountManager_OnlineChanging;
			}
		}

		private void AccountManager_OnlineChanging(object sender, StateChangeEventArgs e)
		{
			if (!e.ToOnline)
			{
				return;
			}
			bool flag;
			// Mail accounts are always allowed, whatever their type flags.
			if (e.Account is MailAccount)
			{
				flag = true;
			}
			else if (!(e.Account.AccountType.HasFlag(AccountType.Contact) || e.Account.AccountType.HasFlag(AccountType.Calendar)))
			{
				flag = true;
			}
			else if (!string.IsNullOrEmpty(allowedHostRegExp))
			{
				// Stays empty for other account kinds, which then pass only if the pattern matches
				// an empty string, as ".*" does and "example" does not.
				string input = string.Empty;
				if (e.Account is CalDavAccount calDavAccount)
				{
					input = calDavAccount.CalDavConfiguration.Host;
				}
				else if (e.Account is Protocols.Gdata.GdataCalendarAccount)
				{
					// A fixed string for this account type, so a pattern can admit it by name.
					input = "GData,GMail,gmail.com";
				}
				else if (e.Account is AirSyncAccount airSyncAccount)
				{
					input = airSyncAccount.AirSyncConfiguration.Server;
				}
				else if (e.Account is OabAccount oabAccount)
				{
					input = oabAccount.OabConfiguration.Server;
				}
				// An invalid pattern makes the Regex constructor throw, and the catch turns that
				// into a refusal instead of an error.
				try
				{
					Regex regex = new Regex(allowedHostRegExp, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
					if (regex.Matches(input).Count > 0)
					{
						allowedOnlineAccounts.Add(e.Account);
						flag = true;
					}
					else
					{
						flag = false;
					}
				}
				catch
				{
					flag = false;
				}
			}
			else
			{
				flag = false;
			}
			if (!flag)
			{
				e.AllowChange = flag;
				if (!disallowedAccounts.Contains(e.Account))
				{
					disallowedAccounts.Add(e.Account);
					// The question is posted without waiting. Yes disables the account and sets
					// DisabledByRestriction in a second post to InvokeForm, while No or Cancel
					// leaves it enabled but offline.
					Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
					{
						if (MessageBox.Show(string.Format(Accounts_base.CalendarRestrictionText, Application.ProductName, e.Account.Configuration.AccountName), Accounts_base.CalendarRestriction, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes)
						{
							Marshalling.InvokeForm.BeginInvoke(new MethodInvoker(delegate
							{
								e.Account.Configuration.Enabled = false;
								e.Account.Configuration.DisabledByRestriction = true;
							}));
						}
					});
				}
			}
		}

		/// <summary>
		/// Clears removed accounts from both lists, so an account that is added again gets a fresh
		/// warning.
		/// </summary>
		private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			if (e.OldItems != null)
			{
				foreach (IAccount oldItem in e.OldItems)
				{
					allowedOnlineAccounts.Remove(oldItem);
				}
				foreach (IAccount oldItem2 in e.OldItems)
				{
					disallowedAccounts.Remove(oldItem2);
				}
			}
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			bool isEmptyElement = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (isEmptyElement)
			{
				return;
			}
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				if (reader.NodeType == System.Xml.XmlNodeType.Element)
				{
					if (reader.LocalName == "AllowedHostRegExp")
					{
						AllowedHostRegExp = reader.ReadElementContentAsString();
					}
					else
					{
						reader.Skip();
					}
				}
				else
				{
					reader.Read();
				}
			}
			reader.ReadEndElement();
		}

		public void WriteXml(System.Xml.XmlWriter writer)
		{
			// An empty pattern writes nothing, and reading that back keeps the empty default from
			// the constructor.
			if (!string.IsNullOrEmpty(AllowedHostRegExp))
			{
				writer.WriteElementString("AllowedHostRegExp", AllowedHostRegExp);
			}
		}
	}
}
