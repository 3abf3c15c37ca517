/*
 * Plain data holder for a command: an action, a server id and untyped application data.
 */
using System;
using RenriVel.Commands;

namespace RenriVel.Protocols.AirSync
{
	internal class AirSyncCommand
	{
		public string Action { get; set; }
		public string ServerId { get; set; }
		public object ApplicationData { get; set; }
	}
}
