/*
 * Imports an mbox mail file and reads its Thunderbird Mork summary, when one exists, for the
 * message count and per-message keywords. The constructor parses the summary, skipping the listed
 * scopes and kinds, and walks every table. Keywords are saved in a map keyed by message ID.
 * AddAdditionalDataToItem then adds them to each imported mail as category names.
 */
using RenriVel.Import.Mbox;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;

namespace RenriVel.Import.Thunderbird
{
	internal class ThunderbirdMailImport : MboxImport
	{
		/// <summary>
		/// Read from the summary's numMsgs cell; stays 0 when there is no summary.
		/// </summary>
		private int mailsCount;
	
		public int MailsCount => mailsCount; 

		/// <summary>
		/// Maps a Message-ID string to the keyword names from that message's summary row.
		/// </summary>
		private Dictionary<string, List<string>> categories = new Dictionary<string, List<string>>();

		public ThunderbirdMailImport(string file, string mailSumaryFile) 
			: base(file)
		{
			if (File.Exists(mailSumaryFile))
			{
				var morkParser = new MorkParser(mailSumaryFile);
				var parseResult = morkParser.ParseWithIgnore(
					"ns:msg:db:row:scope:ops:all",
					"ns:msg:db:table:kind:ops",
					"ns:msg:db:table:kind:msgs",
					"ns:msg:db:table:kind:thread",
					"ns:msg:db:table:kind:allthreads",
					"ns:msg:db:row:scope:threads:all");

				// Shared by all tables, so a row that appears in more than one table is handled
				// only once.
				var processedRows = new List<Row>();
				foreach (var table in parseResult.Tables)
				{
					loadFromMorkTable(table, processedRows);
				}
			}
		}

		private void loadFromMorkTable(Table table, List<Row> processedRows)
		{
			foreach (var metaTable in table.MetaTables)
			{
				foreach (var cell in metaTable.Cells)
				{
					//This is delete folder, just skip it
					if (cell.ResolvedColumn == "k" && cell.ResolvedValue == "ns:msg:db:table:kind:deleted")
					{
						// Returning here skips all rows of this table, not just the rest of the
						// meta cells.
						return;
					}
				}
			}

			foreach (var row in table.Rows)
			{
				if (!processedRows.Contains(row))
				{
					processedRows.Add(row);

					//Let see if this is a row with values or just an reference to other row with values
					if (row.Cells.Count != 1)
					{
						//Lets try to extract infos
						if (row.Id.Scope == "ns:msg:db:row:scope:dbfolderinfo:all")
						{
							var cell = row.GetCellByName("numMsgs");
							if (cell != null)
								int.TryParse(cell.ResolvedValue, System.Globalization.NumberStyles.HexNumber, null, out mailsCount);

							cell = row.GetCellByName("expungedBytes");
							if (cell != null)
								int.TryParse(cell.ResolvedValue, System.Globalization.NumberStyles.HexNumber, null, out expungedBytes);
						}
						else if (row.Id.Scope == "ns:msg:db:row:scope:msgs:all")
						{
							string messageId = row.GetCellByName("message-id")?.ResolvedValue;
							string keywords = row.GetCellByName("keywords")?.ResolvedValue;
							
							if (messageId != null && !string.IsNullOrEmpty(keywords))
							{
								// Keywords are space-separated with underscores standing for
								// spaces, e.g. "$label1 my_tag" gives "$label1" and "my tag". A
								// later row with the same ID replaces the earlier list.
								categories[messageId] = keywords.Split(" ").Select(k => k.Replace("_", " ")).ToList();
							}
						}
					}
				}
			}
		}

		protected override void AddAdditionalDataToItem(MailItem mi)
		{
			// Looked up by the envelope's Message-ID text; mails with no matching summary row get
			// no categories.
			if(categories.TryGetValue(mi.Envelope.MessageId.ToString(), out var names))
			{
				mi.CategoryNames.UnionWith(names);
			}
		}
	}
}
