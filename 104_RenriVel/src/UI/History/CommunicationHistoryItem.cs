/*
 * Holds one immutable communication-history entry (icon, date, message, direction, type and IM
 * type) together with the object it was built from. Two entries count as equal when they wrap
 * equal underlying objects.
 */
using System;
using System.Drawing;

using RenriVel.Contact;

namespace RenriVel.UI.History
{
	public class CommunicationHistoryItem
	{
		private Image icon;
		private DateTime date;
		private string message;
		private HistoryItemDirection direction;
		private CommunicationHistoryItemType type;
		private IMType imType;

		/// <summary>
		/// Public field that also backs the Object property; Equals and GetHashCode depend on it.
		/// </summary>
		public object underlyingObject;

		/// <summary>
		/// For entries without an IM type; it passes IMType.Unknown to the full constructor.
		/// </summary>
		public CommunicationHistoryItem(Image icon, DateTime date, string message, HistoryItemDirection direction, CommunicationHistoryItemType type, object obj)
			:this(icon, date, message, direction, type, IMType.Unknown, obj)
		{
		}

		public CommunicationHistoryItem(Image icon, DateTime date, string message, HistoryItemDirection direction, CommunicationHistoryItemType type, IMType imtype, object obj)
		{
			this.date = date;
			this.message = message;
			this.direction = direction;
			this.type = type;
			this.imType = imtype;

			this.underlyingObject = obj;
			this.icon = icon;
		}

		public System.Drawing.Image Icon
		{
			get
			{
				return this.icon;
			}
		}

		public DateTime Date
		{
			get 
			{
				return this.date;
			}
		}

		public string Message
		{
			get 
			{
				return this.message;
			}
		}
		
		public HistoryItemDirection Direction
		{
			get 
			{
				return this.direction;
			}
		}

		public CommunicationHistoryItemType Type
		{
			get 
			{
				return this.type;
			}
		}

		public IMType IMType
		{
			get 
			{
				return this.imType;
			}
		}

		public object Object
		{
			get
			{
				return this.underlyingObject;
			}
		}

		/// <summary>
		/// Icon, date, message and the other fields are ignored, so two entries for the same
		/// underlying object are equal even if their text differs.
		/// </summary>
		public override bool Equals(object obj)
		{
			CommunicationHistoryItem other = obj as CommunicationHistoryItem;

			if (other == null)
				return false;

			return object.Equals(this.Object, other.Object);
		}

		/// <summary>
		/// Uses the underlying object's hash to match Equals; when there is no underlying object,
		/// it falls back to the default object hash.
		/// </summary>
		public override int GetHashCode()
		{
			if (this.Object != null)
				return this.Object.GetHashCode();

			return base.GetHashCode();
		}
	}
}
