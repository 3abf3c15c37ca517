/*
 * Adapts an EWS Rule to IRule. The name and enabled flag read and write the wrapped Rule directly.
 */
using RenriVel.Accounts.Rules;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Rule;
using Microsoft.Exchange.WebServices.Data;
using System;

namespace RenriVel.Protocols.Exchange;

internal class ExchangeRule : IRule, IEquatable<IRule>, IEquatable<ExchangeRule>
{
	public ExchangeAccount Account { get; private set; }

	public Rule ServerRule { get; private set; } = null!;

	/// <summary>
	/// Derived from the hash of the server's string id. Equality compares only this value.
	/// </summary>
	public ulong Id => (ulong)ServerRule.Id.GetHashCode();

	internal string InternalRuleId => ServerRule.Id;

	public string Name
	{
		get => ServerRule.DisplayName;
		set => ServerRule.DisplayName = value;
	}

	public bool Active
	{
		get => ServerRule.IsEnabled;
		set => ServerRule.IsEnabled = value;
	}

	public RuleInvocation Invocation => RuleInvocation.Server;

	public RuleScope Scope => RuleScope.ServerAccount;

	public string AccountId => Account.Configuration.ConfigurationUID;

	public ExchangeRule(Rule rule, IServerRulesAccount account)
	{
		// Throws ArgumentException when the account is not an ExchangeAccount.
		Account = account as ExchangeAccount ?? throw new ArgumentException("account is not ExchangeAccount");
		ServerRule = rule;
	}

	public bool Equals(ExchangeRule? other)
	{
		// A null other gives false, because a null Id never equals a ulong.
		return other?.Id == Id;
	}

	public bool Equals(IRule? other)
	{
		return Equals(other as ExchangeRule);
	}

	public override bool Equals(object? obj)
	{
		return Equals(obj as ExchangeRule);
	}

	public override int GetHashCode()
	{
		return Id.GetHashCode();
	}
}
