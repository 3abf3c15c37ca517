/*
 * Carries one sync command's action name, server id and untyped application data.
 */
using System;

namespace RenriVel.Protocols.AirSync
{
	class AirSyncCommand
	{
		public string Action { get; set; }
		public string ServerId { get; set; }
		public Object ApplicationData { get; set; }
	}
}
