/*
 * Wraps a failure raised while running a rule. It records the rule's id, its name and the
 * configuration UID of the account, if one is given. Its message is built from resource format
 * strings.
 */
using RenriVel.Accounts;
using RenriVel.Resources.Filters;

namespace RenriVel.Filters.UserRules;

public class RuleExecutionException : Exception
{
	public ulong Id { get; }

	public string RuleName { get; }

	public string? AccountId { get; }

	internal RuleExecutionException(ulong id, string ruleName, IAccount? account, Exception innerException)
		: base(BuildMessage(ruleName, account, innerException), innerException)
	{
		Id = id;
		RuleName = ruleName;
		AccountId = account?.Configuration.ConfigurationUID;
	}

	/// <summary>
	/// The account-specific format is used only when the account has a non-blank name. A null
	/// account, or a blank name, falls back to the general format.
	/// </summary>
	private static string BuildMessage(string ruleName, IAccount? account, Exception innerException)
	{
		var accountName = account?.Configuration.AccountName;
		return string.IsNullOrWhiteSpace(accountName)
			? string.Format(Base.RuleFailed, ruleName, innerException.Message)
			: string.Format(Base.ServerRuleFailed, ruleName, accountName, innerException.Message);
	}
}
