/*
 * Jabber protocol code calls into its host through this interface. It reads the host's settings
 * (trace verbosity, auto-accepting incoming files and their directory), asks for status text and a
 * data-form UI for registration, and hands new contacts over to be added and shown. File transfers
 * are created, started with a DoWorkEventHandler and looked up by a string id. Notifications go to
 * the host with their account.
 */
using System.ComponentModel;
using System;
using RenriVel.Accounts;
using jabber.protocol.x;
using RenriVel.IM;
using jabber.protocol.iq;
using jabber.client;
using RenriVel.Contact;
using jabber.protocol.client;

namespace RenriVel.Protocols.Jabber
{
	public interface IJabberInteractionController : IInteractionController
	{
		bool XMPPTraceVerbose { get; }
		bool AutoAcceptIncomingFiles { get; }
		string IncomingFilesDir { get; }

		string GetDefaultIMStatusText(OnlineStatus status);

		IXDataUI CreateXDataUI(Register r);

		void AddContactAndShow(ContactIM contactIM, JabberAccount account, RosterManager rosterManager, Presence presencePacket);
		string MimeTypeFromExtension(string extension);
		string GenerateFilePath(string directory, string baseName, int maxDigits);
		void StartIncomingFileTransfer(IIMAccount account, string name, string fileName, int size, string id, string description, string to, DoWorkEventHandler workHandler);
		void StartOutgoingFileTransfer(string id, DoWorkEventHandler workHandler);
		void StartOutgoingFileTransfer(string name, string fileName, int size, DoWorkEventHandler workHandler);

		IMFileTransfer AddNewOutgoingFileTransfer(IIMAccount account, string name, string fileName, int size, string id, string description, string to);

		IMFileTransfer GetFileTransfer(string id);

		void OnIncomingTransferRequested(FileTransferRequestEventArgs e);

		void Notify(object notification, IAccount account);

		/// <summary>
		/// SafeBeginInvoke returns an IAsyncResult without waiting, while SafeInvoke returns the
		/// delegate's result.
		/// </summary>
		IAsyncResult SafeBeginInvoke(Delegate method, params object[] parameters);
		object SafeInvoke(Delegate method, params object[] parameters);
	}
}
