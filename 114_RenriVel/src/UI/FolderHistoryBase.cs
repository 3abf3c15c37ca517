/*
 * Keeps, for each folder type, a most-recent-first list of folders used as move or copy targets,
 * and stores it in settings as text. The constructor subscribes the instance to its own
 * HistoryChanged event, so every change that raises the event rewrites the whole map to
 * MoveToFolderHistory or CopyToFolderHistory, chosen by folderHistoryType. The text form is
 * TypeName[path;path];TypeName[...]; where backslash, semicolon and both brackets inside a path
 * are escaped with a backslash. Reading a list prunes it first and saves again if anything was
 * removed.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using RenriVel.Storage.Application;
using RenriVel.Settings;

namespace RenriVel.UI
{
	public class FolderHistoryBase
	{
		public enum FolderHistoryType
		{
			Move,
			Copy,
		}

		/// <summary>
		/// Upper bound on entries kept per folder type, enforced only when Prune runs.
		/// </summary>
		protected readonly int maxCount;
		protected readonly FolderHistoryType folderHistoryType;
		protected readonly Settings.Settings settings;
		protected readonly AccountManager accountManager;

		public event EventHandler HistoryChanged;

		/// <summary>
		/// When a subclass returns true, each save also calls settings.ForceSave right after the
		/// history string is assigned.
		/// </summary>
		protected virtual bool ForceSave => false;

		/// <summary>
		/// Index 0 of each list is the most recently used folder; Prune trims from the end.
		/// </summary>
		protected Dictionary<FolderType, List<Folder>> history = new Dictionary<FolderType, List<Folder>>();

		public FolderHistoryBase(int maxCount, Settings.Settings settings, AccountManager accountManager, FolderHistoryType folderHistoryType)
		{
			this.maxCount = maxCount;
			this.settings = settings;
			this.folderHistoryType = folderHistoryType;
			this.accountManager = accountManager;

			HistoryChanged += FolderHistory_HistoryChanged;
		}

		private void FolderHistory_HistoryChanged(object sender, EventArgs e)
		{
			SerializeAndSave();
		}

		protected virtual void OnHistoryChanged()
		{
			HistoryChanged?.Invoke(this, EventArgs.Empty);
		}

		public static Dictionary<FolderType, List<Folder>> DeserializeFoldersWithType(string serialized, AccountManager accountManager)
		{
			var result = new Dictionary<FolderType, List<Folder>>();
			ReadOnlySpan<char> serializedSpan = serialized.AsSpan();

			int i = 0;
			// Each pass reads one TypeName[...] group; a name before the bracket that is empty or
			// unknown, or a group with no closing bracket found, ends parsing and keeps the groups
			// already read.
			while (i < serialized.Length)
			{
				// Skips the single semicolon that follows each closing bracket.
				if (serializedSpan[i] == ';')
				{
					i++;
				}

				var part = serializedSpan.Slice(i);

				int ob = part.FindUnescaped('[');
				if (ob <= 0)
				{
					break;
				}

				if (!Enum.TryParse(part.Slice(0, ob).ToString(), out FolderType type))
				{
					break;
				}

				var cb = part.FindUnescaped(']');

				if (cb == -1)
				{
					break;
				}

				result[type] = DeserializeHistory(part.Slice(ob + 1, cb - ob - 1), accountManager);

				// cb is relative to part, so adding cb + 1 moves i past the closing bracket.
				i += cb + 1;
			}

			return result;
		}

		protected virtual void Deserialize(string serialized)
		{
			history = DeserializeFoldersWithType(serialized, accountManager);
		}

		private static List<Folder> DeserializeHistory(ReadOnlySpan<char> serialized, AccountManager accountManager)
		{
			var list = new List<Folder>();

			int i = 0;
			while (i < serialized.Length)
			{
				var part = serialized.Slice(i);

				var semicolon = part.FindUnescaped(';');
				if (semicolon == -1)
				{
					semicolon = part.Length;
				}

				// Empty segments, such as a leading semicolon written when the first folder was
				// skipped on save, add nothing.
				if (semicolon > 0)
				{
					// Backslash pairs are undone last, so an escaped backslash is not read as the
					// start of another escape.
					string path = part.Slice(0, semicolon).ToString().Replace("\\;", ";").Replace("\\[", "[").Replace("\\]", "]").Replace("\\\\", "\\");
					Folder folder = accountManager.GetFolder(path);
					// Paths that GetFolder cannot resolve are dropped silently.
					if (folder is not null)
					{
						list.Add(folder);
					}
				}

				i += semicolon + 1;
			}

			return list;
		}

		public static string SerializeFoldersWithType(Dictionary<FolderType, List<Folder>> folders)
		{
			var sb = StringBuilderCache.Acquire();

			foreach (var type in folders.Keys)
			{
				sb.Append(type.ToString());
				sb.Append('[');

				for (int i = 0; i < folders[type].Count; i++)
				{
					var folder = folders[type][i];
					if (!folder.IsGhost)
					{
						if (folder.Path is not null)
						{
							// The separator depends on the index, not on whether anything was
							// written yet, so skipped folders can leave empty segments that the
							// reader ignores.
							if (i > 0)
							{
								sb.Append(';');
							}
							// Backslashes are doubled first so the escapes added afterwards are
							// not doubled too.
							sb.Append(folder.Path.Replace("\\", "\\\\").Replace(";", "\\;").Replace("[", "\\[").Replace("]", "\\]"));
						}
					}
				}

				sb.Append("];");
			}

			return StringBuilderCache.GetStringAndRelease(sb);
		}

		protected void SerializeAndSave()
		{
			if (folderHistoryType == FolderHistoryType.Move)
			{
				settings.MoveToFolderHistory = SerializeFoldersWithType(history);
			}
			else if (folderHistoryType == FolderHistoryType.Copy)
			{
				settings.CopyToFolderHistory = SerializeFoldersWithType(history);
			}
			else
			{
				// Only Move and Copy have a settings property to write to.
				throw new ArgumentOutOfRangeException(nameof(folderHistoryType));
			}

			if (ForceSave)
			{
				settings.ForceSave();
			}
		}

		/// <summary>
		/// Prunes ghosts and too big histories
		/// </summary>
		/// <param name="folderType">Folder type</param>
		/// <param name="history">History</param>
		protected bool Prune(FolderType folderType, List<Folder> history)
		{
			var changed = false;

			// Walks backwards so RemoveAt does not shift entries still to be visited; the type
			// test keeps a folder only if its flags share a bit with folderType.
			for (int i = history.Count - 1; i >= 0; i--)
			{
				Folder folder = history[i];
				if (folder.IsGhost || (folder.Type & folderType) == 0) //does not have the same type
				{
					changed = true;
					history.RemoveAt(i);
				}
			}

			// Drops the oldest entries from the end; with maxCount 5 and 7 entries, indices 6 and
			// then 5 go.
			while (history.Count > maxCount)
			{
				history.RemoveAt(history.Count - 1);
				changed = true;
			}

			return changed;
		}

		public bool Any(FolderType type)
		{
			return history.ContainsKey(type) && history[type].Count > 0;
		}

		public IEnumerable<Folder> GetFolderHistory(FolderType folderType)
		{
			if (history.TryGetValue(folderType, out List<Folder> list))
			{
				if (Prune(folderType, list)) //pruned
				{
					OnHistoryChanged();
				}

				// Returns the stored list itself, so callers see later changes.
				return list;
			}

			return Array.Empty<Folder>();
		}

		public virtual void AddOrMoveToTop(FolderType folderType, Folder folder)
		{
			if (!history.ContainsKey(folderType))
			{
				history[folderType] = new List<Folder>(); //history for this folder type does not exist, create it
			}

			if (AddOrMoveToTop(history[folderType], folder))
			{
				OnHistoryChanged();
			}
		}

		/// <summary>
		/// Returns true if some change happened
		/// </summary>
		/// <param name="history">History</param>
		/// <param name="folder">Folder</param>
		/// <returns>True if some change happened</returns>
		protected bool AddOrMoveToTop(List<Folder> history, Folder folder)
		{
			var index = history.IndexOf(folder);

			if (index >= 0)
			{
				// A folder already at index 0 counts as no change, so nothing is saved.
				if (index > 0)
				{
					history.RemoveAt(index);
					history.Insert(0, folder);
					return true;
				}
			}
			else
			{
				history.Insert(0, folder);
				return true;
			}

			return false;
		}
	}
}
