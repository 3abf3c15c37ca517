using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	using Outlook = Microsoft.Office.Interop.Outlook;
	using ThisType = RenriVel.Importers.Outlook.ComWrappers.AppointmentItem;

	/// <summary>
	/// Thin wrapper: every member forwards straight to the wrapped Outlook COM object. Each
	/// property read is a separate COM call, so read a value into a local when it is used
	/// repeatedly.
	/// </summary>
	internal class AppointmentItem : RenriVel.Importers.Outlook.ComWrappers.AutoReleaseComObject<Microsoft.Office.Interop.Outlook.AppointmentItem>
	{
		#region Constructor

		public AppointmentItem(Outlook.AppointmentItem appointmentItem)
			: base(appointmentItem)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns or sets a Boolean value indicating whether the AppointmentItem lasts for the entire day. True if the AppointmentItem lasts for the entire day; otherwise, False.
		/// </summary>
		public bool AllDayEvent
		{
			get
			{
				return this.ComObject.AllDayEvent;
			}

			set
			{
				this.ComObject.AllDayEvent = value;
			}
		}

		/// <summary>
		/// Indicates whether Microsoft Outlook automatically selected the item as the winner during automatic conflict resolution. True if Outlook automatically selected the item as the winner during conflict resolution; False if the conflict resolution dialog was shown, or if the user manually selected the winner.
		/// </summary>
		public bool AutoResolvedWinner
		{
			get
			{
				return this.ComObject.AutoResolvedWinner;
			}
		}

		/// <summary>
		/// Returns or sets a string for billing information associated with the AppointmentItem (for example, the telephone number needed to bill for an AppointmentItem with a sales client).
		/// </summary>
		public string BillingInformation
		{
			get
			{
				return this.ComObject.BillingInformation;
			}

			set
			{
				this.ComObject.BillingInformation = value;
			}
		}

		/// <summary>
		/// Provides access to the body of the AppointmentItem. 
		/// </summary>
		public string Body
		{
			get
			{
				return this.ComObject.Body;
			}

			set
			{
				this.ComObject.Body = value;
			}
		}

		/// <summary>
		/// Returns or sets the show time of the AppointmentItem by indicating how a person is currently planning to use that time. Can be one of the OlBusyStatus constants.
		/// </summary>
		public Outlook.OlBusyStatus BusyStatus
		{
			get
			{
				return this.ComObject.BusyStatus;
			}

			set
			{
				this.ComObject.BusyStatus = value;
			}
		}

		/// <summary>
		/// Categories information for the item.
		/// </summary>
		/// <value>Comma and/or semi-colon seperated list of categories.</value>
		public IEnumerable<string> Categories
		{
			get
			{
				// Read only when the sequence is enumerated, and read again on every enumeration.
				var categories = this.ComObject.Categories;

				if (categories != null)
				{
					// Accepts both separators and drops blanks, e.g. "Work; ,Home" yields "Work"
					// and "Home". A null value yields an empty sequence rather than null.
					foreach (var category in categories.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
					{
						string t = category.Trim();
						if (!string.IsNullOrEmpty(t))
						{
							yield return t;
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns an OlObjectClass value that indicates the AppointmentItem's object type.
		/// </summary>
		public Outlook.OlObjectClass Class
		{
			get
			{
				return this.ComObject.Class;
			}
		}

		/// <summary>
		/// Returns or sets the Companies property value for the AppointmentItem. This property returns a string containing one or more company names separated by semicolons.
		/// </summary>
		public string Companies
		{
			get
			{
				return this.ComObject.Companies;
			}

			set
			{
				this.ComObject.Companies = value;
			}
		}

		/// <summary>
		/// Returns or sets a Boolean value. True if the web conferencing URL referenced by the AppointmentItem is available for anyone to join; otherwise, False.
		/// </summary>
		public bool ConferenceServerAllowExternal
		{
			get
			{
				return this.ComObject.ConferenceServerAllowExternal;
			}

			set
			{
				this.ComObject.ConferenceServerAllowExternal = value;
			}
		}

		/// <summary>
		/// Returns Or sets a string value. The password to join the web conferencing URL referenced by the AppointmentItem.
		/// </summary>
		public string ConferenceServerPassword
		{
			get
			{
				return this.ComObject.ConferenceServerPassword;
			}

			set
			{
				this.ComObject.ConferenceServerPassword = value;
			}
		}

		/// <summary>
		/// Returns a string representing the conversation index for the item.
		/// </summary>
		public string ConversationIndex
		{
			get
			{
				return this.ComObject.ConversationIndex;
			}
		}

		/// <summary>
		/// Returns a string that represents the conversation topic for the item.
		/// </summary>
		public string ConversationTopic
		{
			get
			{
				return this.ComObject.ConversationTopic;
			}
		}

		/// <summary>
		/// Returns a Date value indicating when the Outlook item was created. 
		/// </summary>
		public DateTime CreationTime
		{
			get
			{
				return this.ComObject.CreationTime;
			}
		}

		/// <summary>
		/// Returns or sets the scheduled ending date and time for the AppointmentItem. 
		/// </summary>
		public DateTime End
		{
			get
			{
				return this.ComObject.End;
			}

			set
			{
				this.ComObject.End = value;
			}
		}

		/// <summary>
		/// Returns or sets a string for the location of the AppointmentItem (for example: at an on-site customer).
		/// </summary>
		public string Location
		{
			get
			{
				return this.ComObject.Location;
			}

			set
			{
				this.ComObject.Location = value;
			}
		}

		/// <summary>
		/// Returns an OlRecurrenceState value that shows the form of the AppointmentItem. 
		/// </summary>
		public Outlook.OlRecurrenceState RecurrenceState
		{
			get
			{
				return this.ComObject.RecurrenceState;
			}
		}

		/// <summary>
		/// Returns a Boolean value. True if a reminder has been set for the AppointmentItem; otherwise, False. 
		/// </summary>
		public bool IsReminderSet
		{
			// Read-only here. Outlook's ReminderSet can only be changed through ComObject.
			get
			{
				return this.ComObject.ReminderSet;
			}
		}

		/// <summary>
		/// Returns or sets an Integer value representing the number of minutes before the start of the AppointmentItem at which the reminder occurs.
		/// </summary>
		public int ReminderMinutesBeforeStart
		{
			get
			{
				return this.ComObject.ReminderMinutesBeforeStart;
			}

			set
			{
				this.ComObject.ReminderMinutesBeforeStart = value;
			}
		}

		/// <summary>
		/// Returns or sets a Date value indicating the scheduled start date and time for the AppointmentItem. 
		/// </summary>
		public DateTime Start
		{
			get
			{
				return this.ComObject.Start;
			}

			set
			{
				this.ComObject.Start = value;
			}
		}

		/// <summary>
		/// Returns or sets a String indicating the subject of the AppointmentItem (for example: Tennis with Mary).
		/// </summary>
		public string Subject
		{
			get
			{
				return this.ComObject.Subject;
			}

			set
			{
				this.ComObject.Subject = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Removes an AppointmentItem's RecurrencePattern, meaning it will no longer be a recurring event. 
		/// </summary>
		public void ClearRecurrencePattern()
		{
			this.ComObject.ClearRecurrencePattern();
		}

		/// <summary>
		/// Permanently deletes an Outlook item from the folder.
		/// </summary>
		public void Delete()
		{
			// Cannot be undone through this wrapper. Do not use the object after this call.
			this.ComObject.Delete();
		}

		/// <summary>
		/// Displays the item in its associated inspector window. This method works only from within an Outlook folder and is not available outside a folder. 
		/// </summary>
		/// <param name="modal">Indicates whether the Inspector object of the item is modal (True) or modeless (False). If omitted, this argument is Null.</param>
		public void Display(object modal)
		{
			// Takes object so Type.Missing can be passed to leave the argument out.
			this.ComObject.Display(modal);
		}

		/// <summary>
		/// Gets the RecurrencePattern of the AppointmentItem. 
		/// </summary>
		/// <returns>A RecurrencePattern object, which extends and completes the description of the AppointmentItem. </returns>
		public RecurrencePattern GetRecurrencePattern()
		{
			// Each call wraps a new COM object. On a non-recurring appointment Outlook treats the
			// item as recurring once the pattern is requested, so check RecurrenceState first when
			// only reading.
			return new RecurrencePattern(this.ComObject.GetRecurrencePattern());
		}

		/// <summary>
		/// Prints the AppointmentItem.
		/// </summary>
		/// <example>The following code sample prints an appointment item on the default printer. Using this item directly from the Items collection will cause the appointment to be added to the Outlook calendar. This sample should be used to create a new unadded appointment for temporary use.
		/// <code>
		/// Sub CreateAndPrintAppointmentItem()
		///    Dim objApp As Outlook.Application
		///    Dim objAppointment As Outlook.AppointmentItem
		///    ' Create the Outlook application.
		///    Set objApp = CreateObject("Outlook.Application")
		///    ' Create the appointment item.
		///    Set objAppointment = objApp.CreateItem(olAppointmentItem)
		///    With objAppointment
		///       .Subject = "Business planning"
		///       .Start = "11/30/97 8:30 AM"
		///       .End = "11/30/97 9:30 AM"
		///       .Location = "Main building"
		///       .BusyStatus = olTentative
		///       .ReminderMinutesBeforeStart = 60
		///       .ReminderSet = True
		///       .Body = "Please come prepared to give a 15 minute report on " & _
		///          "departmental projects for Q1 and Q2."
		///    End With
		///    ' Print the appointment item.
		///    objAppointment.PrintOut
		/// End Sub
		/// </code></example>
		public void PrintOut()
		{
			this.ComObject.PrintOut();
		}

		/// <summary>
		/// Saves the item. 
		/// </summary>
		public void Save()
		{
			this.ComObject.Save();
		}

		/// <summary>
		/// Saves an Outlook item using a new name and/or type. 
		/// </summary>
		/// <param name="path">The Unicode string that represents the path and file name under which to save this file. If this argument is omitted, Microsoft Outlook saves the file using the current file name in the working (or default) folder.</param>
		/// <param name="type">An OlSaveAsType constant specifying the format in which to save the item. This can be the MSG format, Outlook template (OFT) file format, and Microsoft Unicode MSG format. If the value of this argument is an OlSaveAsType constant other than the three previously listed, Outlook saves the file using the appropriate name extension and format based on its object type. If this argument is omitted, Outlook saves the file using the appropriate extension and format for the item.</param>
		public void SaveAs(string path, object type)
		{
			// type is object so Type.Missing can be passed to let Outlook choose the format.
			this.ComObject.SaveAs(path, type);
		}

		/// <summary>
		/// Displays a dialog box where you can assign categories to the AppointmentItem.
		/// </summary>
		public void ShowCategoriesDialog()
		{
			this.ComObject.ShowCategoriesDialog();
		}

		#endregion
	}
}
