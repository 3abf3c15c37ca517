using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Folder.
	/// </summary>
	public class FolderRepositoryItem : RepositoryItem,IFolder
	{
		#region Fields
		private UniqueId uniqueId;
		private VersionId versionId;
		private ulong synchronizationFlags;
		private ulong oldFolderId;
		private object contentVersionId;

		private ulong parentFolderId;
		private string name;
		private char delimiter;
		private string path;
		private FolderFlags flags;
		#endregion

		#region Constructors
		/// <summary>
		/// Creates a new <see cref="Folder"/>.
		/// </summary>
		/// <param name="parentFolderId">Parent folder oid.</param>
		/// <param name="name">Name of the folder.</param>
		/// <param name="delimiter">Path delimiter.</param>
		/// <param name="path">Path to the folder.</param>
		/// <param name="flags">Flags that describes the folder.</param>
		/// <param name="uniqueId">Item unique id.</param>
		/// <param name="versionId">Item version id.</param>
		/// <param name="synchronizationFlags">Synchronization flags.</param>
		/// <param name="oldFolderId">The original location of the item.</param>
		/// <param name="contentVersionId">Content version id.</param>
		/// <param name="displayName">The way the folder is shown to the user.</param>
		/// <param name="color">Folder color.</param>
		public FolderRepositoryItem(ulong parentFolderId,string name,char delimiter,string path,FolderFlags flags,UniqueId uniqueId,VersionId versionId,ulong synchronizationFlags,ulong oldFolderId,object contentVersionId,string displayName,int? color) : this(0,parentFolderId,name,delimiter,path,flags,uniqueId,versionId,synchronizationFlags,oldFolderId,contentVersionId,displayName,color)
		{
		}

		/// <summary>
		/// Creates a new <see cref="Folder"/>.
		/// </summary>
		/// <param name="oid">Item oid.</param>
		/// <param name="parentFolderId">Parent folder oid.</param>
		/// <param name="name">Name of the folder.</param>
		/// <param name="delimiter">Path delimiter.</param>
		/// <param name="path">Path to the folder.</param>
		/// <param name="flags">Flags that describes the folder.</param>
		/// <param name="uniqueId">Item unique id.</param>
		/// <param name="versionId">Item version id.</param>
		/// <param name="synchronizationFlags">Synchronization flags.</param>
		/// <param name="oldFolderId">The original location of the item.</param>
		/// <param name="contentVersionId">Content version id.</param>
		/// <param name="displayName">The way the folder is shown to the user.</param>
		/// <param name="color">Folder color.</param>
		public FolderRepositoryItem(ulong oid,ulong parentFolderId,string name,char delimiter,string path,FolderFlags flags,UniqueId uniqueId,VersionId versionId,ulong synchronizationFlags,ulong oldFolderId,object contentVersionId,string displayName,int? color) : base(oid)
		{
			// Name, delimiter and path are stored as given; nothing here keeps path consistent
			// with name or parent.
			this.name=name;
			this.delimiter=delimiter;
			this.path=path;
			this.parentFolderId=parentFolderId;
			this.flags=flags;

			this.uniqueId=uniqueId;
			this.versionId=versionId;
			this.synchronizationFlags=synchronizationFlags;
			this.oldFolderId=oldFolderId;
			this.contentVersionId=contentVersionId;

			// DisplayName and Color are plain auto-properties and can be null.
			DisplayName=displayName;
			Color=color;
		}
		#endregion

		#region Properties
		/// <inheritdoc />
		public ulong ParentFolderId
		{
			get => parentFolderId;
			set => parentFolderId=value;
		}

		/// <inheritdoc />
		public string Name
		{
			get => name;
			set => name=value;
		}

		/// <inheritdoc />
		public char Delimiter
		{
			get => delimiter;
			set => delimiter=value;
		}

		/// <inheritdoc />
		public string Path
		{
			get => path;
			set => path=value;
		}

		/// <inheritdoc />
		public FolderFlags Flags
		{
			get => flags;
			set => flags=value;
		}

		/// <inheritdoc />
		ItemFlags ISynchronizableRepositoryItem.Flags
		{
			// The same field backs both Flags properties, so casting through ItemFlags keeps every
			// bit; a value set through the interface reaches FolderFlags unchanged.
			get => (ItemFlags)flags;
			set => flags=(FolderFlags)value;
		}

		/// <inheritdoc />
		public ulong SynchronizationFlags
		{
			get => synchronizationFlags;
			set => synchronizationFlags=value;
		}

		/// <inheritdoc />
		public ulong OldFolderId
		{
			get => oldFolderId;
			set => oldFolderId=value;
		}

		/// <inheritdoc />
		public UniqueId UniqueId
		{
			get => uniqueId;
			set => uniqueId=value;
		}

		/// <inheritdoc />
		public VersionId VersionId
		{
			get => versionId;
			set => versionId=value;
		}

		/// <inheritdoc />
		public object ContentVersionId
		{
			get => contentVersionId;
			set => contentVersionId=value;
		}

		/// <inheritdoc />
		public string DisplayName { get; set; }

		/// <inheritdoc />
		public int? Color { get; set; }

		/// <inheritdoc />
		public IDictionary<string,object> Properties { get; } = new ConcurrentDictionary<string,object>();
		#endregion

		#region Methods
		/// <inheritdoc />
		public override IRepositoryItem Copy() => new FolderRepositoryItem(Oid,parentFolderId,name,delimiter,path,flags,uniqueId,versionId,synchronizationFlags,oldFolderId,contentVersionId,DisplayName,Color);
		#endregion

		#region Classes
		/// <summary>
		/// Defines the names of the fields in folder definitions.
		/// </summary>
		public static class FieldNames
		{
			/// <summary>
			/// OID column name.
			/// </summary>
			public const string Oid="id";

			/// <summary>
			/// Folder uniqueid column name.
			/// </summary>
			public const string UniqueId="uniqueId";

			/// <summary>
			/// Folder version id column name.
			/// </summary>
			public const string VersionId="versionId";

			/// <summary>
			/// Folder synchronization flags column name.
			/// </summary>
			public const string SynchronizationFlags="syncFlags";

			/// <summary>
			/// Column name of the folder that the item is originally synced from.
			/// </summary>
			public const string SynchronizationFolder="syncFolder";

			/// <summary>
			/// Folder parent folder oid column name.
			/// </summary>
			public const string ParentFolderId="parentFolderId";

			/// <summary>
			/// Folder name column name.
			/// </summary>
			public const string Name="name";

			/// <summary>
			/// Folder delimiter column name.
			/// </summary>
			public const string Delimiter="delimiter";

			/// <summary>
			/// Folder path column name.
			/// </summary>
			public const string Path="path";

			/// <summary>
			/// Folder flags column name.
			/// </summary>
			public const string FolderFlags="folderFlags";

			/// <summary>
			/// Folder content version id. Used for remembering sync states for special folders, such as calendar,contacts or mail.
			/// </summary>
			public const string ConventVersionId="contentVersionId";

			/// <summary>
			/// The way the folder is shown to the user.
			/// </summary>
			public const string DisplayName="displayName";

			/// <summary>
			/// Folder color.
			/// </summary>
			public const string Color="color";
		}
		#endregion
	}
}
