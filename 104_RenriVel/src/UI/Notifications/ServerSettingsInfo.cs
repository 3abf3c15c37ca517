/*
 * Bundles an XML settings document with the import flag to use for it, and wraps that bundle in
 * event arguments so it can travel through an event.
 */
using System;
using System.Xml;
using RenriVel.Settings;

namespace RenriVel.UI.Notifications
{
	public class ServerSettingsInfo
	{
		public XmlDocument XmlDoc { get; set; }

        public SettingImport ImportFlag { get; set; }

        public ServerSettingsInfo(XmlDocument xmlDoc, SettingImport importFlag)
		{
			XmlDoc = xmlDoc;
            ImportFlag = importFlag;
		}
	}

	#region ServerSettingsInfoEventArgs

	public class ServerSettingsInfoEventArgs : EventArgs
	{
		#region Properties

		/// <summary>
		/// Set only by the constructor.
		/// </summary>
		public ServerSettingsInfo ServerSettingsInfo { get; private set; }

		#endregion

		public ServerSettingsInfoEventArgs(ServerSettingsInfo serverSettingsInfo)
		{
			ServerSettingsInfo = serverSettingsInfo;
		}
	}

	#endregion
}
