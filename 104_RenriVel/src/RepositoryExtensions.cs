using System.Collections.Generic;

using RenriVel.Storage;
using RenriVel.Storage.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel;
using System.Linq;
using System.Collections;
using System.Drawing.Imaging;

namespace RenriVel
{
    /// <summary>
    /// Extensions to IRepository that simplify its use (via method overloading).
    /// </summary>
    public static class RepositoryExtensions
    {
        /// <summary>
        /// Finds the items matching a query definition: its condition, in its order, within its
        /// limit (the items before the limit's offset are skipped).
        /// </summary>
        public static IEnumerable<T> Find<T>(this IRepository<T> repository, QueryDefinition query)
        {
            if (query == null)
                return repository.Find();

            LimitModifier limit = query.Limit;
            if (limit == null)
                return repository.Find(query.Condition, query.Order);

            IEnumerable<T> items = repository.Find(query.Condition, query.Order, limit.Offset + limit.Limit);
            return limit.Offset > 0 ? items.Skip(limit.Offset) : items;
        }

        /// <summary>
        /// Use IRepository.Modify() to modify the specified item on the specified property.
        /// </summary>
        /// <typeparam name="T">The type of items in this repository.</typeparam>
        /// <typeparam name="ST"> The specific type of item being modified.</typeparam>
        /// <param name="repository"></param>
        /// <param name="senderContext">Context object. The sender context is optional and can be any object that you use
        /// to identify the sender.</param>
        /// <param name="item">An item of type ST that must inherit from T.</param>
        /// <param name="propertyName">The property that was changed.</param>
        public static void ModifyItem<T, ST>(this IRepository<T> repository, object senderContext, ST item, string propertyName)
            where ST : T
        {
            // Wraps the single item and property in arrays so the one IRepository.Modify overload
            // serves all these helpers.
            repository.Modify(senderContext, new ST[] { item }, new string[] { propertyName });
        }

        /// <summary>
        /// Use IRepository.Modify() to modify the specified item on the specified property.
        /// </summary>
        /// <typeparam name="T">The type of items in this repository.</typeparam>
        /// <typeparam name="ST"> The specific type of item being modified.</typeparam>
        /// <param name="repository"></param>
        /// <param name="senderContext">Context object. The sender context is optional and can be any object that you use
        /// to identify the sender.</param>
        /// <param name="item">An item of type ST that must inherit from T.</param>
        /// <param name="propertyNames">The properties that were changed.</param>
        public static void ModifyItem<T, ST>(this IRepository<T> repository, object senderContext, ST item, IEnumerable<string> propertyNames)
            where ST : T
        {
            repository.Modify(senderContext, new ST[] { item }, propertyNames.ToList());
        }

        /// <summary>
        /// Modifies the specified items on the specified property.
        /// </summary>
        /// <typeparam name="T">The type of items in this repository.</typeparam>
        /// <typeparam name="ST"> The specific type of item being modified.</typeparam>
        /// <param name="repository"></param>
        /// <param name="senderContext">Context object. The sender context is optional and can be any object that you use
        /// to identify the sender.</param>
        /// <param name="items">The items to modify.</param>
        /// <param name="propertyName">The property that was changed.</param>
        public static void Modify<T, ST>(this IRepository<T> repository, object senderContext, IEnumerable<ST> items, string propertyName)
            where ST : T
        {
            repository.Modify(senderContext, items, new string[] { propertyName });
        }


        /// <summary>
        /// Use IRepository.Add() to add the specified items to the repository.
        /// </summary>
        /// <typeparam name="T">The type of items in this repository.</typeparam>
        /// <typeparam name="ST"> The specific type of item being added.</typeparam>
        /// <param name="repository"></param>
        /// <param name="items">The items to add. The items must all inherit from T.</param>
        ///<returns>A list containing the new items with all their added properties (such as Oid) intact.</returns>
        public static IEnumerable<T> Add<T, ST>(this IRepository<T> repository, IEnumerable<ST> items)
            where ST : T
        {
            // The repository itself is passed as the sender context, so listeners see the
            // repository as the sender.
            return repository.Add(repository, items);
        }

        /// <summary>
        /// Use IRepository.Remove() to remove the specified items from the repository.
        /// </summary>
        /// <typeparam name="T">The type of items in this repository.</typeparam>
        /// <typeparam name="ST"> The specific type of item being removed.</typeparam>
        /// <param name="repository"></param>
        /// <param name="items">The items to remove. The items must all inherit from T.</param>
        public static void Remove<T, ST>(this IRepository<T> repository, IEnumerable<ST> items)
            where ST : T
        {
            // The repository itself is passed as the sender context.
            repository.Remove(repository, items);
        }

        /// <summary>
        /// Removes one item from the repository, the repository itself being the sender context.
        /// </summary>
        public static void Remove<T>(this IRepository<T> repository, T item)
        {
            repository.Remove(repository, new[] { item });
        }

        /// <summary>
        /// Simplified version of IRepository.Modify().
        /// </summary>
        public static void ModifyItem<T, ST>(this IRepository<T> repository, ST item, string propertyName)
            where ST : T
        {
            // Overloads without a sender context use the repository as the sender context, like
            // Add and Remove.
            repository.Modify(repository, new ST[] { item }, new string[] { propertyName });
        }

        /// <summary>
        /// Simplified version of IRepository.Modify().
        /// </summary>
        public static void ModifyItem<T, ST>(this IRepository<T> repository, ST item, IEnumerable<string> propertyNames)
            where ST : T
        {
            repository.Modify(repository, new ST[] { item }, propertyNames.ToList());
        }

        /// <summary>
        /// Simplified version of IRepository.Modify().
        /// </summary>
        public static void Modify<T, ST>(this IRepository<T> repository, IEnumerable<ST> items, string propertyName)
            where ST : T
        {
            repository.Modify(repository, items, new string[] { propertyName });
        }

        /// <summary>
        /// Simplified version of IRepository.Modify().
        /// </summary>
        public static void Modify<T, ST>(this IRepository<T> repository, IEnumerable<ST> items, IEnumerable<string> propertyNames)
            where ST : T
        {
            repository.Modify(repository, items, propertyNames.ToList());
        }
    }
}
