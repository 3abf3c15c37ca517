/*
 * Gives callers of IMailRepository shorter add, remove and modify calls. Each method casts the
 * repository to IRepository<IMailRepositoryItem> and forwards the call to that interface.
 * Overloads without a sender argument pass the repository itself as the sender. A single property
 * name is wrapped in a one-element collection before it is forwarded. Every method needs the
 * repository to also implement IRepository<IMailRepositoryItem>; otherwise the cast throws
 * InvalidCastException.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Runtime.CompilerServices;
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace RenriVel
{
    public static class MailRepositoryExtensions
    {
        /// <summary>
        /// The caller's senderContext is forwarded unchanged, and the one property name reaches the
        /// interface as a list of count 1.
        /// </summary>
        public static void ModifyItem(this RenriVel.Storage.Mail.Data.IMailRepository repository, object senderContext, RenriVel.Storage.Mail.Data.IMailRepositoryItem item, string propertyName)
        {
            ((IRepository<IMailRepositoryItem>)repository).ModifyItem(senderContext, item, [propertyName]);
        }

        public static void ModifyItem(this RenriVel.Storage.Mail.Data.IMailRepository repository, object senderContext, RenriVel.Storage.Mail.Data.IMailRepositoryItem item, IReadOnlyList<string> propertyNames)
        {
            ((IRepository<IMailRepositoryItem>)repository).ModifyItem(senderContext, item, propertyNames);
        }

        public static void Modify(this RenriVel.Storage.Mail.Data.IMailRepository repository, object senderContext, IEnumerable<RenriVel.Storage.Mail.Data.IMailRepositoryItem> items, string propertyName)
        {
            ((IRepository<IMailRepositoryItem>)repository).Modify(senderContext, items, [propertyName]);
        }

        /// <summary>
        /// There is no sender parameter here, so the repository is passed as the sender, and the
        /// resulting sequence is returned exactly as the interface produced it.
        /// </summary>
        public static IEnumerable<IMailRepositoryItem> Add(this IMailRepository repository, IEnumerable<IMailRepositoryItem> items)
        {
            return ((IRepository<IMailRepositoryItem>)repository).Add(repository, items);
        }

        public static IMailRepositoryItem Add(this IMailRepository repository, IMailRepositoryItem item)
        {
            // The item is wrapped in a one-element collection and First takes the first item
            // returned; if the interface returns an empty sequence, First throws
            // InvalidOperationException.
            return ((IRepository<IMailRepositoryItem>)repository).Add(repository, [item]).First();
        }

        /// <summary>
        /// Like Add, this passes the repository as the sender of the removal.
        /// </summary>
        public static void Remove(this IMailRepository repository, IEnumerable<IMailRepositoryItem> items)
        {
            ((IRepository<IMailRepositoryItem>)repository).Remove(repository, items);
        }

        /// <summary>
        /// The overloads from here on match the ones above but pass the repository itself as
        /// senderContext.
        /// </summary>
        public static void ModifyItem(this RenriVel.Storage.Mail.Data.IMailRepository repository, RenriVel.Storage.Mail.Data.IMailRepositoryItem item, string propertyName)
        {
            ((IRepository<IMailRepositoryItem>)repository).ModifyItem(repository, item, [propertyName]);
        }

        public static void ModifyItem(this RenriVel.Storage.Mail.Data.IMailRepository repository, RenriVel.Storage.Mail.Data.IMailRepositoryItem item, IReadOnlyList<string> propertyNames)
        {
            ((IRepository<IMailRepositoryItem>)repository).ModifyItem(repository, item, propertyNames);
        }

        public static void Modify(this RenriVel.Storage.Mail.Data.IMailRepository repository, IEnumerable<RenriVel.Storage.Mail.Data.IMailRepositoryItem> items, string propertyName)
        {
            ((IRepository<IMailRepositoryItem>)repository).Modify(repository, items, [propertyName]);
        }

        /// <summary>
        /// Only this list form of Modify has no overload taking an explicit senderContext.
        /// </summary>
        public static void Modify(this RenriVel.Storage.Mail.Data.IMailRepository repository, IEnumerable<RenriVel.Storage.Mail.Data.IMailRepositoryItem> items, IReadOnlyList<string> propertyNames)
        {
            ((IRepository<IMailRepositoryItem>)repository).Modify(repository, items, propertyNames);
        }
    }
}
