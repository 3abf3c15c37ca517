/*
 * Exposes a stored rule repository item as a sieve rule. Every getter reads straight from the
 * item. Every setter first writes the item field, then calls ModifyItem with that field's name.
 * Equality and hashing use only the Id, which comes from the item's Oid.
 */
using RenriVel.Accounts.Rules;
using RenriVel.Storage.Data;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;

namespace RenriVel.Filters.UserRules;

public class LocalRule(IRepository<IRuleRepositoryItem> ruleRepository, IRuleRepositoryItem ruleRepositoryItem)
	: ISieveRule
{
	public ulong Id => ruleRepositoryItem.Oid;

	public string? Name
	{
		get => ruleRepositoryItem.Name;
		set
		{
			ruleRepositoryItem.Name = value;
			ruleRepository.ModifyItem(ruleRepositoryItem, "name");
		}
	}

	public bool Active
	{
		get => ruleRepositoryItem.Active;
		set
		{
			ruleRepositoryItem.Active = value;
			ruleRepository.ModifyItem(ruleRepositoryItem, "active");
		}
	}

	public RuleInvocation Invocation
	{
		get => ruleRepositoryItem.Invocation;
		set
		{
			ruleRepositoryItem.Invocation = value;
			ruleRepository.ModifyItem(ruleRepositoryItem, "invocation");
		}
	}

	public string? SieveCode => ruleRepositoryItem.Code;

	public RuleScope Scope
	{
		get => ruleRepositoryItem.Scope;
		set
		{
			ruleRepositoryItem.Scope = value;
			ruleRepository.ModifyItem(ruleRepositoryItem, "scope");
		}
	}

	public string? AccountId
	{
		get => ruleRepositoryItem.BoundAccount;
		set
		{
			ruleRepositoryItem.BoundAccount = value;
			ruleRepository.ModifyItem(ruleRepositoryItem, "boundAccount");
		}
	}

	public RuleType Type
	{
		get => ruleRepositoryItem.Type;
		set
		{
			ruleRepositoryItem.Type = value;
			ruleRepository.ModifyItem(ruleRepositoryItem, "type");
		}
	}

	public string? ComposeRuleXml
	{
		get => ruleRepositoryItem.ComposeRuleXml;
		set
		{
			ruleRepositoryItem.ComposeRuleXml = value;
			ruleRepository.ModifyItem(ruleRepositoryItem, "composeRuleXml");
		}
	}

	public int SieveCodeVersion => ruleRepositoryItem.SieveCodeVersion;

	/// <summary>
	/// Code and version are written together and both field names go into one ModifyItem call, so
	/// the repository is not asked for a change that holds only one of them.
	/// </summary>
	public void SetSieveCode(string? sieveCode, int sieveCodeVersion)
	{
		ruleRepositoryItem.Code = sieveCode;
		ruleRepositoryItem.SieveCodeVersion = sieveCodeVersion;
		ruleRepository.ModifyItem(ruleRepositoryItem, (IReadOnlyList<string>)new[] { "code", "sieveCodeVersion" });
	}

	/// <summary>
	/// The null-forgiving operator only silences the compiler, so a rule whose Name is null returns
	/// null here.
	/// </summary>
	public override string ToString() =>
		Name!;

	/// <summary>
	/// A null other makes the left side a null ulong?, which never equals Id, so the result is
	/// false.
	/// </summary>
	public bool Equals(LocalRule? other) =>
		other?.Id == Id;

	/// <summary>
	/// Any IRule that is not a LocalRule casts to null and so compares unequal.
	/// </summary>
	public bool Equals(IRule? other) =>
		Equals(other as LocalRule);

	public override bool Equals(object? obj) =>
		Equals(obj as LocalRule);

	public override int GetHashCode() =>
		Id.GetHashCode();

	/// <summary>
	/// Set from the constructor parameter of the same name and readable anywhere in the assembly.
	/// </summary>
	internal readonly IRuleRepositoryItem ruleRepositoryItem = ruleRepositoryItem;
}
