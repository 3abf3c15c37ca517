/*
 * Declares one privacy list entry: its parent list, type, target resource and settable permission
 * flags.
 */
namespace RenriVel.IM
{
    using System;

    using RenriVel.IM;

    public interface IPrivacyItem
    {
        IPrivacyList ParentPrivacyList           { get; }

        PrivacyItemType Type                     { get; }

        string ResourceIdentifier                { get; }

        PrivacyItemFlags Flags                   { get; set; }
    }
}
