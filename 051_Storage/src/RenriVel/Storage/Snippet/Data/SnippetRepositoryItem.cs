/*
 * Holds one stored snippet, either a signature or a quick text, with its content, ownership, sync
 * and versioning fields. The interface is the contract callers use, and the class implements it on
 * top of the base repository item, which receives the oid. Every constructor ends in the first
 * one, which assigns all fields except IsModifiedOnClient. Copy goes through the item-based
 * constructor with oid 0, so a copy carries every snippet field but not this item's oid.
 */
using System;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Snippet.Data
{
    public enum SnippetType
    {
        Signature,
        QuickText
    }

    public interface ISnippetRepositoryItem : IRepositoryItem {
        Guid UniqueId { get; }
        SnippetType Type { get; }
        string Name { get; set; }
        int Priority { get; set; }
        bool AllowEdit { get; set; }
        string Body { get; set; }
        string Styles { get; set; }
        string Account { get; set; }
        string Alias { get; set; }
        string ServerId { get; set; }
        VersionId Version { get; set; }
        int? EmSyncPayloadFormatVersion { get; set; }
        DataSource DataSource { get; set; }
        bool IsModifiedOnClient { get; set; }
    }
    public class SnippetRepositoryItem : RepositoryItem, ISnippetRepositoryItem
    {
        /// <summary>
        /// Assigns every property except IsModifiedOnClient, which stays false; dataSource defaults
        /// to Local and the payload format version to null when omitted.
        /// </summary>
        public SnippetRepositoryItem(ulong oid, Guid uniqueId, SnippetType type, string name, int priority, bool allowEdit,
            string body, string styles, string account, string alias, string serverId, VersionId version,
            DataSource dataSource = DataSource.Local, int? emSyncPayloadFormatVersion = null) :
            base(oid)
        {
            UniqueId = uniqueId;
            Type = type;
            Name = name;
            Priority = priority;
            AllowEdit = allowEdit;
            Body = body;
            Styles = styles;
            Account = account;
            Alias = alias;
            ServerId = serverId;
            Version = version;
            EmSyncPayloadFormatVersion = emSyncPayloadFormatVersion;
            DataSource = dataSource;
        }

        /// <summary>
        /// Takes every field from item but stores it under the given oid; IsModifiedOnClient is set
        /// here because the chained constructor leaves it false.
        /// </summary>
        public SnippetRepositoryItem(ulong oid, ISnippetRepositoryItem item) : 
            this(oid, item.UniqueId, item.Type, item.Name, item.Priority, item.AllowEdit, item.Body,
                item.Styles, item.Account, item.Alias, item.ServerId, item.Version, item.DataSource, item.EmSyncPayloadFormatVersion)
        {
            IsModifiedOnClient = item.IsModifiedOnClient;
        }

        /// <summary>
        /// Chains with an oid of 0, the same oid that Copy passes.
        /// </summary>
        public SnippetRepositoryItem(Guid uniqueId, SnippetType type, string name, int priority, bool allowEdit,
            string body, string styles, string account, string alias, string serverId,VersionId version,
            DataSource dataSource = DataSource.Local, int? emSyncPayloadFormatVersion = null) : 
            this(0, uniqueId, type, name, priority, allowEdit, body, styles, account, alias, serverId, version,
                dataSource, emSyncPayloadFormatVersion)
        {
        }

        /// <summary>
        /// UniqueId and Type have private setters and are assigned only in the constructor, so they
        /// stay fixed for the object's lifetime.
        /// </summary>
        public Guid UniqueId { get; private set; }
        public SnippetType Type { get; private set; }
        public string Name { get; set; }
        public int Priority { get; set; }
        public bool AllowEdit { get; set; }
        public string Body { get; set; }
        public string Styles { get; set; }
        public string Account { get; set; }
        public string Alias { get; set; }
        public string ServerId { get; set; }
        public VersionId Version { get; set; }
        public int? EmSyncPayloadFormatVersion { get; set; }
        public DataSource DataSource { get; set; }
        public bool IsModifiedOnClient { get; set; }
        /// <summary>
        /// For example, copying an item with oid 7 gives an item with oid 0 and otherwise identical
        /// fields, IsModifiedOnClient included.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            return new SnippetRepositoryItem(0, this);
        }
    }
}
