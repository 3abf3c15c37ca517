using System;
using RenriVel.Security.Cryptography;
using RenriVel.Mail;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Represents a single repository item used by the static storage repository item.
	/// </summary>
	public interface IMailRepositoryItem : IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem, ICategorizableRepositoryItemInternal
	{
		/// <summary>
		/// Gets the present message envelope.
		/// </summary>
		IMailEnvelope Envelope { get;}
		
		/// <summary>
		/// Gets the message body hierarchy of parts.
		/// </summary>
		IMimePart Structure { get;}
	
		/// <summary>
		/// Gets or sets the state of the message instance.
		/// </summary>
		MailFlags Flags { get;set;}
		
		/// <summary>
		/// Kind of mail item.
		/// </summary>
		MailType Type { get;}
		
		/// <summary>
		/// Gets the size of the complete message.
		/// </summary>
		long Size{ get;}

		/// <summary>
		/// Time the message was received.
		/// </summary>
		DateTime ReceivedDate { get;}
        
		/// <summary>
		/// Times the user last replied to or forwarded the message; these can be set.
		/// </summary>
		DateTime ReplyDate { get;set;}

		DateTime ForwardDate { get;set;}

		/// <summary>
		/// Count of operations performed on the message; read only.
		/// </summary>
		long OperationsPerformed { get;}
		
		/// <summary>
		/// Total time spent editing the message.
		/// </summary>
		TimeSpan EditTime { get;}
		
		/// <summary>
		/// How much of the message has been downloaded from the server.
		/// </summary>
		MailDownloadState DownloadState { get;set;}
	}
}
