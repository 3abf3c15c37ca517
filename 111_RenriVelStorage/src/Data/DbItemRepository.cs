/*
 * Adds category names and folder flags to a repository whose items live in an index table.
 * FindCallback turns category, no-category, folder-flag and some negated sync-folder queries into
 * SQL conditions, and passes every other query to the base class. The category name table is kept
 * in step with the items: rows are stored per id, read back into a lookup, and deleted along with
 * removed items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Base storage for a repository with database backed items.
	/// </summary>
	/// <typeparam name="TStorageItem">The type of storage item.</typeparam>
	public abstract partial class DbItemRepository<TStorageItem> : DbRepository<TStorageItem> where TStorageItem : class,IRepositoryItem
	{
		#region Fields
		/// <summary>
		/// Table holding (id, categoryName) rows; it is spliced straight into SQL text, so it must
		/// be a valid table name.
		/// </summary>
		protected readonly string categoryNamesTable;
		#endregion

		#region Constructors
		protected DbItemRepository(DataStore dataStore,string dbLocation,string categoryNamesTable,string indexTable,SingleFileDatabaseContext singleFileDatabaseContext,string[] readWriteDatabaseNames,string[] readOnlyDatabaseNames) : base(dataStore,dbLocation,indexTable,singleFileDatabaseContext,readWriteDatabaseNames,readOnlyDatabaseNames,false)
		{
			this.categoryNamesTable = categoryNamesTable;
		}
		#endregion

		#region Methods
		protected override RewrittenCondition FindCallback(QueryCondition query,QueryContext context)
		{
			if (query is CategoryNameQuery categoryNameQuery)
			{
				if (ConvertQuery(categoryNameQuery) is RewrittenCondition newQuery)
				{
					// When a join is allowed and exactly one name is asked for, a join clause is
					// returned. Otherwise the code falls through to a subquery on the category
					// table that is tied to the current index row.
					if (context.CanUseJoin && categoryNameQuery.Values.Count()==1) return new RewrittenCondition($"JOIN {categoryNamesTable} USING (\"id\")",newQuery.Where);

					var categoryWhere=newQuery.Where;
					return $"\"id\" IN (SELECT \"id\" FROM {categoryNamesTable} WHERE {indexTable}.\"id\" = {categoryNamesTable}.\"id\" AND {categoryWhere})";
				}
			}
			else if (query is NoCategoryQuery noCategoryQuery)
			{
				// With IncludeHidden, any category row at all counts, so items that have any
				// category are excluded.
				if (noCategoryQuery.IncludeHidden) return $"\"id\" NOT IN (SELECT \"id\" FROM {categoryNamesTable} WHERE {indexTable}.\"id\" = {categoryNamesTable}.\"id\")";

				// Category rows whose name matches the X'00' prefix pattern are ignored, as are
				// the IgnoredNames. An item passes if it has no other category.
				if (noCategoryQuery.IgnoredNames!=null && noCategoryQuery.IgnoredNames.Length>0 && ConvertQuery(new NotQuery(new CategoryNameQuery(noCategoryQuery.IgnoredNames))) is RewrittenCondition newQuery) return $"\"id\" NOT IN (SELECT \"id\" FROM {categoryNamesTable} WHERE {indexTable}.\"id\" = {categoryNamesTable}.\"id\" AND {categoryNamesTable}.\"categoryName\" NOT LIKE X'00' || '%' AND {categoryNamesTable}.{newQuery.Where})";
				return $"\"id\" NOT IN (SELECT \"id\" FROM {categoryNamesTable} WHERE {indexTable}.\"id\" = {categoryNamesTable}.\"id\" AND {categoryNamesTable}.\"categoryName\" NOT LIKE X'00' || '%')";
			}
			else if (query is FolderFlagsQuery folderFlagsQuery)
			{
				if (ConvertQuery(folderFlagsQuery) is RewrittenCondition newQuery)
				{
					var where=newQuery.Where;

					// With identifier filtering, the subquery on Folders is also tied to the outer
					// row's "folder" value.
					if (context.UsesIdentifierFiltering) return $"\"folder\" IN (SELECT \"id\" FROM Folders WHERE \"id\"=\"folder\" AND {where})";
					return $"\"folder\" IN (SELECT \"id\" FROM Folders WHERE {where})";
				}
			}
			else if (query is NotQuery notQuery)
			{
				// A negated sync-folder query whose values are exactly {0} becomes a plain
				// comparison on "syncFolder".
				if (notQuery.BaseQuery is SyncFolderIdQuery syncFolderIdQuery && syncFolderIdQuery.Values.SequenceEqual(new ulong[] { 0 })) return "\"syncFolder\" > 0";
			}

			return base.FindCallback(query,context);
		}

		protected override void RemoveOids(object senderContext,string oidList)
		{
			base.RemoveOids(senderContext,oidList);

			using (var command=databaseConnection.CreateCommand())
			{
				// oidList is inserted inside IN (...) as given, so it must already be a
				// comma-separated list of ids.
				command.CommandText=string.Format("DELETE FROM {0} WHERE \"id\" IN ({1})",categoryNamesTable,oidList);
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns last_insert_rowid() for the inserted row. The Replace attribute names the field
		/// used for $categoryNamesTable.
		/// </summary>
		[ExecuteDbCommand("INSERT INTO $categoryNamesTable (\"id\", \"categoryName\") VALUES (@id, @categoryName); SELECT last_insert_rowid()")]
		[Replace("categoryNamesTable")]
		protected partial ulong StoreCategoryName(ulong id,string categoryName);

		[ExecuteDbCommand("SELECT * FROM $categoryNamesTable WHERE \"id\"=@id")]
		[Replace("categoryNamesTable")]
		private partial ITypedDataReader<(ulong Id,string CategoryName)> ReadCategoryNames(ulong id);

		protected Dictionary<string,ulong> LoadCategoryNames(ulong parentId)
		{
			var canCompress=true;

			while (true)
			{
				try
				{
					// Lookups ignore case, so names that differ only in case keep the id of the
					// last row read.
					var categoryNames=new Dictionary<string,ulong>(StringComparer.OrdinalIgnoreCase);
					ReadCategoryNames(parentId).ForEachAndDispose(row => categoryNames[row.CategoryName]=row.Id);
					return categoryNames;
				}
				catch (OutOfMemoryException) when (canCompress)
				{
					// Only one retry is made: the LOH is compacted once and a full collection is
					// forced. A second OutOfMemoryException propagates because the filter is then
					// false.
					canCompress=false;

					System.Runtime.GCSettings.LargeObjectHeapCompactionMode=System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
					GC.Collect();

					continue;
				}
			}
		}

		protected void RemoveCategoryNames(IEnumerable<ulong> ids)
		{
			RemoveDependentItems(categoryNamesTable,ids);
		}
		#endregion
	}
}
