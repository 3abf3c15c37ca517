/*
 * Describes a stored privacy list: its fixed name, settable flags and collection of privacy items.
 */
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;

namespace RenriVel.Storage.IM.Data
{
    public interface IPrivacyListRepositoryItem : RenriVel.Storage.Data.IRepositoryItem
    {
        string Name { get; }
        RenriVel.IM.PrivacyListFlags Flags { get; set; }
        ICollection<RenriVel.IM.PrivacyItem> Items { get; }
    }
}
