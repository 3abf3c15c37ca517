/*
 * Holds a device's identifying strings and writes them as a DeviceInformation element in the
 * "Settings:" namespace, with a Set child holding one element for each property that is not null.
 * DeviceID and DeviceType are never written by WriteTo.
 */
using System;
using System.Xml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	internal class ActiveSyncDevice
	{
		public string DeviceID { get; set; }

		public string DeviceType { get; set; }

		public string Model { get; set; }

		public string IMEI { get; set; }

		public string FriendlyName { get; set; }

		public string OperatingSystem { get; set; }

		public string OperatingSystemLanguage { get; set; }

		public string PhoneNumber { get; set; }

		public string MobileOperator { get; set; }

		public string UserAgent { get; set; }

		public void WriteTo(XmlWriter writer)
		{
			writer.WriteStartElement(null, "DeviceInformation", "Settings:");
			// Set and the child elements are written with no namespace argument, so they resolve
			// to the default "Settings:" namespace declared on DeviceInformation.
			writer.WriteStartElement("Set");
			// A null property is skipped entirely, while an empty string still produces an empty
			// element.
			if (Model != null)
				writer.WriteElementString("Model", Model);
			if (IMEI != null)
				writer.WriteElementString("IMEI", IMEI);
			if (FriendlyName != null)
				writer.WriteElementString("FriendlyName", FriendlyName);
			if (OperatingSystem != null)
				writer.WriteElementString("OS", OperatingSystem);
			if (OperatingSystemLanguage != null)
				writer.WriteElementString("OSLanguage", OperatingSystemLanguage);
			if (PhoneNumber != null)
				writer.WriteElementString("PhoneNumber", PhoneNumber);
			if (MobileOperator != null)
				writer.WriteElementString("MobileOperator", MobileOperator);
			if (UserAgent != null)
				writer.WriteElementString("UserAgent", UserAgent);
			writer.WriteEndElement(); // Set
			writer.WriteEndElement(); // DeviceInformation
		}
	}
}
