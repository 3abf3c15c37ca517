using System;
using RenriVel.Schedule;
using RenriVel.Schedule.Freebusy;
using RenriVel.Schedule.Itip;
using RenriVel.Storage.Application;


namespace RenriVel.Accounts {
	/// <summary>
	/// An account that implements this interface supports scheduling operations
	/// like sending invitations and can receive free/busy information from
	/// other calendar users.
	/// </summary>
	public interface ISchedulingAccount : IAccountWithFolder, IAccount {
		/// <summary>
		/// Gets the display name of user that owns this account.
		/// </summary>
		string UserDisplayName { get; }

		/// <summary>
		/// Gets an array of URIs representing all email addresses
		/// associated with this account.
		/// </summary>
		Uri[] UserAddresses { get; }

		/// <summary>
		/// Gets a URI representing the email address the account uses to send emails.
		/// </summary>
		Uri SentByAddress { get; }

		/// <summary>
		/// Returns a <see cref="IFreebusyInfo"/> implementation containing
		/// free/busy datetime for specified calendar users.
		/// </summary>
		/// <param name="attendees">
		/// The calendar users to retrieve free/busy information for
		/// as an array of <see cref="Uri"/>s.
		/// </param>
		/// <returns>
		/// A <see cref="IFreebusyInfo"/> that contains the free/busy
		/// datetime values of the specified users or null if no results
		/// are available.
		/// </returns>
		IFreebusyInfo GetFreebusyInfo( params Uri[] attendees );

		/// <summary>
		/// Checks if the account can perform the specified action. This method can also be used to
		/// check if an account supports a specific method.
		/// </summary>
		/// <param name="scheduleObject">A <see cref="IScheduleObject"/> to perform the action on.</param>
		/// <param name="newObject">
		/// True if the scheduling object is new (i.e. just created in the UI),
		/// otherwise false.
		/// </param>
		/// <param name="action">
		/// An <see cref="ItipAction"/> specifying the action to perform on the item.
		/// </param>
		/// <returns>
		/// True if the account can perform the specified action on the schedule object,
		/// otherwise false.
		/// </returns>
		bool CanSchedule( IScheduleObject scheduleObject, bool newObject, ItipAction action );

		/// <summary>
		/// Perform scheduling on the specified schedule object. This method
		/// requests user input when necessary.
		/// </summary>
		/// <param name="scheduleObject">A <see cref="IScheduleObject"/> to perform the action on.</param>
		/// <param name="newObject">
		/// True if the scheduling object is new (i.e. just created in the UI),
		/// otherwise false.
		/// </param>
		/// <param name="action">
		/// A <see cref="ItipAction"/> specifying the action the account should perform.
		/// </param>
		/// <param name="context">An optionally passed <see cref="ItipContext"/>.</param>
		/// <param name="showUI">False if no UI should be shown for creating messages, otherwise true.</param>
		void PerformScheduling( IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, bool showUI );

		/// <summary>
		/// Gets the primary URI of the calendar user that the folder belong to.
		/// </summary>
		/// <param name="scheduleObject">A <see cref="IScheduleObject"/> to query the user for.</param>
		/// <returns>A <see cref="Uri"/> containing the primary address of the user.</returns>
		Uri GetPrimaryUserAddress( IScheduleObject scheduleObject );

		/// <summary>
		/// Gets the primary address of the calendar user that the folder belong to.
		/// </summary>
		/// <param name="folder">A <see cref="Folder"/> to query the user for.</param>
		/// <returns>A <see cref="Uri"/> containing the primary address of the user.</returns>
		Uri GetPrimaryUserAddress( Folder folder );

		/// <summary>
		/// Gets a value indicating whether the account supports invites.
		/// </summary>
		bool SupportsInvites { get; }

		/// <summary>
		/// Gets a value indicating whether the account supports counter proposals.
		/// </summary>
		bool SupportsCounterProposal { get; }

		/// <summary>
		/// Gets a value indicating whether the account supports task delegation.
		/// </summary>
		bool SupportsTaskDelegation { get; }

		/// <summary>
		/// Gets a value indicating whether the account supports attachments on the
		/// scheduling object specified by <paramref name="itemType"/>.
		/// </summary>
		/// <param name="itemType">
		/// The <see cref="FolderType"/> that specifies the type of scheduling
		/// object the account should check support for.
		/// </param>
		/// <returns>
		/// True if the account supports the <see cref="FolderType"/> specified
		/// by <paramref name="itemType"/>, otherwise false.
		/// </returns>
		bool SupportsAttachments( FolderType itemType );
	}
}
