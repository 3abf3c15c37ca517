/*
 * Imports every contact of a Google account into a target folder as a BackgroundWorker job. It
 * opens one ContactsRequest with the account's credentials and auto-paging, then fetches the
 * contact feed and the group feed once. Each contact becomes a ContactComposer holding name,
 * photo, emails, phones, addresses, organization and IM addresses, and goes into a folder chosen
 * from its group membership. Progress is reported before each contact, and cancellation is checked
 * after it is stored. Authentication failures and any other exception end the job with a message
 * box, not a thrown error.
 */
using System;
using RenriVel.Storage.Application;
using System.ComponentModel;
using RenriVel.Accounts;
using System.Windows.Forms;
using RenriVel.Utils;
using RenriVel.Mail;
using System.Drawing;
using Google.Contacts;
using Google.GData.Client;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Storage.Application.Contact;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Schedule;

namespace RenriVel.Importers.GoogleImport
{
	class GoogleContactsImport : IImporterJob
	{
		/// <summary>
		/// totalCount comes from the feed's TotalResults and alreadyDone counts stored contacts;
		/// together they give the progress percentage.
		/// </summary>
		int totalCount;
		int alreadyDone;

		IAccount account;
		Folder targetFolder;

		public GoogleContactsImport(IAccount account, Folder targetFolder)
		{
			this.account = account;
			this.targetFolder = targetFolder;
		}

		public void ImportDataWorker(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = (sender as BackgroundWorker);
			// Registers the worker thread with CultureChanger before any resource strings are
			// formatted on it.
			CultureChanger.Instance.AddThread(System.Threading.Thread.CurrentThread);

			try
			{
				Google.Contacts.ContactsRequest r = new Google.Contacts.ContactsRequest(
					new Google.GData.Client.RequestSettings(Application.ProductName, account.Configuration.Username, account.Configuration.Password)
					{ AutoPaging = true });

				// TotalResults is read from the first page; AutoPaging lets the later foreach over
				// Entries fetch further pages.
				Feed<Google.Contacts.Contact> f = r.GetContacts();
				totalCount = f.TotalResults;

				// The group feed is queried once and searched again for every contact that has a
				// group membership.
				Google.GData.Contacts.GroupsQuery qg = new Google.GData.Contacts.ContactsQuery(Google.GData.Contacts.GroupsQuery.CreateGroupsUri(account.Configuration.Username));
				Google.GData.Contacts.GroupsFeed fg = r.Service.Query(qg);


				Folder rootFolder = targetFolder;

				foreach (Google.Contacts.Contact contact in f.Entries)
				{
					// Reported before alreadyDone is incremented, so the first contact shows 0;
					// e.g. 25 of 200 done gives 25/200*100 = 12.5, cast to 12, capped at 100.
					int prc = Math.Min((int)((float)alreadyDone / (float)totalCount * (float)100), 100);
					worker.ReportProgress(prc, string.Format(Resources.Importers.Google.ImportingContact01, alreadyDone, totalCount));

					string[] names = contact.Title.Split(' ');

					// some name generation
					string firstName = string.Empty;
					string middleName = string.Empty;
					string lastName = string.Empty;
					string suffix = string.Empty;

					if (names.Length >= 3)
					{
						firstName = names[0];
						lastName = names[1];
						for (int i = 2; i < names.Length - 1; i++)
						{
							if (i > 2)
								middleName += " ";
							middleName += names[i];
						}
					}
					else if (names.Length == 2)
					{
						firstName = names[0];
						middleName = names[1];
					}
					else if (names.Length == 1)
					{
						firstName = names[0];
					}

					// displayName joins first and middle name with a space, e.g. "Ann Marie" gives
					// first "Ann", middle "Marie", display "Ann Marie".
					string displayName = (string.IsNullOrEmpty(firstName) ? string.Empty : firstName + " ") + (string.IsNullOrEmpty(middleName) ? string.Empty : middleName);

					ContactComposer item = new ContactComposer(ContactType.Contact, Gender.Unknown, DateTime.MinValue, new ContactName(string.Empty, firstName, lastName, middleName, string.Empty, displayName, suffix, string.Empty, string.Empty), displayName, string.Empty, string.Empty, string.Empty, null, null, null, null, null, string.Empty, contact.Summary == null ? string.Empty : contact.Summary, string.Empty, string.Empty, null, null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, DateTime.MinValue, string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue, string.Empty, string.Empty, string.Empty, ScheduleClass.None, null);

					try
					{
						// A photo URI ending in "/0" is not fetched; any failure while downloading
						// or decoding the photo is swallowed, and the contact is stored without an
						// avatar.
						if (!contact.PhotoUri.AbsoluteUri.EndsWith("/0"))
						{
							Google.GData.Client.IGDataRequest googleRequest = r.Service.RequestFactory.CreateRequest(Google.GData.Client.GDataRequestType.Query, contact.PhotoUri);
							googleRequest.Execute();
							item.Avatar = new Bitmap(googleRequest.GetResponseStream());
						}
					}
					catch { } // ignored

					// Emails are labelled EMAIL_1, EMAIL_2, … in feed order, keeping each
					// address's primary flag.
					int i1 = 1;
					foreach (Google.GData.Extensions.EMail contactEmail in contact.Emails)
					{
						item.Emails.Add(new ContactEmail(new MailAddress(string.Empty, contactEmail.Address), string.Format("EMAIL_{0}", i1), string.Empty, contactEmail.Primary));
						i1++;
					}

					// Each phone category keeps its own counter, and Home is tested before Work,
					// so two home numbers and one mobile become HOME_1, HOME_2, CELL_1.
					int homeCount = 1;
					int workCount = 1;
					int cellCount = 1;
					int faxCount = 1;
					int otherCount = 1;
					foreach (Google.GData.Extensions.PhoneNumber contactPhone in contact.Phonenumbers)
					{
						string phoneType = string.Empty;

						if (contactPhone.Home)
						{
							phoneType = string.Format("HOME_{0}", homeCount);
							homeCount++;
						}
						else if (contactPhone.Work)
						{
							phoneType = string.Format("WORK_{0}", workCount);
							workCount++;
						}
						else if (contactPhone.Rel == "http://schemas.google.com/g/2005#mobile")
						{
							phoneType = string.Format("CELL_{0}", cellCount);
							cellCount++;
						}
						else if (contactPhone.Rel == "http://schemas.google.com/g/2005#fax")
						{
							phoneType = string.Format("FAX_{0}", faxCount);
							faxCount++;
						}
						else
						{
							phoneType = string.Format("OTHER_{0}", otherCount);
							otherCount++;
						}

						item.Telephones.Add(new ContactTelephone(string.Empty, contactPhone.Value, string.Empty, phoneType, string.Empty, contactPhone.Primary));
					}

					// Counters restart for postal addresses; cellCount and faxCount are not used
					// below.
					homeCount = 1;
					workCount = 1;
					otherCount = 1;
					foreach (Google.GData.Extensions.PostalAddress contactPostal in contact.PostalAddresses)
					{
						string postalType = string.Empty;

						if (contactPostal.Home)
						{
							postalType = string.Format("HOME_{0}", homeCount);
							homeCount++;
						}
						else if (contactPostal.Work)
						{
							postalType = string.Format("WORK_{0}", workCount);
							workCount++;
						}
						else
						{
							postalType = string.Format("OTHER_{0}", otherCount);
							otherCount++;
						}

						ContactAddressParser location = new ContactAddressParser();
						try
						{
							// Google separates address lines with "\n"; they are turned into
							// "\r\n" before parsing, and an address the parser rejects is dropped
							// alone while the rest of the contact is kept.
							location.UpdateData(contactPostal.Value.Replace("\n", "\r\n"));
							item.Addresses.Add(location.GetAddress(postalType));
						}
						catch{ }
					}

					if (contact.Organizations.Count > 0)
					{
						// Only the first organization's name is used; a null name becomes an empty
						// string.
						item.Organization = (contact.Organizations[0].Name == null ? string.Empty : contact.Organizations[0].Name);
					}

					foreach (Google.GData.Extensions.IMAddress contactIm in contact.IMs)
					{
						IMType imType;

						// Protocol URIs map to IMType; any protocol not listed becomes
						// IMType.Unknown.
						if (contactIm.Protocol == "http://schemas.google.com/g/2005#GOOGLE_TALK")
						{
							imType = IMType.GoogleTalk;
						}
						else if (contactIm.Protocol == "http://schemas.google.com/g/2005#AIM")
						{
							imType = IMType.AIM;
						}
						else if (contactIm.Protocol == "http://schemas.google.com/g/2005#YAHOO")
						{
							imType = IMType.Yahoo;
						}
						else if (contactIm.Protocol == "http://schemas.google.com/g/2005#SKYPE")
						{
							imType = IMType.Skype;
						}
						else if (contactIm.Protocol == "http://schemas.google.com/g/2005#MSN")
						{
							imType = IMType.MSN;
						}
						else if (contactIm.Protocol == "http://schemas.google.com/g/2005#ICQ")
						{
							imType = IMType.ICQ;
						}
						else if (contactIm.Protocol == "http://schemas.google.com/g/2005#JABBER")
						{
							imType = IMType.Jabber;
						}
						else
						{
							imType = IMType.Unknown;
						}

						ContactIM im = new ContactIM(contactIm.Address, imType, contactIm.Address, string.Empty, contactIm.Address, null, OnlineStatus.Unknown, string.Empty, string.Empty, null, string.Empty);
						// The address fills three ContactIM fields, and the bound account is
						// picked by Common.GetSuitableIMAccount from the built entry.
						im.BoundAccount = Common.GetSuitableIMAccount(im);

						item.InstantMessengers.Add(im);
					}

					if (contact.Organizations.Count > 0)
					{
						item.Organization = (contact.Organizations[0].Name == null ? string.Empty : contact.Organizations[0].Name);
					}

					Folder currentFolder = rootFolder;
					if (contact.GroupMembership.Count > 0)
					{
						foreach (Google.GData.Contacts.GroupEntry entry in fg.Entries)
						{

							// Only the contact's last group membership is matched: its HRef with
							// "/base/" replaced by "/full/" is compared with each group's SelfUri,
							// and the first match wins. Without a match the contact stays in the
							// root folder.
							if (entry.SelfUri.Content == contact.GroupMembership[contact.GroupMembership.Count - 1].HRef.Replace("/base/", "/full/"))
							{
								String folderName = entry.Title.Text;
								// A title like "System Group: Friends" becomes the folder name
								// "Friends".
								if (folderName.StartsWith("System Group: "))
								{
									folderName = folderName.Substring("System Group: ".Length);
								}
								currentFolder = rootFolder.CreateFolder(new Folder(FolderType.Contact, folderName));

								break;
							}
						}
					}

					currentFolder.ContactItems.Add(new ContactItem(item));

					alreadyDone++;

					// The check follows the store, so a cancelled run keeps the contact it was
					// working on and returns without the final 100% report.
					if (worker.CancellationPending)
					{
						e.Cancel = true;
						return;
					}
				}

				worker.ReportProgress(100, Resources.Importers.Eml.Completed);
			}
			catch (Google.GData.Client.InvalidCredentialsException)
			{
				MessageBox.Show(Resources.Importers.Google.AuthenticationFailed, Resources.Importers.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception)
			{
				MessageBox.Show(Resources.Importers.Google.ErrorOccured, Resources.Importers.Eml.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public string Name
		{
			get
			{
				return Resources.Importers.Eml.ImportingFromFolder;
			}
		}

		public static Folder GetDefaultTargetFolder()
		{
			// The default target is the DefaultContacts special folder of the default local
			// account.
			return Program.AccountManager.DefaultLocalAccount.GetSpecialFolder(SpecialFolderType.DefaultContacts);
		}
	}
}
