/*
 * Keeps the number of Exchange mail accounts that may go online at or below AccountCount. Register
 * subscribes to an AccountManager. Each attempt to bring an account online then passes through
 * AccountManager_OnlineChanging, which gives Exchange mail accounts a slot in
 * allowedOnlineAccounts until the count is reached and vetoes any further ones. The first veto of
 * each instance posts a notice. Removing accounts from the manager frees their slots, and
 * CanAddAccount applies the same count to new configurations. The limit round-trips through XML as
 * a single AccountCount element.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Resources;
using RenriVel.UI;
using System;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Licensing.Restrictions
{
	public class AccountCountRestriction : Restriction, IXmlSerializable
	{
		/// <summary>
		/// Exchange mail accounts that hold a slot; its Count is compared with AccountCount. An
		/// entry stays after the account goes offline and leaves only when the account is removed
		/// from the manager's collection.
		/// </summary>
		private readonly List<IAccount> allowedOnlineAccounts = new List<IAccount>();
		/// <summary>
		/// Set by the first veto, so the restriction notice appears at most once for the lifetime
		/// of this instance.
		/// </summary>
		private bool warningShown;
		/// <summary>
		/// Guards allowedOnlineAccounts and warningShown inside the OnlineChanging handler.
		/// </summary>
		private object instanceLock = new object();

		/// <summary>
		/// With 0, every Exchange mail account is refused, because Count &lt; 0 never holds.
		/// </summary>
		public int AccountCount
		{
			get;
			set;
		}

		/// <summary>
		/// Leaves AccountCount at 0; ReadXml changes it only if an AccountCount element is present.
		/// </summary>
		public AccountCountRestriction()
		{
		}

		public AccountCountRestriction(RestrictionSource source, int accountCount)
			: base(source)
		{
			AccountCount = accountCount;
		}

		/// <summary>
		/// A null manager is ignored; calling this twice for one manager subscribes both handlers
		/// twice.
		/// </summary>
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

		/// <summary>
		/// Only transitions to online are judged; going offline is never blocked.
		/// </summary>
		private void AccountManager_OnlineChanging(object sender, StateChangeEventArgs e)
		{
			if (!e.ToOnline)
			{
				return;
			}
			bool flag;
			bool warningShownNow = false;
			lock (instanceLock)
			{
				// An Exchange account that already holds a slot falls to the else branch and is
				// allowed without taking a second slot. Example: with AccountCount 2 and A and B
				// admitted, C gives Count 2, which is not less than 2, so C is vetoed.
				if (e.Account is MailAccount mailAccount && mailAccount.AccountType.HasFlag(AccountType.Exchange) && !allowedOnlineAccounts.Contains(e.Account))
				{
					if (allowedOnlineAccounts.Count < AccountCount)
					{
						allowedOnlineAccounts.Add(e.Account);
						flag = true;
					}
					else
					{
						flag = false;
					}
				}
				else
				{
					flag = true;
				}
				if (!flag)
				{
					e.AllowChange = flag;
					// Read and set inside the lock, so only one of two concurrent vetoes sees the
					// first-warning case.
					warningShownNow = !warningShown;
					if (!warningShown)
					{
						warningShown = true;
					}
				}
			}
			// Posted through SafeBeginInvoke outside the lock, so the handler returns without
			// waiting for the user.
			if (warningShownNow)
			{
				Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, () =>
				{
					// Store-sourced restrictions offer a subscription when the license source is
					// the store, and otherwise a pro license via the upsell URL.
					// Custom-user-settings restrictions get a plain message box, and any other
					// source shows nothing.
					if (source == RestrictionSource.MicrosoftStore)
					{
						if (Program.LicensingManager.Source is MicrosoftStoreLicenseSource microsoftStoreLicenseSource)
						{
							TaskDialog taskDialog = new TaskDialog
							{
								WindowTitle = Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
								MainInstruction = Licensing_base.zaltaVikTaskDialogAccountCountRestrictionDescriptionLine,
								Content = string.Format(RenriVel.Resources.UI.Forms.MicrosoftStoreLiceseRestricted, Application.ProductName, AccountCount),
								Buttons = new TaskDialogButton[2]
								{
									new TaskDialogButton(100, RenriVel.Resources.UI.Forms.MicrosoftStoreBuySubscription),
									new TaskDialogButton(101, RenriVel.Resources.UI.Forms.IUnderstand)
								},
								MainIcon = MessageBoxIcon.Asterisk
							};
							int num = taskDialog.Show(UIUtils.FindTopLevelForm());
							// 100 is the id of the first button, so a purchase starts only when
							// the user picked it and the OS version check passes.
							if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393) && num == 100)
							{
								microsoftStoreLicenseSource.PurchaseSubscription();
							}
						}
						else
						{
							TaskDialog taskDialog2 = new TaskDialog
							{
								WindowTitle = Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
								MainInstruction = Licensing_base.zaltaVikTaskDialogAccountCountRestrictionDescriptionLine,
								Content = string.Format(Licensing_base.zaltaVikTaskDialogAccountCountRestrictionMoreInformationWithBrandNameAndCount, BrandingUtils.BrandFullName, AccountCount),
								MainIcon = MessageBoxIcon.Exclamation,
								Buttons = new TaskDialogButton[2]
								{
									new TaskDialogButton(100, Licensing_base.zaltaVikBuyProLicense),
									new TaskDialogButton(101, RenriVel.Resources.UI.Forms.Close)
								}
							};
							if (taskDialog2.Show(UIUtils.FindTopLevelForm()) == 100)
							{
								UIUtils.OpenUrl(BrandingUtils.UpsellUrl);
							}
						}
					}
					else if (source == RestrictionSource.CustomUserSettings)
					{
						MessageBox.Show(string.Format(RenriVel.Resources.UI.Forms.YourLicenseIsRestrictedCustomUserRestriction, Application.ProductName, AccountCount), Licensing_base.zaltaVikTaskDialogAccountCountRestrictionDescriptionLine, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
				});
			}
		}

		/// <summary>
		/// Only removals matter here: each removed account gives up its slot, so a later account
		/// can take it.
		/// </summary>
		private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			if (e.OldItems == null)
			{
				return;
			}
			foreach (IAccount oldItem in e.OldItems)
			{
				allowedOnlineAccounts.Remove(oldItem);
			}
		}

		/// <summary>
		/// Non-Exchange configurations are always accepted, and Exchange ones only while a slot is
		/// free. Slots are held until removal, not until the account goes offline.
		/// </summary>
		public bool CanAddAccount(IAccountConfiguration accountConfiguration)
		{
			if (!(accountConfiguration is MailAccountConfiguration mailAccountConfiguration) || !mailAccountConfiguration.AccountType.HasFlag(AccountType.Exchange))
			{
				return true;
			}
			return allowedOnlineAccounts.Count < AccountCount;
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Unknown child elements are skipped, and an empty element leaves AccountCount unchanged.
		/// Each loop step advances the reader, through ReadElementContentAsInt, Skip or Read, until
		/// the closing tag.
		/// </summary>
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
					if (reader.LocalName == "AccountCount")
					{
						AccountCount = reader.ReadElementContentAsInt();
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

		/// <summary>
		/// Writes only the count, so allowedOnlineAccounts and warningShown always start empty
		/// after a reload.
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteElementString("AccountCount", AccountCount.ToString());
		}
	}
}
