using System;
using System.Security.Cryptography;
using System.Text;
using Google.Apis.Kiota.Gmail.Models;
using RenriVel.Accounts.Rules;
using RenriVel.Storage.Application;
using RenriVel.Storage.Rule;

namespace RenriVel.Protocols.Gdata
{
	/// <summary>
	/// Wraps a Gmail filter; equality and hashing go only by the derived Id. Folder targets are
	/// carried as names and folder types beside the filter.
	/// </summary>
	public class GdataRule : IRule, IEquatable<GdataRule>
	{
		public IServerRulesAccount Account { get; private set; }

		public Filter ServerRule { get; private set; }

		/// <summary>
		/// Stable 64-bit hash of the filter id; a filter without an id gets 0.
		/// </summary>
		public ulong Id
		{
			get
			{
				if (string.IsNullOrEmpty(ServerRule.Id))
				{
					return 0;
				}

				using var sha1 = SHA1.Create();
				var bytes = sha1.ComputeHash(Encoding.UTF8.GetBytes(ServerRule.Id));
				return BitConverter.ToUInt64(bytes, 0);
			}
		}

		/// <summary>
		/// Gmail filters carry no name of their own.
		/// </summary>
		public string Name { get; set; } = string.Empty;

		/// <summary>
		/// Gmail filters cannot be disabled.
		/// </summary>
		public bool Active { get; set; } = true;

		public string? MoveToFolderName { get; set; }

		public SpecialFolderType MoveToFolderType { get; set; }

		public string? CopyToFolderName { get; set; }

		public SpecialFolderType CopyToFolderType { get; set; }

		public RuleInvocation Invocation => RuleInvocation.Server;

		public RuleScope Scope => RuleScope.ServerAccount;

		public string AccountId => Account.Configuration.ConfigurationUID;

		public GdataRule(Filter filter, IServerRulesAccount account)
		{
			Account = account;
			ServerRule = filter;
		}

		public bool Equals(IRule? other) => Equals(other as GdataRule);

		public bool Equals(GdataRule? other)
		{
			return other?.Id == Id;
		}

		public override bool Equals(object? obj)
		{
			return Equals(obj as GdataRule);
		}

		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
