/*
 * Bit flags, held in a 64-bit unsigned value, naming contact fields that are marked unsupported.
 * Each member is a distinct power of two, so several combine in one value. JSON serialization
 * writes the member names instead of the number.
 */
using System;
using System.Text.Json.Serialization;

namespace RenriVel.Contact
{
	[Flags]
	[JsonConverter(typeof(JsonStringEnumConverter<UnsupportedFields>))]
	public enum UnsupportedFields : ulong
	{
		Attachments = 1uL,
		Salutation = 2uL,
		Office = 4uL,
		AssistantsPhone = 8uL,
		Profession = 0x10uL,
		ManagersPhone = 0x20uL,
		BankAccount = 0x40uL,
		AssistantsName = 0x80uL,
		PrivateContact = 0x100uL,
		Prefix = 0x200uL,
		Suffix = 0x400uL,
		Hobbies = 0x800uL,
		Languages = 0x1000uL,
		ReferredBy = 0x2000uL,
		Category = 0x4000uL,
		Gender = 0x8000uL,
		Anniversary = 0x10000uL,
		MiddleName = 0x20000uL,
		Spouse = 0x40000uL,
		Children = 0x80000uL,
		Department = 0x100000uL,
		ManagersName = 0x200000uL,
		FreeBusyUri = 0x400000uL,
		CalendarUri = 0x800000uL,
		CalendarRequestUri = 0x1000000uL,
		MailingAndGPS = 0x2000000uL,
		FileAs = 0x4000000uL,
		Avatar = 0x8000000uL,
		DistributionList = 0x10000000uL,
		InsertImage = 0x20000000uL,
		Nickname = 0x40000000uL,
		Birthday = 0x80000000uL,
		/// <summary>
		/// This is the first flag beyond 32 bits, so the ulong base type is required.
		/// </summary>
		CustomPropertyType = 0x100000000uL,
		IM = 0x200000000uL,
		Website = 0x400000000uL
	}
}
