/*
 * Finds local calendars under the user's Library "Calendars" folder and imports their .ics event
 * files into an event target. GetFolders scans once and caches a tree whose placeholder root holds
 * one child per accepted calendar, each pointing at that calendar's Events directory.
 * GetCountEstimate and Import count .ics files over selected folders into totalCount. Import then
 * walks the same tree, mirrors each branch that holds a selection as an event folder in the
 * target, and hands each selected folder's files to the ICS importer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using System.Diagnostics;
using System.Linq;
using System.Threading;

using Foundation;

using RenriVel.Logging;

using RenriVel.Storage.Application;

namespace RenriVel.Import.MailApp
{
	public class CalendarImporter : Importer, IImporterWithFolders
	{
		/// <summary>
		/// Cached result of GetFolders, so selection flags set on its folders are still seen by
		/// later counting and importing.
		/// </summary>
		private MailAppImportFolder dummyRootImportFolder;
		long alreadyDone;
		/// <summary>
		/// -1 marks the count as not yet computed; once filled in, it is never recomputed.
		/// </summary>
		long totalCount = -1;
		
		public CalendarImporter ()
		{
		}

		/// <summary>
		/// The first call fixes the count from the Import flags at that moment; later selection
		/// changes do not alter the cached value.
		/// </summary>
		public override long GetCountEstimate()
		{
			if (totalCount < 0) {
				return totalCount = CalculateTotalCount((MailAppImportFolder)GetFolders());
			}
			return totalCount;
		}
		
		public IImportFolder GetFolders()
		{
			if (dummyRootImportFolder != null) {
				return dummyRootImportFolder;
			}
			// The path of each calendar's Events subfolder is recorded without checking that it
			// exists; ImportFolder checks it later.
			string calendarFolders = Path.Combine(MailAppImporter.GetLibraryFolder(), "Calendars");
			
			Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Looking up for calendar folders", "MAILAPP");
			
			List<IImportFolder> rootCalendars = new List<IImportFolder>();
			if (Directory.Exists(calendarFolders))
			{
				try
				{
					var directories = Directory.GetDirectories(calendarFolders, "*.calendar");
					
					foreach (var directory in directories)
					{
						string infoPath = Path.Combine(directory, "Info.plist");
						
						if (File.Exists(infoPath))
						{
							Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Reading calendar info from '" + infoPath + "'", "MAILAPP");
							
							try
							{
								var format = NSPropertyListFormat.Xml;
								NSError error = null;
								
								var stream = new NSInputStream(infoPath);
								stream.Open();

								// A parse error or a root that is not a dictionary skips the
								// calendar without logging it.
								var obj = NSPropertyListSerialization.PropertyListWithStream(stream, NSPropertyListReadOptions.MutableContainersAndLeaves, ref format, out error);
								
								if (error == null && obj is NSDictionary)
								{
									var dict = (NSDictionary)obj;
									NSObject tempObj;

									dict.TryGetValue(new NSString("Type"), out tempObj);
									NSObject isNaturalLanguageSuggestedEventCalendar;
									dict.TryGetValue(new NSString("IsNaturalLanguageSuggestedEventCalendar"), out isNaturalLanguageSuggestedEventCalendar);
									NSObject isSuggestedEventCalendar;
									dict.TryGetValue(new NSString("IsSuggestedEventCalendar"), out isSuggestedEventCalendar);
									NSObject key;
									dict.TryGetValue(new NSString("Key"), out key);
									NSObject title;
									dict.TryGetValue(new NSString("Title"), out title);

									// A calendar is accepted only when Type equals "local",
									// ignoring case, and each suggestion flag is either absent or
									// a false NSNumber. Example: Type "Local" with no flags is
									// accepted, but IsSuggestedEventCalendar set to true rejects
									// it.
									if (tempObj is NSString && tempObj.ToString().ToLower() == "local")
									{
										if (isNaturalLanguageSuggestedEventCalendar == null || (isNaturalLanguageSuggestedEventCalendar is NSNumber && !((NSNumber)isNaturalLanguageSuggestedEventCalendar).BoolValue))
										{
											if (isSuggestedEventCalendar == null || (isSuggestedEventCalendar is NSNumber && !((NSNumber)isSuggestedEventCalendar).BoolValue))
											{
												Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "Local calendar found in '" + directory + "'", "MAILAPP");
												
												rootCalendars.Add(new MailAppImportFolder(
													title.ToString(),
													Path.Combine(directory, "Events"),
													FolderType.Event
												));
												
												// Closes the stream here because continue skips the
												// Close after this block.
												stream.Close();
												continue;										
											}
										}
									}
									Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, "No local calendar in '" + directory + "'", "MAILAPP");
								}
								stream.Close();
							} catch (Exception e) {
								Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, e.ToString(), "MAILAPP");
							}
						} else {
							Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Calendar info '" + infoPath + "' not found", "MAILAPP");
						}
					}
				} catch (Exception e) {
					Trace.WriteLineIf(TraceSwitches.Import.TraceVerbose, e.ToString(), "MAILAPP");
				}
			}
			// Built even when no calendar was found, so callers always get a non-null root.
			dummyRootImportFolder = new MailAppImportFolder(
				"dummy",
				"dummy",
				rootCalendars,
				FolderType.Event
			);
			return dummyRootImportFolder;
		}

		/// <summary>
		/// Counts .ics files directly in a selected folder's directory and recurses into its
		/// subfolders. An unselected folder contributes nothing, and its subfolders are not
		/// visited. Example: a selected root with two selected calendars holding 3 and 4 files
		/// gives 7.
		/// </summary>
		private int CalculateTotalCount(MailAppImportFolder folder)
		{
			int count = 0;

			if (folder.Import) {
				var dir = new DirectoryInfo(folder.PhysicalPath);
				if (dir.Exists) {
					count += dir.GetFiles("*.ics").Length;
				}
				var subfolders = folder.GetSubfolders();
				foreach (var subfolder in subfolders) {
					count += CalculateTotalCount((MailAppImportFolder)subfolder);
				}
			}
			return count;
		}

		public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
		{
			Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Before calendar import", "MAILAPP");

			var importFolder = (MailAppImportFolder)GetFolders();

			alreadyDone = 0;
			
			if (totalCount == -1) {
				totalCount = CalculateTotalCount(importFolder);
			}
			
			var rootDestinationFolder = target.GetTargetFolder(FolderType.Event);
			
			if (rootDestinationFolder != null)
			{
				ImportFolder(cancellationToken, progress, importFolder, rootDestinationFolder);
			}
			
			Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "After calendar import", "MAILAPP");
		}
		
		/// <summary>
		/// Cancellation is checked before each folder and again after each child returns.
		/// </summary>
		private void ImportFolder(CancellationToken cancellationToken, IImportProgress progress, MailAppImportFolder importFolder, Folder destinationFolder)
		{
			if (cancellationToken.IsCancellationRequested) {
				throw new OperationCanceledException();
			}

			if (importFolder.Import)
			{
				Trace.WriteLineIf (TraceSwitches.Import.TraceVerbose, "Importing folder " + importFolder.DisplayName, "MAILAPP");
				
				var physicalFolder = new DirectoryInfo(importFolder.PhysicalPath);

				if (physicalFolder.Exists)
				{
					// Only files directly in the folder are imported. Each folder gets its own
					// IcsImport, with progress wrapped in an ImportProgressChain that is given the
					// run offset, the overall total and this folder's file count.
					var events = physicalFolder.GetFiles("*.ics").Select(f => f.FullName);
					
					var eventImport = new RenriVel.Import.Ics.IcsImport(events);
					
					eventImport.Import(cancellationToken, new ImportTargetFolder(destinationFolder), new ImportProgressChain(progress, this.alreadyDone, this.totalCount, events.Count ()));
				}
			}

			foreach(var subFolder in importFolder.GetSubfolders())
			{
				// An unselected folder still gets a destination subfolder when a descendant is
				// selected, so the target keeps the source hierarchy.
				if (ContainsSomeSelectedFolders(subFolder))
				{
					var subDestinationFolder = destinationFolder.CreateFolder(
						FolderType.Event, 
						subFolder.DisplayName
					);
					
					ImportFolder(cancellationToken, progress, (MailAppImportFolder)subFolder, subDestinationFolder);
					if (cancellationToken.IsCancellationRequested) {
						throw new OperationCanceledException();
					}
				}
			}
		}
		
		/// <summary>
		/// Returns true if the supplied directory is selected, or if any of
		/// its children (recursive) are selected.
		/// </summary>
		private static bool ContainsSomeSelectedFolders(IImportFolder directory)
		{
			if (directory == null) {
				return false;
			}
			if (directory.Import) {
				return true;
			}
			return directory.GetSubfolders().Any(ContainsSomeSelectedFolders);
		}
	}
}
