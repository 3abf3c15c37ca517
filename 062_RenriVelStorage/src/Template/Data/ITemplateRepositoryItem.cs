/*
 * Contract for a stored message template: its identity, editing flag, body and styles, recipients,
 * subject, font and colour settings, priority, version and sync data, and attachments. Every
 * member except UniqueId has a setter.
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Template.Data
{
	public interface ITemplateRepositoryItem : IRepositoryItem
	{
		/// <summary>
		/// This is the only member without a setter; TemplateRepositoryItem assigns it once in its
		/// constructor.
		/// </summary>
		Guid UniqueId { get; }
		string Name { get; set; }
		bool AllowEdit { get; set; }
		string Body { get; set; }
		string Styles { get; set; }
		string To { get; set; }
		string Cc { get; set; }
		string Bcc { get; set; }
		string Subject { get; set; }
		string FontFamily { get; set; }
		int FontSize { get; set; }
		bool FontIsBold { get; set; }
		bool FontIsItalic { get; set; }
		int? TextColor { get; set; }
		int? BackgroundColor { get; set; }
		string? BackgroundImage { get; set; }
		int Priority { get; set; }
		
		VersionId Version { get; set; }
		int? EmSyncPayloadFormatVersion { get; set; }
		DataSource DataSource { get; set; }
		bool IsModifiedOnClient { get; set; }

		IEnumerable<ITemplateAttachmentRepositoryItem> Attachments { get; set; }
	}
}
