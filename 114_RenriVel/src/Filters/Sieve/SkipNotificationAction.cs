/*
 * Sieve action whose Perform changes no folders; it is printed as skip-notification.
 */
using System;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.Utils;

namespace RenriVel.Filters.Sieve
{
	class SkipNotificationAction : ISieveAction
	{
		public void Perform(Func<string, Folder> getFolderByPath)
		{
			
		}

		public override string ToString()
		{
			return "skip-notification";
		}
	}
}
