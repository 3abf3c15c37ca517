/*
 * Builds a storage field query that matches mail whose "classification" field equals the given
 * category.
 */
using System;
using RenriVel.Storage;
using RenriVel.Storage.Query;

namespace RenriVel.Mail.Classification.Query
{
    public class MailClassificationQuery : FieldQuery<long>
    {
        public MailClassification Classification { get; }

        /// <summary>
        /// The category is compared as its long number, so Missing searches for -1 and Forums for
        /// 5.
        /// </summary>
        public MailClassificationQuery(MailClassification value) : base("classification", (long)value, QueryMatchType.Equal)
        {
            this.Classification = value;
        }
    }
}
