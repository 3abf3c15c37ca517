/*
 * Holds a parsed rule set's header: raw signature and flags plus the rules list that ImportRules
 * walks in order.
 */
using System.Collections.Generic;


namespace RenriVel.Import.Pst.Rule
{
    public class RulesHeader
    {
        public uint Signature { get; set; }
        public OutlookVersion Version
        {
            // Casts the raw signature; a value matching no member still converts, and then
            // compares unequal to every named member.
            get { return (OutlookVersion)Signature; }
        }

        public uint Flags { get; set; }

        public List<Rule> Rules { get; } = new List<Rule>();

        public enum OutlookVersion : uint
        {
            NotDefined    = 0x00000000,
            Outlook2019   = 0x00140000,
            Outlook2017   = 0x00124F80,
            Outlook2003   = 0x0010C8E0,
            Outlook2002   = 0x000F4240,
            Outlook2000   = 0x000EF5BD,
            Outlook98     = 0x000ED03C
        }
    }
}
