/*
 * Extension methods that classify an account configuration as standalone, parent or child, check
 * whether OAuth or password credentials hold a secret, and copy addressing settings from a binding
 * account to a mail account.
 */
using System;

using RenriVel.Accounts.Mail;
using RenriVel.Mail;

namespace RenriVel.Accounts
{
	public static class AccountConfigurationExtensions
	{
		private const string Pop3ProtocolName = "POP3";

		public static bool IsStandalone (this IAccountConfiguration conf)
		{
			// A configuration of any non-bindable type counts as standalone, as does a bindable
			// one whose binding UID is null.
			return !(conf is IBindableAccountConfiguration bac) || bac.BindingConfigurationUID == null;
		}

		public static bool IsParent (
			this IAccountConfiguration conf,
			out IBindingAccountConfiguration parent)
		{
			if (conf is IBindingAccountConfiguration p) {
				parent = p;
				return true;
			}

			parent = null;
			return false;
		}

		public static bool IsChild (
			this IAccountConfiguration conf,
			out IBindableAccountConfiguration child)
		{
			// A bindable configuration with a null UID is not a child, so IsStandalone reports it
			// as standalone instead.
			if (conf is IBindableAccountConfiguration c && c.BindingConfigurationUID != null) {
				child = c;
				return true;
			}

			child = null;
			return false;
		}

		public static bool HasOAuthSecretSet (this IAccountConfiguration conf)
		{
			// A null configuration yields false, and the credential type must match as well as the
			// secret not being clear.
			return conf != null &&
				conf.Credentials.Type == SecretType.OAuthRefreshToken &&
				!Sensitive.IsClear (conf.Credentials.Secret);
		}

		public static bool HasPasswordSecretSet (this IAccountConfiguration conf)
		{
			return conf != null &&
				conf.Credentials.Type == SecretType.Password &&
				!Sensitive.IsClear (conf.Credentials.Secret);
		}

		public static bool IsPop3 (this IAccountConfiguration conf)
		{
			return conf?.ProtocolName == Pop3ProtocolName;
		}

		public static void CopyMailAddressingSettingsTo (
			this RenriVel.Accounts.BindingAccountConfiguration source,
			RenriVel.Accounts.Mail.MailAccountConfiguration target)
		{
			ArgumentNullException.ThrowIfNull (source, nameof (source));
			ArgumentNullException.ThrowIfNull (target, nameof (target));

			// Spreading builds new collections, so later changes to the target's lists do not
			// alter the source's lists.
			target.Aliases = [.. source.Aliases];
			target.AutoBcc = [.. source.AutoBcc];
			target.UseAliasesFromSubaccounts = source.UseAliasesFromSubaccounts;
		}
	}
}
