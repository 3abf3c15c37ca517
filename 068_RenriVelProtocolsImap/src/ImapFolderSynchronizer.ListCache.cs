using RenriVel.Collections;
using RenriVel.Imap.Base;
using System.Collections.Generic;

namespace RenriVel.Protocols.Imap
{
	internal partial class ImapFolderSynchronizer
	{
		/// <summary>
		/// The results of the last LIST run, kept between runs so that an unchanged server answer can be recognised;
		/// null until a list operation first stores something.
		/// </summary>
		private ListCache? listCache;

		/// <summary>
		/// What the last LIST run received and how it asked: the notifications of the main LIST and of the
		/// IceWarp archive, delegated and public folder namespaces, the fake INBOX notification made when the
		/// server listed none, and the LIST options used (XLIST, STATUS in LIST, path, RETURN parameter).
		/// </summary>
		private sealed class ListCache
		{
			public SortedList<ListNotification>? Notifications { get; set; }
			public bool XList { get; set; }
			public bool StatusInList { get; set; }
			public string? ListPath { get; set; }
			public string? ReturnParameter { get; set; }
			public ListNotification? FakeInboxNotification { get; set; }
			public List<ListNotification>? IwArchiveFolders { get; set; }
			public List<ListNotification>? DelegatedAccountFolders { get; set; }
			public List<ListNotification>? IwDelegatedAccountFolders { get; set; }
			public List<ListNotification>? PublicFolders { get; set; }
			public List<ListNotification>? IwPublicFolders { get; set; }
		}
	}
}
