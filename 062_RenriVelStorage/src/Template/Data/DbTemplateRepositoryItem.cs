/*
 * Template item whose body and styles come from its repository only when first read. The base
 * constructor passes null for both through the overridden setters. The first read of Body or
 * Styles then calls LoadBodyAndStyles, which fetches both values by Oid in one call and caches
 * them in the fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Template.Data
{
	internal class DbTemplateRepositoryItem : TemplateRepositoryItem
	{
		private readonly DbTemplateRepository repository;
		private string? body;
		private string? styles;

		public DbTemplateRepositoryItem(DbTemplateRepository repository, ulong oid, Guid uniqueId, string name, int priority, bool allowEdit,
			string subject, string fontFamily, int fontSize, bool fontIsBold, bool fontIsItalic, int? textColor, int? backgroundColor, string backgroundImage,
			string to, string cc, string bcc, VersionId version, IEnumerable<ITemplateAttachmentRepositoryItem> attachments, DataSource dataSource,
			int? emSyncPayloadFormatVersion) : base(oid, uniqueId, name, priority, allowEdit, null, null, subject, fontFamily, fontSize,
			fontIsBold, fontIsItalic, textColor, backgroundColor, backgroundImage, to, cc, bcc, version, attachments, dataSource, emSyncPayloadFormatVersion)
		{
			this.repository = repository;
		}

		public override string Body
		{
			get
			{
				// Null means not yet loaded. Assigning null later makes the next read load again,
				// which replaces both body and styles.
				if (body is null)
					LoadBodyAndStyles();
					
				return body;
			}
			set => body = value;
		}

		public override string Styles
		{
			get
			{
				if (styles is null)
					LoadBodyAndStyles();
					
				return styles;
			}
			set => styles = value;
		}

		/// <summary>
		/// MemberNotNull tells the compiler that both fields are non-null after this call, so the
		/// getters can return them directly.
		/// </summary>
		[MemberNotNull(nameof(body), nameof(styles))]
		private void LoadBodyAndStyles()
		{
			(string Body, string Styles) result = repository.LoadBodyAndStyles(Oid) ?? (string.Empty, string.Empty);
			body = result.Body;
			styles = result.Styles;
		}
	}
}
