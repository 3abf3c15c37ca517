namespace RenriVel.Storage.Application
{
	using System;

	using RenriVel.Data;
	using RenriVel.Storage.Data;

	using Diag = System.Diagnostics.Debug;
	using RenriVel.Schedule;

	/// <summary>
	/// Describes basic generic communication item used for communication with contact.
	/// </summary>
	/// <remarks>
	/// Examples of communication items are: e-mail, financial transaction, personal/business engagements etc.
	/// </remarks>
	public interface ICommunicationItem
	{
		/// <summary>
		/// Gets quick information describing contact item.
		/// </summary>
		string Summary { get; }

		/// <summary>
		/// Gets date and time when contact item was related to contact.
		/// </summary>
		DateTime Date { get; }

		/// <summary>
		/// Gets value indicating whether communication item is incoming (message received) or outgoing (message sent).
		/// </summary>
		bool IsIncoming { get; }
	}
}
