/*
 * Declares a named privacy list owned by an IM account. It offers lookup of entries by resource
 * identifier, optionally creating them when missing, plus adding and setting entries, default
 * entry flags, and a BeginUpdate/EndUpdate pair.
 */
namespace RenriVel.IM
{
    using System;
    using System.Collections.Generic;

    using RenriVel.Accounts;
    using RenriVel.IM;

    /// <summary>
    ///     Describes privacy list
    /// </summary>
    public interface IPrivacyList
    {
        IIMAccount Account { get; }

        String Name { get; }

        PrivacyListFlags Flags { get; }

        IEnumerable<IPrivacyItem> Items { get; }

        IPrivacyItem FindPrivacyItem(string resourceIdentifier);

        IPrivacyItem FindPrivacyItem(string resourceIdentifier, Boolean createWhenMissing);

        IPrivacyItem AddPrivacyItem(IPrivacyItem item);

        void SetPrivacyItem(IPrivacyItem item);

        PrivacyItemFlags DefaultPrivacyItemFlags { get; }

        void BeginUpdate();

        void EndUpdate();
    }
}
