/*
 * Exposes a set of static image lists, each built lazily on the first read of its property and
 * cached in a backing field for every later read. Each getter follows the same steps: test the
 * field for null, create an empty ImageList, register seven resource accessors paired with the
 * sizes 16, 20, 24, 32, 48, 64 and 128, then return the field. Images are passed as delegates, so
 * building a list reads no resource property until the list invokes the delegate. Properties share
 * no state with each other; each one owns its own field.
 */
namespace RenriVel
{
	public static partial class MultiResImageResources
	{
		/// <summary>
		/// Each getter returns one shared instance, so a change a caller makes to the returned list
		/// is seen by every later caller of the same property.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList AgendaBoth
		{
			// Trace: the first read finds the field null, runs the block and returns the new list
			// with seven entries; the second read skips the block and returns that same object.
			get
			{
				// The cast to object makes this a plain reference test, so any == operator defined
				// on ImageList is bypassed and null alone decides whether the list is built.
				if ((object)_agendaBoth == null)
				{
					// The field is assigned before any image is added. If an AddImage call throws
					// partway, the field still holds the partly filled list, and later reads
					// return it without running the remaining calls.
					_agendaBoth = new RenriVel.Common.UI.ImageList.ImageList();
					// The lambda defers the resource read: Resources_MultiResImages.AgendaBoth_128
					// is evaluated only when the delegate is invoked, not when it is registered
					// here.
					_agendaBoth.AddImage(() => Resources_MultiResImages.AgendaBoth_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_agendaBoth.AddImage(() => Resources_MultiResImages.AgendaBoth_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_agendaBoth.AddImage(() => Resources_MultiResImages.AgendaBoth_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_agendaBoth.AddImage(() => Resources_MultiResImages.AgendaBoth_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_agendaBoth.AddImage(() => Resources_MultiResImages.AgendaBoth_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
					// Here the 20 and 24 entries follow 64, unlike most neighbouring properties;
					// each call still passes its own size value beside its resource.
					_agendaBoth.AddImage(() => Resources_MultiResImages.AgendaBoth_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_agendaBoth.AddImage(() => Resources_MultiResImages.AgendaBoth_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
				}
				// After the first read this returns the cached object without touching the
				// resources again.
				return _agendaBoth;
			}
		}

		/// <summary>
		/// Same lazy pattern as AgendaBoth, but the sizes after 128 are registered in ascending
		/// order, which most of the following properties also use.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList AgendaForward
		{
			get
			{
				// Any non-null value skips the whole block, so the seven registrations run only on
				// the read that finds the field null.
				if ((object)_agendaForward == null)
				{
					// The type is named in full, RenriVel.Common.UI.ImageList.ImageList, because
					// the class shares the name of its namespace; the full name resolves to the
					// class whatever using directives are in scope.
					_agendaForward = new RenriVel.Common.UI.ImageList.ImageList();
					_agendaForward.AddImage(() => Resources_MultiResImages.AgendaForward_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_agendaForward.AddImage(() => Resources_MultiResImages.AgendaForward_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_agendaForward.AddImage(() => Resources_MultiResImages.AgendaForward_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_agendaForward.AddImage(() => Resources_MultiResImages.AgendaForward_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_agendaForward.AddImage(() => Resources_MultiResImages.AgendaForward_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_agendaForward.AddImage(() => Resources_MultiResImages.AgendaForward_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// Seven calls in total, one per size value, so each list holds exactly one
					// accessor for each of 16, 20, 24, 32, 48, 64 and 128.
					_agendaForward.AddImage(() => Resources_MultiResImages.AgendaForward_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _agendaForward;
			}
		}

		/// <summary>
		/// Built and cached like the other Agenda properties; only the resource names differ.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList AgendaMail
		{
			get
			{
				if ((object)_agendaMail == null)
				{
					// A fresh, empty list is created once per backing field; no other property
					// here reads or writes the field _agendaMail.
					_agendaMail = new RenriVel.Common.UI.ImageList.ImageList();
					_agendaMail.AddImage(() => Resources_MultiResImages.AgendaMail_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_agendaMail.AddImage(() => Resources_MultiResImages.AgendaMail_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_agendaMail.AddImage(() => Resources_MultiResImages.AgendaMail_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_agendaMail.AddImage(() => Resources_MultiResImages.AgendaMail_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_agendaMail.AddImage(() => Resources_MultiResImages.AgendaMail_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_agendaMail.AddImage(() => Resources_MultiResImages.AgendaMail_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// The largest entry, 128, was registered first; the others follow from 16
					// upward to 64.
					_agendaMail.AddImage(() => Resources_MultiResImages.AgendaMail_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _agendaMail;
			}
		}

		/// <summary>
		/// Each getter stands alone, so reading AgendaNoDay builds only this list and leaves every
		/// other field untouched.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList AgendaNoDay
		{
			get
			{
				// On this read's null check, a null field triggers construction; a populated one
				// is returned directly.
				if ((object)_agendaNoDay == null)
				{
					_agendaNoDay = new RenriVel.Common.UI.ImageList.ImageList();
					_agendaNoDay.AddImage(() => Resources_MultiResImages.AgendaNoDay_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_agendaNoDay.AddImage(() => Resources_MultiResImages.AgendaNoDay_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_agendaNoDay.AddImage(() => Resources_MultiResImages.AgendaNoDay_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_agendaNoDay.AddImage(() => Resources_MultiResImages.AgendaNoDay_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_agendaNoDay.AddImage(() => Resources_MultiResImages.AgendaNoDay_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_agendaNoDay.AddImage(() => Resources_MultiResImages.AgendaNoDay_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// The accessor for 64 closes the sequence; adding a further size means one
					// more AddImage call with a matching ImageListSize value.
					_agendaNoDay.AddImage(() => Resources_MultiResImages.AgendaNoDay_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _agendaNoDay;
			}
		}

		/// <summary>
		/// Same lazy build and cache as the properties above.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList AgendaReply
		{
			get
			{
				// The null test guards the construction so resources are wrapped in delegates only
				// once for this property.
				if ((object)_agendaReply == null)
				{
					_agendaReply = new RenriVel.Common.UI.ImageList.ImageList();
					_agendaReply.AddImage(() => Resources_MultiResImages.AgendaReply_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_agendaReply.AddImage(() => Resources_MultiResImages.AgendaReply_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_agendaReply.AddImage(() => Resources_MultiResImages.AgendaReply_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_agendaReply.AddImage(() => Resources_MultiResImages.AgendaReply_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_agendaReply.AddImage(() => Resources_MultiResImages.AgendaReply_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_agendaReply.AddImage(() => Resources_MultiResImages.AgendaReply_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// Each lambda captures nothing, since it only names a static resource
					// property.
					_agendaReply.AddImage(() => Resources_MultiResImages.AgendaReply_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _agendaReply;
			}
		}

		/// <summary>
		/// Shares the pattern of the Agenda group: create on first read, then reuse.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList AgendaUnread
		{
			get
			{
				// Reading this property twice yields the same object both times, because the
				// second read finds the field set.
				if ((object)_agendaUnread == null)
				{
					_agendaUnread = new RenriVel.Common.UI.ImageList.ImageList();
					_agendaUnread.AddImage(() => Resources_MultiResImages.AgendaUnread_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_agendaUnread.AddImage(() => Resources_MultiResImages.AgendaUnread_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_agendaUnread.AddImage(() => Resources_MultiResImages.AgendaUnread_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_agendaUnread.AddImage(() => Resources_MultiResImages.AgendaUnread_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_agendaUnread.AddImage(() => Resources_MultiResImages.AgendaUnread_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_agendaUnread.AddImage(() => Resources_MultiResImages.AgendaUnread_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// After this call the list holds its full set of seven size entries.
					_agendaUnread.AddImage(() => Resources_MultiResImages.AgendaUnread_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _agendaUnread;
			}
		}

		/// <summary>
		/// Agenda itself follows the same steps as its prefixed siblings; none of the siblings
		/// depends on it.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList Agenda
		{
			get
			{
				// The check is repeated per property rather than shared, so each field is
				// initialised independently.
				if ((object)_agenda == null)
				{
					_agenda = new RenriVel.Common.UI.ImageList.ImageList();
					_agenda.AddImage(() => Resources_MultiResImages.Agenda_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_agenda.AddImage(() => Resources_MultiResImages.Agenda_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_agenda.AddImage(() => Resources_MultiResImages.Agenda_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_agenda.AddImage(() => Resources_MultiResImages.Agenda_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_agenda.AddImage(() => Resources_MultiResImages.Agenda_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_agenda.AddImage(() => Resources_MultiResImages.Agenda_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// The sequence ends at 64, matching the ascending order used by most
					// properties in this class.
					_agenda.AddImage(() => Resources_MultiResImages.Agenda_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _agenda;
			}
		}

		/// <summary>
		/// AttachmentHistory caches its list in its own field, separate from Attachment.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList AttachmentHistory
		{
			get
			{
				// Until this property is first read, the field stays null and no image delegates
				// exist for it.
				if ((object)_attachmentHistory == null)
				{
					_attachmentHistory = new RenriVel.Common.UI.ImageList.ImageList();
					_attachmentHistory.AddImage(() => Resources_MultiResImages.AttachmentHistory_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_attachmentHistory.AddImage(() => Resources_MultiResImages.AttachmentHistory_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_attachmentHistory.AddImage(() => Resources_MultiResImages.AttachmentHistory_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_attachmentHistory.AddImage(() => Resources_MultiResImages.AttachmentHistory_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_attachmentHistory.AddImage(() => Resources_MultiResImages.AttachmentHistory_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_attachmentHistory.AddImage(() => Resources_MultiResImages.AttachmentHistory_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// Seven registrations, the same size set as every other property here.
					_attachmentHistory.AddImage(() => Resources_MultiResImages.AttachmentHistory_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _attachmentHistory;
			}
		}

		/// <summary>
		/// Same lazy pattern, with yet another ordering: 32 and 48 come before 20 and 24, and 64 is
		/// last.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList Attachment
		{
			get
			{
				if ((object)_attachment == null)
				{
					_attachment = new RenriVel.Common.UI.ImageList.ImageList();
					_attachment.AddImage(() => Resources_MultiResImages.Attachment_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_attachment.AddImage(() => Resources_MultiResImages.Attachment_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					// 32 is registered third here, where most lists register 20 third; each call
					// still names its own size explicitly.
					_attachment.AddImage(() => Resources_MultiResImages.Attachment_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_attachment.AddImage(() => Resources_MultiResImages.Attachment_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_attachment.AddImage(() => Resources_MultiResImages.Attachment_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_attachment.AddImage(() => Resources_MultiResImages.Attachment_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					// 64 closes this list after 20 and 24, completing the seven sizes despite the
					// different order.
					_attachment.AddImage(() => Resources_MultiResImages.Attachment_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _attachment;
			}
		}

		/// <summary>
		/// Returns the cached list for Bold, building it on the first read only.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList Bold
		{
			get
			{
				// A null field is the only trigger for construction; nothing in this getter clears
				// it again.
				if ((object)_bold == null)
				{
					_bold = new RenriVel.Common.UI.ImageList.ImageList();
					_bold.AddImage(() => Resources_MultiResImages.Bold_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_bold.AddImage(() => Resources_MultiResImages.Bold_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_bold.AddImage(() => Resources_MultiResImages.Bold_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_bold.AddImage(() => Resources_MultiResImages.Bold_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_bold.AddImage(() => Resources_MultiResImages.Bold_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_bold.AddImage(() => Resources_MultiResImages.Bold_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// Last of the seven entries; the return below hands back the filled list.
					_bold.AddImage(() => Resources_MultiResImages.Bold_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _bold;
			}
		}

		/// <summary>
		/// BusinessCard follows the standard ascending order after 128.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList BusinessCard
		{
			get
			{
				// First read builds, later reads reuse, exactly as in the properties above.
				if ((object)_businessCard == null)
				{
					_businessCard = new RenriVel.Common.UI.ImageList.ImageList();
					_businessCard.AddImage(() => Resources_MultiResImages.BusinessCard_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_businessCard.AddImage(() => Resources_MultiResImages.BusinessCard_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_businessCard.AddImage(() => Resources_MultiResImages.BusinessCard_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_businessCard.AddImage(() => Resources_MultiResImages.BusinessCard_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_businessCard.AddImage(() => Resources_MultiResImages.BusinessCard_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_businessCard.AddImage(() => Resources_MultiResImages.BusinessCard_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_businessCard.AddImage(() => Resources_MultiResImages.BusinessCard_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				// Callers receive the shared instance, not a copy.
				return _businessCard;
			}
		}

		/// <summary>
		/// Same structure; the list is created on demand and then kept.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList CenterAlign
		{
			get
			{
				// Reference comparison via the object cast, as in every getter here.
				if ((object)_centerAlign == null)
				{
					_centerAlign = new RenriVel.Common.UI.ImageList.ImageList();
					_centerAlign.AddImage(() => Resources_MultiResImages.CenterAlign_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_centerAlign.AddImage(() => Resources_MultiResImages.CenterAlign_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_centerAlign.AddImage(() => Resources_MultiResImages.CenterAlign_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_centerAlign.AddImage(() => Resources_MultiResImages.CenterAlign_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_centerAlign.AddImage(() => Resources_MultiResImages.CenterAlign_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_centerAlign.AddImage(() => Resources_MultiResImages.CenterAlign_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_centerAlign.AddImage(() => Resources_MultiResImages.CenterAlign_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				// Return of the cached list; its entries were added in the block above on the
				// first read.
				return _centerAlign;
			}
		}

		/// <summary>
		/// The property named Clear returns an image list like its neighbours and performs no
		/// clearing of any other list.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList Clear
		{
			get
			{
				// Construction happens only when this field is still null.
				if ((object)_clear == null)
				{
					_clear = new RenriVel.Common.UI.ImageList.ImageList();
					_clear.AddImage(() => Resources_MultiResImages.Clear_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_clear.AddImage(() => Resources_MultiResImages.Clear_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_clear.AddImage(() => Resources_MultiResImages.Clear_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_clear.AddImage(() => Resources_MultiResImages.Clear_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_clear.AddImage(() => Resources_MultiResImages.Clear_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_clear.AddImage(() => Resources_MultiResImages.Clear_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_clear.AddImage(() => Resources_MultiResImages.Clear_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				// Later reads reach this line directly, skipping the seven registrations.
				return _clear;
			}
		}

		/// <summary>
		/// CommunicationHistory keeps its own field and builds independently of AttachmentHistory.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList CommunicationHistory
		{
			get
			{
				// Null means this list has not been built yet on this path.
				if ((object)_communicationHistory == null)
				{
					_communicationHistory = new RenriVel.Common.UI.ImageList.ImageList();
					_communicationHistory.AddImage(() => Resources_MultiResImages.CommunicationHistory_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_communicationHistory.AddImage(() => Resources_MultiResImages.CommunicationHistory_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_communicationHistory.AddImage(() => Resources_MultiResImages.CommunicationHistory_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_communicationHistory.AddImage(() => Resources_MultiResImages.CommunicationHistory_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_communicationHistory.AddImage(() => Resources_MultiResImages.CommunicationHistory_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_communicationHistory.AddImage(() => Resources_MultiResImages.CommunicationHistory_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_communicationHistory.AddImage(() => Resources_MultiResImages.CommunicationHistory_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				// The same object is returned on every read after the first.
				return _communicationHistory;
			}
		}

		/// <summary>
		/// Built lazily with the seven standard sizes.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList Company
		{
			get
			{
				// Field check guarding one-time construction of this list.
				if ((object)_company == null)
				{
					_company = new RenriVel.Common.UI.ImageList.ImageList();
					_company.AddImage(() => Resources_MultiResImages.Company_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_company.AddImage(() => Resources_MultiResImages.Company_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_company.AddImage(() => Resources_MultiResImages.Company_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_company.AddImage(() => Resources_MultiResImages.Company_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_company.AddImage(() => Resources_MultiResImages.Company_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_company.AddImage(() => Resources_MultiResImages.Company_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_company.AddImage(() => Resources_MultiResImages.Company_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				// Returns the populated, cached list.
				return _company;
			}
		}

		/// <summary>
		/// CopyFormat and Copy are separate lists with separate fields, even though their names
		/// overlap.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList CopyFormat
		{
			get
			{
				// Only this property's field is tested, so reading CopyFormat never builds the
				// Copy list.
				if ((object)_copyFormat == null)
				{
					_copyFormat = new RenriVel.Common.UI.ImageList.ImageList();
					_copyFormat.AddImage(() => Resources_MultiResImages.CopyFormat_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_copyFormat.AddImage(() => Resources_MultiResImages.CopyFormat_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_copyFormat.AddImage(() => Resources_MultiResImages.CopyFormat_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_copyFormat.AddImage(() => Resources_MultiResImages.CopyFormat_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_copyFormat.AddImage(() => Resources_MultiResImages.CopyFormat_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_copyFormat.AddImage(() => Resources_MultiResImages.CopyFormat_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_copyFormat.AddImage(() => Resources_MultiResImages.CopyFormat_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _copyFormat;
			}
		}

		/// <summary>
		/// Copy builds its own list the same way, unrelated to CopyFormat's cache.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList Copy
		{
			get
			{
				// A non-null field here returns immediately with no resource access.
				if ((object)_copy == null)
				{
					_copy = new RenriVel.Common.UI.ImageList.ImageList();
					_copy.AddImage(() => Resources_MultiResImages.Copy_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_copy.AddImage(() => Resources_MultiResImages.Copy_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_copy.AddImage(() => Resources_MultiResImages.Copy_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_copy.AddImage(() => Resources_MultiResImages.Copy_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_copy.AddImage(() => Resources_MultiResImages.Copy_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_copy.AddImage(() => Resources_MultiResImages.Copy_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					_copy.AddImage(() => Resources_MultiResImages.Copy_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				return _copy;
			}
		}

		/// <summary>
		/// Last property in this class, following the same create-once, reuse-after pattern.
		/// </summary>
		public static RenriVel.Common.UI.ImageList.ImageList Customize
		{
			get
			{
				// On first read this block runs once, then the field serves every later read.
				if ((object)_customize == null)
				{
					_customize = new RenriVel.Common.UI.ImageList.ImageList();
					_customize.AddImage(() => Resources_MultiResImages.Customize_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
					_customize.AddImage(() => Resources_MultiResImages.Customize_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
					_customize.AddImage(() => Resources_MultiResImages.Customize_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
					_customize.AddImage(() => Resources_MultiResImages.Customize_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
					_customize.AddImage(() => Resources_MultiResImages.Customize_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
					_customize.AddImage(() => Resources_MultiResImages.Customize_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
					// Final registration; the size 64 completes the set of seven for this list.
					_customize.AddImage(() => Resources_MultiResImages.Customize_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
				}
				// Every read after the first returns this one instance.
				return _customize;
			}
		}
	}
}
