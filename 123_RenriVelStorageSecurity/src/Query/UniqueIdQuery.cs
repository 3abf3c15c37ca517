namespace RenriVel.Storage.Security.Query
{
	using System;

	using RenriVel.Storage.Query;

	/// <summary>
	/// Query by unique id.
	/// </summary>
	public class UniqueIdQuery : FieldQuery<string>
	{
		#region Public Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="UniqueIdQuery"/> class.
		/// </summary>
		/// <param name="uniqueId">
		/// The unique Id.
		/// </param>
		public UniqueIdQuery(Guid uniqueId)
			: base("uniqueId", uniqueId.ToString())
		{
		}

		#endregion
    }
}
