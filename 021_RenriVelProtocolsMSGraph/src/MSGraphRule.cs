/*
 * Wraps a Graph message rule as an IRule of an MSGraphAccount, reading and writing the name and
 * enabled flag straight through to the wrapped rule. Identity is a 64-bit number derived from the
 * server's rule id, computed once and cached, and equality and hashing both rely on it.
 */
using RenriVel.Accounts.Rules;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Rule;
using RenriVel.Storage.Rule.Data;
using RenriVel.Utils;
using System;
using Microsoft.Graph.Models;
using Microsoft.Graph.Users.Item.MailFolders.Item.MessageRules;
using System.Text;
using System.Security.Cryptography;
using System.Buffers.Binary;

namespace RenriVel.Protocols.MSGraph
{
	public class MSGraphRule:IRule, IEquatable<MSGraphRule>
	{
        private ulong? cachedId;

        public MSGraphAccount Account { get; private set; }
        public MessageRule ServerRule { get; private set; }
        /// <summary>
        /// Computed on first read from the server rule id and reused afterwards, so later reads do
        /// no hashing.
        /// </summary>
        public ulong Id
        {
            get 
            {
                if (cachedId is { } id)
                {
                    return id;
                }

                id = CreateStableId(InternalRuleId);
                cachedId = id;
                return id;
            }
        }

        internal string InternalRuleId => ServerRule.Id!;
        public string Name { get {return ServerRule.DisplayName??""; } set {ServerRule.DisplayName = value; } }
        public bool Active 
        {
            
            // A null IsEnabled reads as inactive.
            get {return ServerRule.IsEnabled is {} enabled && enabled; } 
            set { ServerRule.IsEnabled = value;}
        }
        
        public RuleInvocation Invocation => RuleInvocation.Server;

        public RuleScope Scope => RuleScope.ServerAccount;

        public string AccountId => Account.Configuration.ConfigurationUID;

        #region IEquatable
        public bool Equals(IRule? other) => Equals(other as MSGraphRule);

        public bool Equals(MSGraphRule? other)
        {
            // A null other compares null with Id and gives false; any two rules with the same
            // derived id are equal.
            return other?.Id == Id;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as MSGraphRule);
        }
        #endregion

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }


        public MSGraphRule(MessageRule rule, IServerRulesAccount account)
		{
            // Any account that is not an MSGraphAccount throws ArgumentException.
            Account = account as MSGraphAccount??throw new ArgumentException("account is not MSGraphAccount");
            ServerRule = rule;
        }

        private static ulong CreateStableId(string? ruleId)
        {
            // A null or empty rule id maps to 0.
            if (ruleId.IsNullOrEmpty())
            {
                return 0;
            }

            // SHA-1 of the UTF-8 id, with its first eight bytes read big-endian, gives the same
            // number for the same rule id on every run.
            var bytes = SHA1.HashData(Encoding.UTF8.GetBytes(ruleId));
            return BinaryPrimitives.ReadUInt64BigEndian(bytes);
        }
    }
}
