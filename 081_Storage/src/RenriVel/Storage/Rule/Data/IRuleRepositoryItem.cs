/*
 * Declares the readable and writable fields of a stored rule on top of the base repository item
 * contract; RuleRepositoryItem implements it.
 */
using RenriVel.Storage.Data;
using System;

namespace RenriVel.Storage.Rule.Data
{
    public interface IRuleRepositoryItem : IRepositoryItem
    {
        string Name { get; set; }

        int Order { get; set; }
        
        bool Active { get; set; }
        
        /// <summary>
        /// RuleInvocation is a flags enum, so one value can combine several triggers.
        /// </summary>
        RuleInvocation Invocation { get; set; }

        RuleScope Scope { get; set; }
        
        RuleType Type { get; set; }
        
        string BoundAccount { get; set; }

        string Code { get; set; }

        string ComposeRuleXml { get; set; }

        int SieveCodeVersion { get; set; }
    }
}
