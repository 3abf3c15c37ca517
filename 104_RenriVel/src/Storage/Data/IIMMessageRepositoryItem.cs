using System;
using RenriVel.Contact;
using RenriVel.IM;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents the logged information about an instant message object.
	/// </summary>
	public interface IIMMessageRepositoryItem : IRepositoryItemWithAccount
	{
		/// <summary>
		/// Gets the unique id of the associated instant message contact associated with this message.
		/// </summary>
		ulong UserIMId { get;}

		/// <summary>
		/// Gets the type of the associated instant message protocol.
		/// </summary>
		IMType IMType { get;}

		/// <summary>
		/// Gets the user unique identifer the message was logged for or from.
		/// </summary>
		string UserUIN { get; }

		/// <summary>
		/// Gets the flags that determines the state of the item.
		/// </summary>
		IMFlags Flags { get; set; }
		
		/// <summary>
		/// Messsage type (normal,groupchat,headline,error).
		/// </summary>
		MessageType Type { get; set; }
		
		/// <summary>
		/// Sending time.
		/// </summary>
		DateTime Time { get; }
		
		/// <summary>
		/// Message thread ID.
		/// </summary>
		string Thread { get; set; }

		/// <summary>
		/// Subject of the message, where the protocol has one.
		/// </summary>
		string Subject { get; set; }

		/// <summary>
		/// Text of message.
		/// </summary>
		string Message { get; set; }

		/// <summary>
		/// Oid of the chat folder that holds the message.
		/// </summary>
		ulong FolderId { get; set; }

		/// <summary>
		/// The protocol's id of the message (the chat lists find a message by it).
		/// </summary>
		string UniqueId { get; }

		/// <summary>
		/// Replies count and subscription of the thread the message starts; null for other messages.
		/// </summary>
		ThreadInfo ThreadInfo { get; set; }
	}
}
