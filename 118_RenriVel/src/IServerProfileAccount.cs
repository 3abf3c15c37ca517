/*
 * Server profile editing: flags for whether email, name and avatar can change, a download event,
 * and an async save that returns a bool.
 */
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;

using System;
using System.Threading.Tasks;

namespace RenriVel;

public interface IServerProfileAccount : IAccount
{
	bool CanEditEmail { get; }
	bool CanEditName  { get; }
	bool CanEditAvatar{ get; }
	event EventHandler<Profile> ProfileDownloaded;
	
	Task<bool> SetProfile(Profile profile);
}
