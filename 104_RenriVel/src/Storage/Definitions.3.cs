using System;

namespace RenriVel.Storage
{
	namespace Application
	{

		/// <summary>
		/// Defines possible operations on items that can be performed in collection.
		/// </summary>
		public enum ItemUpdateOperation
		{
			/// <summary>
			/// Item was added.
			/// </summary>
			Add,
			/// <summary>
			/// Item was removed.
			/// </summary>
			Remove,
			/// <summary>
			/// Item was updated.
			/// </summary>
			Update
		}



	}
}
