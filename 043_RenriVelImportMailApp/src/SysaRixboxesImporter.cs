/*
 * Reads smart mailbox definitions from a property list under the mail root folder, turns their
 * criteria into search-query text, and creates one search folder for each mailbox the caller has
 * selected. GetFolders parses the file once into a cached dummy root folder, and Import calls it
 * before creating folders from that root's subfolders. ReadMailboxes and ReadMailbox walk the
 * mailbox tree recursively and flatten every nested smart mailbox into one list.
 * ReadMailboxCriteria, ReadCompoundCriterion and ReadCriterion build comma-separated "key: value"
 * terms. Only mailboxes whose criteria must all be satisfied yield a query.
 */
using Foundation;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.IO;
using RenriVel.Logging;
using RenriVel.Import.MailApp.Resources;
using Microsoft.Data.Sqlite;

namespace RenriVel.Import.MailApp
{
	public class SysaRixboxesImporter : Importer, IImporterWithFolders
	{
		/// <summary>
		/// Stays null when there is no mail root, the file is missing, parsing fails or the top
		/// level is not an array, so GetFolders retries the read on each call in those cases.
		/// </summary>
		private MailAppImportFolder dummyRootSmartImportFolder;

		public SysaRixboxesImporter()
		{}

		public IImportFolder GetFolders()
		{
			if (dummyRootSmartImportFolder == null)
				readFolders();
			return dummyRootSmartImportFolder;
		}

		private void readFolders()
		{
			string folder = MailAppImporter.GetMailRootFolder();
			if (folder == null)
				return;
			// Reads <mail root>/MailData/SyncedSysaRixboxes.plist.
			string plistPath = Path.Combine(Path.Combine(folder, "MailData"), "SyncedSysaRixboxes.plist");
			Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Looking up for smart mailboxes data file", "MAILAPP");
			if (File.Exists(plistPath))
			{
				Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Found in '" + plistPath + "'", "MAILAPP");
				try
				{
					NSPropertyListFormat format = NSPropertyListFormat.Xml;
					NSError err = null;
					NSInputStream inputStream = new NSInputStream(plistPath);
					inputStream.Open();

					// When err is set the result is ignored. An exception is logged and swallowed,
					// and the root stays null.
					NSObject obj = NSPropertyListSerialization.PropertyListWithStream(inputStream, NSPropertyListReadOptions.MutableContainersAndLeaves, ref format, out err);

					if (err == null)
					{
						if (obj is NSArray)
						{							
							// ToList runs the lazy iterators here, inside the try, so errors
							// raised while walking the tree are caught below.
							dummyRootSmartImportFolder = new MailAppImportFolder("dummy", "", ReadMailboxes(obj as NSArray).Cast<IImportFolder>().ToList(), FolderType.Mail);
						}
					}
					inputStream.Close();
				}
				catch(Exception ex)
				{
					Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, ex.ToString(), "MAILAPP");
				}
			} 
			else
			{
				Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Not found in '" + plistPath + "'", "MAILAPP");
			}
		}

		private IEnumerable<SysaRixboxImportFolder> ReadMailboxes(NSArray mailboxes)
		{
			// Entries that are not dictionaries are skipped.
			for (nuint i = 0; i < mailboxes.Count; i++)
			{
				var mailbox = mailboxes.GetItem<NSObject>(i) as NSDictionary;
				if (mailbox == null)
					continue;

				foreach (SysaRixboxImportFolder folder in ReadMailbox(mailbox))
				{
					yield return folder;
				}
			}
			yield break;
		}

		private IEnumerable<SysaRixboxImportFolder> ReadMailbox(NSDictionary mailbox)
		{
			string mailboxName = null;
			NSObject mailboxNameO;
			if (mailbox.TryGetValue(new NSString("MailboxName"), out mailboxNameO))
			{
				if (mailboxNameO is NSString)
				{
					mailboxName = mailboxNameO.ToString();
				}
			}
			QueryTextAndFolders query = ReadMailboxCriteria(mailbox);

			// A mailbox with both a name and a query becomes a single leaf, and its children are
			// not read. Otherwise, for example a plain container, its MailboxChildren are searched
			// instead.
			if (query != null && !string.IsNullOrEmpty(mailboxName))
			{
				var folder = new SysaRixboxImportFolder(mailboxName, query);
				yield return folder;
				yield break;
			}

			NSObject mailboxChildrenO;
			if (mailbox.TryGetValue(new NSString("MailboxChildren"), out mailboxChildrenO))
			{
				if (mailboxChildrenO is NSArray)
				{
					foreach (SysaRixboxImportFolder folder in ReadMailboxes((NSArray)mailboxChildrenO))
					{
						yield return folder;
					}
				}
			}
		}

		/// <summary>
		/// Returns null unless MailboxAllCriteriaMustBeSatisfied is an NSNumber holding true, and a
		/// missing key counts as false. As a result, mailboxes that match on any criterion are
		/// skipped.
		/// </summary>
		private QueryTextAndFolders ReadMailboxCriteria(NSDictionary mailbox)
		{
			bool mailboxAllCriteriaMustBeSatisfied = false;
			NSObject mailboxAllCriteriaMustBeSatisfiedO;
			if (mailbox.TryGetValue(new NSString("MailboxAllCriteriaMustBeSatisfied"), out mailboxAllCriteriaMustBeSatisfiedO))
			{
				if (mailboxAllCriteriaMustBeSatisfiedO is NSNumber)
				{
					mailboxAllCriteriaMustBeSatisfied = ((NSNumber)mailboxAllCriteriaMustBeSatisfiedO).BoolValue;
				}
			}

			if (mailboxAllCriteriaMustBeSatisfied == false)
				return null;

			bool searchAllAccounts = true;
			string criteria = null;

			NSObject mailboxCriteriaO;
			if (mailbox.TryGetValue(new NSString("MailboxCriteria"), out mailboxCriteriaO))
			{
				if (mailboxCriteriaO is NSArray)
				{
					NSArray mailboxCriteria = (NSArray)mailboxCriteriaO;
					for (nuint i = 0; i < mailboxCriteria.Count; i++)
					{
						var mailboxCriterion = mailboxCriteria.GetItem<NSObject>(i) as NSDictionary;
						if (mailboxCriterion == null)
							continue;

						NSObject headerO;
						if (mailboxCriterion.TryGetValue(new NSString("Header"), out headerO))
						{
							if (headerO is NSString)
							{
								// Only one Compound entry is expected here: if there are several,
								// the text from the last one wins because criteria is overwritten.
								// Headers not listed here are ignored at this level.
								switch(headerO.ToString())
								{
									case "NotInTrashMailbox":
									case "NotInJunkMailbox":
										searchAllAccounts = false;
										break;
									case "Compound":
										criteria = ReadCompoundCriterion(mailboxCriterion);
										break;
								}
							}
						}
					}

				}
			}

			// The text is empty or null when there is no Compound entry, its own flag is false, or
			// none of its criteria produced text.
			if (string.IsNullOrEmpty(criteria))
				return null;

			QueryTextAndFolders result = new QueryTextAndFolders(criteria, null, true, searchAllAccounts, false);

			return result;
		}

		/// <summary>
		/// Works recursively, since ReadCriterion calls back here for nested Compound entries. It
		/// returns null unless AllCriteriaMustBeSatisfied is true. Otherwise it joins the non-empty
		/// terms with ", ". For example, AnyRecipient "team" followed by Flag MessageIsRead with
		/// IsEqualTo gives "to: team, read: yes".
		/// </summary>
		private string ReadCompoundCriterion(NSDictionary parent)
		{
			bool compoundAllCriteriaMustBeSatisfied = false;
			NSObject compoundAllCriteriaMustBeSatisfiedO;
			if (parent.TryGetValue(new NSString("AllCriteriaMustBeSatisfied"), out compoundAllCriteriaMustBeSatisfiedO))
			{
				if (compoundAllCriteriaMustBeSatisfiedO is NSNumber)
				{
					compoundAllCriteriaMustBeSatisfied = ((NSNumber)compoundAllCriteriaMustBeSatisfiedO).BoolValue;
				}
			}

			// A nested compound with a false flag gives null, and the caller drops it just like an
			// empty term.
			if (compoundAllCriteriaMustBeSatisfied == false)
				return null;

			StringBuilder sb = new StringBuilder();

			NSObject criteriaO;
			if (parent.TryGetValue(new NSString("Criteria"), out criteriaO))
			{
				if (criteriaO is NSArray)
				{
					NSArray criteria = (NSArray)criteriaO;
					for (nuint i = 0; i < criteria.Count; i++)
					{
						var criterion = criteria.GetItem<NSObject>(i) as NSDictionary;
						if (criterion == null)
							continue;
						string query = ReadCriterion(criterion);
						if (!string.IsNullOrEmpty(query))
						{
							if (sb.Length > 0)
								sb.Append(", ");
							sb.Append(query);
						}
					}

				}
			}
			// Empty when Criteria is missing or no criterion produced text.
			return sb.ToString();
		}

		private string ReadCriterion(NSDictionary criterion)
		{
			NSObject headerO;
			if (criterion.TryGetValue(new NSString("Header"), out headerO))
			{
				if (headerO is NSString)
				{
					// Compound is checked before Expression because compound entries carry
					// Criteria instead.
					if (headerO.ToString() == "Compound")
					{
						return ReadCompoundCriterion(criterion);
					}
					NSObject qualifierO;
					criterion.TryGetValue(new NSString("Qualifier"), out qualifierO);
					NSObject expressionO;
					if (criterion.TryGetValue(new NSString("Expression"), out expressionO))
					{
						if (expressionO is NSString)
						{
							switch (headerO.ToString())
							{
								case "AnyRecipient":
									return "to: " + expressionO.ToString();
								case "Flag":
									// Only IsEqualTo gives "yes"; any other or missing qualifier
									// gives "no". For example, MessageIsFlagged with IsNotEqualTo
									// becomes "flag: no".
									string flag = qualifierO != null && qualifierO.ToString() == "IsEqualTo" ? "yes" : "no";
									if (expressionO.ToString() == "MessageIsRead")
										return "read: " + flag;
									if (expressionO.ToString() == "MessageIsFlagged")
										return "flag: " + flag;
									// Any other Flag expression leaves the switch and ends up
									// returning null.
									break;
								// These terms ignore the expression value, but an Expression
								// string must still be present to reach them.
								case "ContainsAttachments":
									return "attachment: yes";
								case "PriorityIsLow":
									return "importance: \"low\"";
								case "PriorityIsNormal":
									return "importance: \"medium\"";
								case "PriorityIsHigh":
									return "importance: \"high\"";
								case "DateReceived":
								case "FlaggedStatus":
								case "AnyAttachment":
								case "InSpecialMailbox":
								case "DateLastViewed":
								case "Account":
								case "SenderIsMemberOfVIPSenders":
								case "NotInASpecialMailbox":
								case "AnyAttachmentType":
									// These headers are recognised but produce no term, so the
									// caller skips them.
									return "";
								default:
									// Unrecognised headers pass through unchanged as "Header:
									// Expression".
									return headerO + ": " + expressionO;
							}
						}
					}
				}
			}
			// Reached when Header or Expression is missing or is not a string.
			return null;
		}

		/// <summary>
		/// Does nothing unless the target can create search folders.
		/// </summary>
		public override void Import(CancellationToken cancellationToken, IImportTarget importTarget, IImportProgress progress)
		{
			var folderTarget = importTarget as IImportTargetSearchFolder;
			if (folderTarget == null)
				return;

			// Loads the folders if needed. A root that is still null means there is nothing to
			// import.
			GetFolders();
			if (dummyRootSmartImportFolder == null)
				return;

			/* Smart folders */
			Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Before import Smart folders", "MAILAPP");
			foreach (IImportFolder folder in dummyRootSmartImportFolder.GetSubfolders())
			{
				var smartFolder = folder as SysaRixboxImportFolder;
				// Import defaults to false, so only folders the caller has switched on are
				// created.
				if (smartFolder != null && smartFolder.Import)
				{
					Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Importing Smart folder " + smartFolder.DisplayName, "MAILAPP");
					folderTarget.CreateSearchFolder(ItemType.Mail, smartFolder.DisplayName, smartFolder.QueryTextAndFolders);
				}
			}
			Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "After import Smart folders", "MAILAPP");
		}
	}

	/// <summary>
	/// Leaf folder that holds one smart mailbox's name and query. It never has subfolders and
	/// always reports the Mail type.
	/// </summary>
	public class SysaRixboxImportFolder : IImportFolder
	{
		public SysaRixboxImportFolder(string folderName, QueryTextAndFolders query)
		{
			DisplayName = folderName;
			QueryTextAndFolders = query;
		}

		public string DisplayName { get; private set; }

		public QueryTextAndFolders QueryTextAndFolders { get; private set; }

		/// <summary>
		/// Selection flag set from outside and read by SysaRixboxesImporter.Import.
		/// </summary>
		public bool Import { get; set; }

		public FolderType FolderType => FolderType.Mail;

		public IEnumerable<IImportFolder> GetSubfolders()
		{
			return new IImportFolder[0];
		}
	}
}
