/*
 * Holds one stored rule as a plain mutable object. Every constructor leads into the full one,
 * which passes the oid to the RepositoryItem base and stores each remaining argument unchanged.
 * Copy builds a new item from this one with oid 0.
 */
using RenriVel.Storage.Data;
using System;

namespace RenriVel.Storage.Rule.Data
{
    public class RuleRepositoryItem : RepositoryItem, IRuleRepositoryItem
    {
        /// <summary>
        /// Stores all ten values as given, with no validation, so null strings and any Order value
        /// are kept.
        /// </summary>
        public RuleRepositoryItem(ulong oid, string name, int order, bool active, RuleInvocation invocation, RuleScope scope, RuleType ruleType, string boundAccount, string code, string composeRuleXml, int sieveCodeVersion) : base(oid)
        {
            Name = name;
            Order = order;
            Active = active;
            Invocation = invocation;
            Scope = scope;
            Type = ruleType;
            BoundAccount = boundAccount;
            Code = code;
            ComposeRuleXml = composeRuleXml;
            SieveCodeVersion = sieveCodeVersion;
        }

        public RuleRepositoryItem(string name, int order, bool active, RuleInvocation invocation, RuleScope scope, RuleType ruleType, string boundAccount, string code, string composeRuleXml, int sieveCodeVersion) : this(0, name, order, active, invocation, scope, ruleType, boundAccount, code, composeRuleXml, sieveCodeVersion)
        {
        }

        /// <summary>
        /// Takes the oid from the argument, not from item, so the ten rule fields can come from any
        /// IRuleRepositoryItem under a different oid.
        /// </summary>
        public RuleRepositoryItem(ulong oid, IRuleRepositoryItem item) : this(oid, item.Name, item.Order, item.Active, item.Invocation, item.Scope, item.Type, item.BoundAccount, item.Code, item.ComposeRuleXml, item.SieveCodeVersion)
        {
        }

        public string Name { get; set; }

        public int Order { get; set; }

        public bool Active { get; set; }

        public RuleInvocation Invocation { get; set; }
        
        public RuleScope Scope { get; set; }
        
        public RuleType Type { get; set; }
        
        public string BoundAccount { get; set; }

        public string Code { get; set; }

        public string ComposeRuleXml { get; set; }

        public int SieveCodeVersion { get; set; }

        public override IRepositoryItem Copy()
        {
            // A copy of an item with oid 7 gets oid 0, while its ten rule fields match the
            // original.
            return new RuleRepositoryItem(0, this);
        }
    }
}
