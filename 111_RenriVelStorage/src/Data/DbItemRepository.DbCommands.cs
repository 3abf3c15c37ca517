namespace RenriVel.Storage.Data
{
	/// <summary>
	/// The bodies of the [ExecuteDbCommand] methods; their command texts are those of the attributes.
	/// </summary>
	public abstract partial class DbItemRepository<TStorageItem>
	{
		protected partial ulong StoreCategoryName(ulong id,string categoryName)
			=> (ulong)(long)ExecuteDbScalar(null,$"INSERT INTO {categoryNamesTable} (\"id\", \"categoryName\") VALUES (@id, @categoryName); SELECT last_insert_rowid()",("@id",id),("@categoryName",categoryName))!;

		private partial ITypedDataReader<(ulong Id,string CategoryName)> ReadCategoryNames(ulong id)
			=> ExecuteDbReader(null,$"SELECT \"id\", \"categoryName\" FROM {categoryNamesTable} WHERE \"id\"=@id",r => ((ulong)r.GetInt64(0),r.GetString(1)),("@id",id));
	}
}
