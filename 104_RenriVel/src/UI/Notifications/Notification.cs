/*
 * Base notification that pairs any payload object with an optional account and sound file;
 * handlers test Item's type to decide whether they take it.
 */
using System;
using RenriVel.Accounts;

namespace RenriVel.UI.Notifications
{
	public class Notification
	{
		public object Item { get; set; }

		public IAccount Account { get; set; }

		public string SoundFilename { get; set; }

		public Notification(object item, IAccount account = null) : this(item, account, null)
		{
		}

		public Notification(object item, IAccount account, string soundFilename)
		{
			this.Item = item;
			this.Account = account;
			this.SoundFilename = soundFilename;
		}

		public virtual Type ContentType
		{
			// This throws NullReferenceException when Item is null, whereas IsContentOfType
			// returns false in that case.
			get { return Item.GetType(); }
		}

		public virtual bool IsContentOfType(Type type)
		{
			if (this.Item == null)
				return false;

			return this.Item.GetType().IsAssignableFrom(type);
		}

		public override string ToString()
		{
			return $"Item=[{this.Item}], Account=[{Account}]";
		}
	}
}
