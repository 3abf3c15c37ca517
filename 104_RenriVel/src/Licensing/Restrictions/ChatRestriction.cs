/*
 * Keeps chat accounts offline according to the RestrictedServices flags and, for XMPP, a host
 * pattern. Register hooks the manager's events, and under custom user settings with no flags it
 * restricts every service. Under a lock, the OnlineChanging handler checks the allow list, then
 * each service flag, then the XMPP host. It vetoes refused accounts and posts either an XMPP host
 * warning, once per instance, or a license dialog, once per account. ShowRestrictionTaskDialog
 * builds the dialog for the current license source. CanAddAccount checks the non-XMPP flags for
 * new configurations. Flags and pattern round-trip through XML.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Resources;
using RenriVel.UI;
using RenriVel.Protocols.Jabber;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Teams;
using RenriVel.Protocols.IceWarp.Chat;
using RenriVel.Protocols.RocketChat;
using RenriVel.Protocols.Matrix;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Licensing.Restrictions
{
	public class ChatRestriction : Restriction, IXmlSerializable
	{
		/// <summary>
		/// Each value is a single bit, so values combine with | and HasFlag tests one service.
		/// </summary>
		[Flags]
		public enum Services : long
		{
			XMPP = 2,
			Slack = 4,
			MSTeams = 8,
			IWTC = 16,
			RocketChat = 32,
			Matrix = 64
		}

		/// <summary>
		/// XMPP accounts whose host matched the pattern; checked first, so on later attempts these
		/// accounts skip every other test.
		/// </summary>
		private readonly List<IAccount> allowedOnlineAccounts = new List<IAccount>();
		/// <summary>
		/// Accounts that already got the license dialog; kept for the lifetime of the instance,
		/// since removal from the manager does not clear it.
		/// </summary>
		private HashSet<IAccount> warningAllowedShown = new HashSet<IAccount>();
		private object instanceLock = new object();
		private string allowedHostRegExp;
		/// <summary>
		/// Set by the first host-mismatch veto, so that warning appears once per instance.
		/// </summary>
		private bool warningXMPPShown;

		public Services RestrictedServices
		{
			get;
			set;
		}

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

		public ChatRestriction()
			: this(string.Empty)
		{
		}

		public ChatRestriction(string allowedHostRegExp)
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
			// 2147483647 has bits 0 to 30 set, which includes every defined flag. This runs even
			// when accountManager is null, and only if no flag was read from XML.
			if (source == RestrictionSource.CustomUserSettings && RestrictedServices == 0)
			{
				RestrictedServices = (Services)2147483647L;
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
			lock (instanceLock)
			{
				bool flag;
				bool warningXMPPShownNow = false;
				bool warningAllowedShownNow = false;
				bool matchesHost = true;
				JabberAccount jabberAccount = e.Account as JabberAccount;
				// Order matters: an already matched account passes before any flag is checked, and
				// each non-XMPP service is refused by its flag alone.
				if (allowedOnlineAccounts.Contains(e.Account))
				{
					flag = true;
				}
				else if (e.Account is SlackAccount && RestrictedServices.HasFlag(Services.Slack))
				{
					flag = false;
				}
				else if (e.Account is TeamsAccount && RestrictedServices.HasFlag(Services.MSTeams))
				{
					flag = false;
				}
				else if (e.Account is IceWarpChatAccount && RestrictedServices.HasFlag(Services.IWTC))
				{
					flag = false;
				}
				else if (e.Account is RocketChatAccount && RestrictedServices.HasFlag(Services.RocketChat))
				{
					flag = false;
				}
				else if (e.Account is MatrixAccount && RestrictedServices.HasFlag(Services.Matrix))
				{
					flag = false;
				}
				else if (jabberAccount != null)
				{
					// The XMPP flag refuses all XMPP accounts whatever the pattern; matchesHost
					// stays true, so this refusal takes the license-dialog path.
					if (RestrictedServices.HasFlag(Services.XMPP))
					{
						flag = false;
					}
					else if (!string.IsNullOrEmpty(allowedHostRegExp))
					{
						Regex regex = new Regex(allowedHostRegExp, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
						// The host comes from the configuration, cast to
						// JabberAccountConfiguration.
						if (regex.Matches(((JabberAccountConfiguration)jabberAccount.Configuration).Host).Count > 0)
						{
							allowedOnlineAccounts.Add(e.Account);
							flag = true;
						}
						else
						{
							matchesHost = false;
							flag = false;
						}
					}
					else
					{
						// With no pattern, XMPP accounts pass but are not recorded, so each
						// attempt takes this branch again.
						flag = true;
					}
				}
				else
				{
					flag = true;
				}
				if (!flag)
				{
					e.AllowChange = flag;
					// A host mismatch leads to the XMPP warning once per instance, and any other
					// refusal to the license dialog once per account. Example: a Slack account
					// refused twice gets the dialog only the first time, because it is already in
					// warningAllowedShown.
					if (jabberAccount != null && !matchesHost)
					{
						warningXMPPShownNow = !warningXMPPShown;
						if (!warningXMPPShown)
						{
							warningXMPPShown = true;
						}
					}
					else
					{
						warningXMPPShownNow = false;
						warningAllowedShownNow = !warningAllowedShown.Contains(e.Account);
						warningAllowedShown.Add(e.Account);
					}
				}
				// The message box runs inside a second post to InvokeForm. Yes disables the
				// account and sets DisabledByRestriction.
				if (warningXMPPShownNow)
				{
					Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
					{
						Marshalling.InvokeForm.BeginInvoke(new MethodInvoker(delegate
						{
							if (MessageBox.Show(string.Format(Accounts_base.ChatRestrictionText, Application.ProductName, e.Account.Configuration.AccountName), Accounts_base.ChatRestriction, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) == DialogResult.Yes)
							{
								e.Account.Configuration.Enabled = false;
								e.Account.Configuration.DisabledByRestriction = true;
							}
						}));
					});
				}
				else if (warningAllowedShownNow && source == RestrictionSource.MicrosoftStore)
				{
					// The dialogs are posted while the lock is held but run later on the UI
					// thread, so the lock is never held while a dialog is open.
					if (Program.LicensingManager.Source is MicrosoftStoreLicenseSource microsoftStoreLicenseSource)
					{
						Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
						{
							TaskDialog taskDialog = new TaskDialog
							{
								WindowTitle = Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
								MainInstruction = Licensing_base.zaltaVikTaskDialogChatRestrictionTitle,
								Content = string.Format(Licensing_base.zaltaVikTaskDialogChatRestrictionMoreInformationWithBrandNameAndAccountTyp, BrandingUtils.BrandFullName, e.Account.Configuration.AccountName + " (" + e.Account.Configuration.ProtocolName + ")"),
								Buttons = new TaskDialogButton[2]
								{
									new TaskDialogButton(100, RenriVel.Resources.UI.Forms.MicrosoftStoreBuySubscription),
									new TaskDialogButton(101, RenriVel.Resources.UI.Forms.IUnderstand)
								},
								MainIcon = MessageBoxIcon.Asterisk
							};
							int num = taskDialog.Show(UIUtils.FindTopLevelForm());
							if (OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393) && num == 100)
							{
								microsoftStoreLicenseSource.PurchaseSubscription();
							}
						});
					}
					else
					{
						// With the store restriction but another license source, the method below
						// shows the buy-pro-license dialog.
						ShowRestrictionTaskDialog(UIUtils.FindTopLevelForm(), e.Account.Configuration);
					}
				}
			}
		}

		/// <summary>
		/// Posts without waiting. The account label is "name (protocol)" trimmed. owner is used
		/// only by the buy-pro-license dialog; the store dialog is shown over the top-level form.
		/// Custom user settings get a message box naming only the protocol, and any other source
		/// shows nothing.
		/// </summary>
		public void ShowRestrictionTaskDialog(IWin32Window owner, IAccountConfiguration configuration)
		{
			Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, delegate
			{
				if (source == RestrictionSource.MicrosoftStore)
				{
					if (Program.LicensingManager.Source is MicrosoftStoreLicenseSource microsoftStoreLicenseSource)
					{
						TaskDialog taskDialog = new TaskDialog
						{
							WindowTitle = Licensing_base.zaltaVikTaskDialogFeatureRestrictedTitle,
							MainInstruction = Licensing_base.zaltaVikTaskDialogChatRestrictionTitle,
							Content = string.Format(Licensing_base.zaltaVikTaskDialogChatRestrictionMoreInformationWithBrandNameAndAccountTyp, BrandingUtils.BrandFullName, (configuration.AccountName + " (" + configuration.ProtocolName + ")").Trim()),
							Buttons = new TaskDialogButton[2]
							{
								new TaskDialogButton(100, RenriVel.Resources.UI.Forms.MicrosoftStoreBuySubscription),
								new TaskDialogButton(101, RenriVel.Resources.UI.Forms.IUnderstand)
							},
							MainIcon = MessageBoxIcon.Asterisk
						};
						int num = taskDialog.Show(UIUtils.FindTopLevelForm());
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
							MainInstruction = Licensing_base.zaltaVikTaskDialogChatRestrictionTitle,
							Content = string.Format(Licensing_base.zaltaVikTaskDialogChatRestrictionMoreInformationWithBrandNameAndAccountTyp, BrandingUtils.BrandFullName, (configuration.AccountName + " (" + configuration.ProtocolName + ")").Trim()),
							MainIcon = MessageBoxIcon.Exclamation,
							Buttons = new TaskDialogButton[2]
							{
								new TaskDialogButton(100, Licensing_base.zaltaVikBuyProLicense),
								new TaskDialogButton(101, RenriVel.Resources.UI.Forms.Close)
							}
						};
						if (taskDialog2.Show(owner) == 100)
						{
							UIUtils.OpenUrl(RenriVel.BrandingUtils.UpsellUrl);
						}
					}
				}
				else if (source == RestrictionSource.CustomUserSettings)
				{
					MessageBox.Show(string.Format(Accounts_base.ChatRestrictionText, Application.ProductName, configuration.ProtocolName), Accounts_base.ChatRestriction, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
			});
		}

		/// <summary>
		/// Removed accounts leave the allow list, so a re-added XMPP account is matched against the
		/// pattern again.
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
		/// XMPP is not checked here, so XMPP configurations and all other configurations are always
		/// accepted.
		/// </summary>
		public bool CanAddAccount(IAccountConfiguration configuration)
		{
			if (configuration is SlackAccountConfiguration && RestrictedServices.HasFlag(Services.Slack))
			{
				return false;
			}
			if (configuration is TeamsAccountConfiguration && RestrictedServices.HasFlag(Services.MSTeams))
			{
				return false;
			}
			if (configuration is IceWarpChatAccountConfiguration && RestrictedServices.HasFlag(Services.IWTC))
			{
				return false;
			}
			if (configuration is RocketChatAccountConfiguration && RestrictedServices.HasFlag(Services.RocketChat))
			{
				return false;
			}
			if (configuration is MatrixAccountConfiguration && RestrictedServices.HasFlag(Services.Matrix))
			{
				return false;
			}
			return true;
		}

		public XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Flags are ORed into the current value and never cleared. Each flag element is only a
		/// marker whose content Skip discards. Unknown elements are skipped as well.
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
					switch (reader.LocalName)
					{
						case "XMPP":
							reader.Skip();
							RestrictedServices |= Services.XMPP;
							break;
						case "Slack":
							reader.Skip();
							RestrictedServices |= Services.Slack;
							break;
						case "MSTeams":
							reader.Skip();
							RestrictedServices |= Services.MSTeams;
							break;
						case "IWTC":
							reader.Skip();
							RestrictedServices |= Services.IWTC;
							break;
						case "RocketChat":
							reader.Skip();
							RestrictedServices |= Services.RocketChat;
							break;
						case "Matrix":
							reader.Skip();
							RestrictedServices |= Services.Matrix;
							break;
						case "AllowedHostRegExp":
							AllowedHostRegExp = reader.ReadElementContentAsString();
							break;
						default:
							reader.Skip();
							break;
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
		/// Writes one empty marker element for each of the six known flags that is set, and the
		/// pattern only when it is non-empty; any other bits, such as those set in Register, are
		/// not written.
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			if (RestrictedServices.HasFlag(Services.XMPP))
			{
				writer.WriteElementString("XMPP", string.Empty);
			}
			if (RestrictedServices.HasFlag(Services.Slack))
			{
				writer.WriteElementString("Slack", string.Empty);
			}
			if (RestrictedServices.HasFlag(Services.MSTeams))
			{
				writer.WriteElementString("MSTeams", string.Empty);
			}
			if (RestrictedServices.HasFlag(Services.IWTC))
			{
				writer.WriteElementString("IWTC", string.Empty);
			}
			if (RestrictedServices.HasFlag(Services.RocketChat))
			{
				writer.WriteElementString("RocketChat", string.Empty);
			}
			if (RestrictedServices.HasFlag(Services.Matrix))
			{
				writer.WriteElementString("Matrix", string.Empty);
			}
			if (!string.IsNullOrEmpty(AllowedHostRegExp))
			{
				writer.WriteElementString("AllowedHostRegExp", AllowedHostRegExp);
			}
		}
	}
}
