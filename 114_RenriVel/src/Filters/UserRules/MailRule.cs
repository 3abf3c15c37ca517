/*
 * Holds option flags for a mail rule; skipAllPages sets all three Skip flags at once, while
 * AskForFolder and the Use flags start false.
 */
using System.Collections.Concurrent;
using RenriVel.Accounts.Rules;
using RenriVel.Filters.Sieve;
using RenriVel.Storage.Application;

namespace RenriVel.Filters.UserRules
{
    public class MailRule
    {
        public MailRule(bool skipAllPages = false)
        {
            SkipConditions = skipAllPages;
            SkipActions = skipAllPages;
            SkipExceptions = skipAllPages;
        }

        public bool AskForFolder { get; set; }

        public bool UseFrom { get; set; }
        
        public bool UseSentTo { get; set; }
        
        public bool UseSubject { get; set; }

        public bool UseAccount { get; set; }
        
        public bool SkipConditions { get; set; }

        public bool SkipActions { get; set; }

        public bool SkipExceptions { get; set; }
    }
}
