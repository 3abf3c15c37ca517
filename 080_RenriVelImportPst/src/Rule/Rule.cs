/*
 * Holds one parsed mail rule: signature and name fixed at construction, settable enabled state and
 * class name, and four element lists read by the importer.
 */
using System.Collections.Generic;
using System.Diagnostics;


namespace RenriVel.Import.Pst.Rule
{
    [DebuggerDisplay("{" + nameof(Name) + "}")]
    public class Rule
    {
        public Rule(uint signature, string name)
        {
            Signature = signature;
            Name = name;
        }

        public uint Signature { get; }
        public string Name { get; }
        public bool Enabled { get; set; }
        public string ClassName { get; set; }

        /// <summary>
        /// The lists are created empty and exposed read-only, so callers add elements rather than
        /// replace the lists.
        /// </summary>
        public List<RuleElementData> MandatoryElements { get; } = new List<RuleElementData>();
        public List<RuleElementData> Conditions { get; } = new List<RuleElementData>();
        public List<RuleElementData> Actions { get; } = new List<RuleElementData>();
        public List<RuleElementData> Exceptions { get; } = new List<RuleElementData>();
    }
}
