/*
 * Exception signalling a lost server connection, with a resource-supplied message.
 */
using RenriVel.Imap.Base.Properties;

namespace RenriVel.Imap.Base;

public class ConnectionLostException() : Exception(Properties.Resources.LostConnectionWithServer);
