/*
 * Edits the security manager's profile list as one batch. Each list entry pairs a stored profile,
 * or null for one added in this form, with an editable copy, and the controls read from and write
 * to only that copy. On a selection change, the controls are first saved into the previously shown
 * entry's copy and then filled from the newly selected one. Nothing reaches the security manager
 * until OK runs saveChanges. That method creates new profiles, overwrites existing ones from their
 * copies, and then removes the entries queued for deletion.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Security;
using RenriVel.Resources.UI;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Drawing;

namespace RenriVel.UI.Forms
{
	public partial class FormEditSecurityProfiles : BorderlessBaseForm
	{
		#region SecurityProfileListItem

		/// <summary>
		/// One list entry. securityProfile stays null for an entry added in this form until
		/// saveChanges creates the stored profile. The temporary copy is built once, in the
		/// constructor, and collects every edit.
		/// </summary>
		class SecurityProfileListItem
		{
			private SecurityProfile securityProfile;
			private TemporarySecurityProfile temporaryProfile;

			public SecurityProfileListItem(SecurityProfile securityProfile)
			{
				this.securityProfile = securityProfile;
				temporaryProfile = new TemporarySecurityProfile(securityProfile);
			}

			/// <summary>
			/// The owner-draw handler paints this text. Because it reads the copy, a renamed entry
			/// shows its new name before anything is saved, and an empty or null name shows the
			/// resource text instead.
			/// </summary>
			public override string ToString()
			{
				if (!String.IsNullOrEmpty(temporaryProfile.Name))
				{
					return temporaryProfile.Name;
				}

				return RenriVel.Resources.UI.Forms.UnnamedSecurityProfile;
			}

			public SecurityProfile SecurityProfile
			{
				get { return securityProfile; }
				// Assigned by saveChanges after a new profile is added, so the entry then counts
				// as an existing profile.
				set { securityProfile = value; }
			}

			public TemporarySecurityProfile TemporaryProfile
			{
				get { return temporaryProfile; }
			}

		}

		#endregion

		#region TemporarySecurityProfile

		/// <summary>
		/// Editable snapshot of one profile. It holds certificates as Certificate objects, while
		/// the stored profile keeps only thumbprints. The thumbprint properties below convert back
		/// when saving.
		/// </summary>
		class TemporarySecurityProfile
		{
			private string name;
			private Oid encryptionAlgorithm;
			private int encryptionAlgorithmKeyLength;
			private Certificate encryptionCertificate;
			private Oid signatureAlgorithm;
			private Certificate signatureCertificate;
			private bool signOutgoingMessage;
			private bool encryptOutgoingMessage;
			private bool sendCertificatesWithSignedMessage;

			public TemporarySecurityProfile(SecurityProfile securityProfile)
			{
				// A null profile means a new entry. These defaults line up with the null branch of
				// loadDataFromTemporaryItem. Neither algorithm OID here is matched by the index
				// switches, so both combos show index 0. Include certificates starts checked, and
				// sign and encrypt start unchecked.
				if (securityProfile == null)
				{
					name = String.Empty;
					encryptionAlgorithm = new Oid("1.3.6.1.4.1.4929.1.6");
					encryptionAlgorithmKeyLength = 0; //Use default
					encryptionCertificate = null;
					//Safe default: SHA1
					signatureAlgorithm = new Oid("1.3.14.3.2.26");
					signatureCertificate = null;
					signOutgoingMessage = false;
					encryptOutgoingMessage = false;
					sendCertificatesWithSignedMessage = true;
				}
				else
				{
					name = securityProfile.Name;
					encryptionAlgorithm = securityProfile.EncryptionAlgorithm;
					// Looks the certificate up by thumbprint with no validation at the current UTC
					// time and discards the out value. Whatever comes back becomes the entry's
					// certificate, and a null result makes the thumbprint and string properties
					// return an empty string.
					encryptionCertificate = Program.SecurityManager.FindCertificateByThumbprint(securityProfile.EncryptionCertificateThumbprint, CertificateValidationOptions.NoValidation, CertificateUseIntent.Unknown, false, DateTime.UtcNow, out _);
					encryptionAlgorithmKeyLength = securityProfile.EncryptionAlgorithmKeyLength;
					signatureAlgorithm = securityProfile.SignatureAlgorithm;
					signatureCertificate = Program.SecurityManager.FindCertificateByThumbprint(securityProfile.SignatureCertificateThumbprint, CertificateValidationOptions.NoValidation, CertificateUseIntent.Unknown, false, DateTime.UtcNow, out _);
					signOutgoingMessage = securityProfile.SignMessageSettings;
					encryptOutgoingMessage = securityProfile.EncryptMessageSettings;
					sendCertificatesWithSignedMessage = securityProfile.SendCertificatesWithSignedMessage;
				}
			}

			public string Name
			{
				get { return name; }
				set { name = value; }
			}

			public Oid EncryptionAlgorithm
			{
				get { return encryptionAlgorithm; }
				set { encryptionAlgorithm = value; }
			}

			public int EncryptionAlgorithmKeyLength
			{
				get { return encryptionAlgorithmKeyLength; }
				set { encryptionAlgorithmKeyLength = value; }
			}

			public Certificate EncryptionCertificate
			{
				get { return encryptionCertificate; }
				set { encryptionCertificate = value; }
			}

			/// <summary>
			/// Written back to existing profiles by saveChanges, so clearing the certificate here
			/// stores an empty thumbprint.
			/// </summary>
			public string EncryptionCertificateThumbprint
			{
				get
				{
					if (EncryptionCertificate == null)
					{
						return String.Empty;
					}
					else
					{
						return EncryptionCertificate.Thumbprint;
					}
				}
			}

			/// <summary>
			/// Text for the read-only certificate box. It is empty when no certificate is set.
			/// </summary>
			public string EncryptionCertificateString
			{
				get
				{
					if (EncryptionCertificate == null)
					{
						return String.Empty;
					}
					else
					{
						return EncryptionCertificate.ToString();
					}
				}
			}

			public Oid SignatureAlgorithm
			{
				get { return signatureAlgorithm; }
				set { signatureAlgorithm = value; }
			}

			public Certificate SignatureCertificate
			{
				get { return signatureCertificate; }
				set { signatureCertificate = value; }
			}

			public string SignatureCertificateThumbprint
			{
				get
				{
					if (SignatureCertificate == null)
					{
						return String.Empty;
					}
					else
					{
						return SignatureCertificate.Thumbprint;
					}
				}
			}

			public string SignatureCertificateString
			{
				get
				{
					if (SignatureCertificate == null)
					{
						return String.Empty;
					}
					else
					{
						return SignatureCertificate.ToString();
					}
				}
			}

			public bool SignOutgoingMessage
			{
				get { return signOutgoingMessage; }
				set { signOutgoingMessage = value; }
			}

			public bool EncryptOutgoingMessage
			{
				get { return encryptOutgoingMessage; }
				set { encryptOutgoingMessage = value; }
			}

			public bool SendCertificatesWithSignedMessage
			{
				get { return sendCertificatesWithSignedMessage; }
				set { sendCertificatesWithSignedMessage = value; }
			}
		}

		#endregion

		private SecurityManager securityManager;
		/// <summary>
		/// Entries removed from the list. They are acted on only in saveChanges, so removals are
		/// dropped if the form closes without OK.
		/// </summary>
		private List<SecurityProfileListItem> itemsToDelete;
		/// <summary>
		/// The entry whose values are currently in the controls. During a selection change it still
		/// names the previous entry, which is how changeActiveProfile knows where to save before
		/// loading.
		/// </summary>
		private SecurityProfileListItem activeProfile;

		public FormEditSecurityProfiles() : this(null)
		{

		}

		/// <summary>
		/// Order matters here. The controls must exist before the list is filled, and selecting
		/// index 0 raises SelectedIndexChanged, which loads that entry into the controls. With no
		/// profiles there is no selection, so the property group is disabled instead.
		/// </summary>
		public FormEditSecurityProfiles(SecurityProfile selectedProfile)
		{
			InitializeComponent();

			// In the fixed owner-draw mode every row uses this height, so the value is scaled from
			// 17 for the current display settings.
			listSecurityProfiles.ItemHeight = DisplaySettingsManager.Instance.Scale(17);

			securityManager = Program.SecurityManager;

			itemsToDelete = new List<SecurityProfileListItem>();

			loadSecurityProfiles();

			if (listSecurityProfiles.Items.Count > 0)
			{
				listSecurityProfiles.SelectedIndex = 0;
			}
			else
			{
				groupProfileProperties.Enabled = false;
			}

			if (selectedProfile != null)
			{
				// Picks the requested profile if the list holds it; otherwise the first entry
				// stays selected.
				SelectedProfile = selectedProfile;
			}

			updateRemoveEnabled();

			resizeButtons();
		}

		/// <summary>
		/// Returns the stored profile of the selected entry. It is null when nothing is selected or
		/// when the selection is a new, unsaved entry. The setter selects the first entry whose
		/// profile equals the value and leaves the selection alone when none matches.
		/// </summary>
		public SecurityProfile SelectedProfile
		{
			get
			{
				if (activeItem == null)
				{
					return null;
				}

				return activeItem.SecurityProfile;
			}
			set
			{
				foreach (SecurityProfileListItem item in listSecurityProfiles.Items)
				{
					if (item.SecurityProfile.Equals(value))
					{
						listSecurityProfiles.SelectedItem = item;
						return;
					}
				}
			}
		}

		#region Load and save data

		/// <summary>
		/// Adds one entry per stored profile, in the order the manager yields them. Each entry
		/// copies its profile right away, so later edits leave the stored profile untouched until
		/// saveChanges.
		/// </summary>
		private void loadSecurityProfiles()
		{
			foreach (SecurityProfile profile in securityManager.AllSecurityProfiles)
			{
				SecurityProfileListItem item = new SecurityProfileListItem(profile);

				listSecurityProfiles.Items.Add(item);
			}
		}

		#endregion

		/// <summary>
		/// Escape closes the form from any focused control without calling saveChanges, so pending
		/// edits and removals are discarded.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			KeyEventArgs args = new KeyEventArgs(keyData);

			if (args.KeyCode == Keys.Escape)
			{
				Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}		

		#region Active item management

		/// <summary>
		/// The current list selection, or null when nothing is selected.
		/// </summary>
		private SecurityProfileListItem activeItem
		{
			get { return listSecurityProfiles.SelectedItem as SecurityProfileListItem; }
		}

		private void checkedListSecurityProfiles_SelectedIndexChanged(object sender, EventArgs e)
		{
			changeActiveProfile();
		}

		/// <summary>
		/// Example: entry A is shown and the user picks B. The controls are saved into A's copy,
		/// activeProfile becomes B, and B's copy fills the controls. If the event fires with the
		/// same entry still selected, nothing is reloaded, so unsaved control values are kept. If
		/// the selection becomes null, the controls reset and the group is disabled.
		/// </summary>
		private void changeActiveProfile()
		{
			SecurityProfileListItem newItem = activeItem;

			if (activeProfile != null && !Object.ReferenceEquals(activeProfile, newItem))
			{
				saveDataToTemporaryItem(activeProfile.TemporaryProfile);
			}

			if (!Object.ReferenceEquals(activeProfile, newItem))
			{
				activeProfile = newItem;

				loadDataFromTemporaryItem(activeProfile != null ? activeProfile.TemporaryProfile : null);
			}

			updateRemoveEnabled();
		}

		private void loadDataFromTemporaryItem(TemporarySecurityProfile temp)
		{
			// The null branch returns before updateOptionalProperties, which dereferences the
			// selected entry.
			if (temp == null)
			{
				groupProfileProperties.Enabled = false;

				textName.Text = String.Empty;
				comboAlgorithmEncryption.SelectedIndex = 0;
				textCertificateEncryption.Text = String.Empty;
				comboAlgorithmSign.SelectedIndex = 0;
				textCertificateSign.Text = String.Empty;

				checkIncludeCertificates.Checked = true;
				checkEncryptMessages.Checked = false;
				checkSignMessages.Checked = false;
				return;
			}
			
			groupProfileProperties.Enabled = true;

			textName.Text = temp.Name;
			// The combo index is derived from both the OID and the key length, because several
			// combo rows share one OID.
			comboAlgorithmEncryption.SelectedIndex = getAsymetricAlgorithmIndex(temp.EncryptionAlgorithm, temp.EncryptionAlgorithmKeyLength);
			textCertificateEncryption.Text = temp.EncryptionCertificateString;

			comboAlgorithmSign.SelectedIndex = getHashFunctionIndex(temp.SignatureAlgorithm);
			textCertificateSign.Text = temp.SignatureCertificateString;

			checkIncludeCertificates.Checked = temp.SendCertificatesWithSignedMessage;
			checkEncryptMessages.Checked = temp.EncryptOutgoingMessage;
			checkSignMessages.Checked = temp.SignOutgoingMessage;

			updateOptionalProperties();
		}

		/// <summary>
		/// Certificates are not copied here; the select and clear handlers write them straight into
		/// the copy.
		/// </summary>
		private void saveDataToTemporaryItem(TemporarySecurityProfile temp)
		{
			temp.Name = textName.Text;
			temp.SignatureAlgorithm = getHashFunctionOid(comboAlgorithmSign.SelectedIndex);
			temp.EncryptionAlgorithm = getAsymetricAlgorithmOid(comboAlgorithmEncryption.SelectedIndex);
			temp.EncryptionAlgorithmKeyLength = getAsymetricAlgorithmKeyLength(comboAlgorithmEncryption.SelectedIndex);
			temp.SendCertificatesWithSignedMessage = checkIncludeCertificates.Checked;
			temp.EncryptOutgoingMessage = checkEncryptMessages.Checked;
			temp.SignOutgoingMessage = checkSignMessages.Checked;
		}

		/// <summary>
		/// This also fires while loadDataFromTemporaryItem sets the text. By then activeProfile
		/// already names the new entry, so the write repeats that entry's own name. Invalidate
		/// repaints the owner-drawn list, whose text comes from the copy.
		/// </summary>
		private void textName_TextChanged(object sender, EventArgs e)
		{
			if (activeProfile != null)
			{
				activeProfile.TemporaryProfile.Name = textName.Text;
			}

			listSecurityProfiles.Invalidate();
		}

		#endregion

		#region Save and close

		private void buttonOk_Click(object sender, EventArgs e)
		{
			saveChanges();
		}

		/// <summary>
		/// The selected entry's controls are flushed first, because they are only saved into its
		/// copy on a selection change. Without this step, the last edits would be lost.
		/// </summary>
		private void saveChanges()
		{
			// Save active item back to its temporary profile
			if (activeItem != null)
			{
				saveDataToTemporaryItem(activeItem.TemporaryProfile);
			}

			// Save back changes to the underlying security profiles
			foreach (SecurityProfileListItem item in listSecurityProfiles.Items)
			{
				// New profile
				if (item.SecurityProfile == null)
				{
					// New profiles receive Certificate objects, while existing profiles below are
					// updated through thumbprints.
					SecurityProfile newSecurityProfile = new SecurityProfile(
						item.TemporaryProfile.Name,
						item.TemporaryProfile.EncryptionAlgorithm,
						item.TemporaryProfile.EncryptionAlgorithmKeyLength,
						item.TemporaryProfile.EncryptionCertificate,
						item.TemporaryProfile.SignatureAlgorithm,
						item.TemporaryProfile.SignatureCertificate,
						item.TemporaryProfile.SignOutgoingMessage,
						item.TemporaryProfile.EncryptOutgoingMessage,
						item.TemporaryProfile.SendCertificatesWithSignedMessage);

					securityManager.AddSecurityProfile(newSecurityProfile);

					item.SecurityProfile = newSecurityProfile;
				}
				// Existing profile
				else
				{
					item.SecurityProfile.Name = item.TemporaryProfile.Name;
					item.SecurityProfile.EncryptionAlgorithm = item.TemporaryProfile.EncryptionAlgorithm;
					item.SecurityProfile.EncryptionAlgorithmKeyLength = item.TemporaryProfile.EncryptionAlgorithmKeyLength;
					item.SecurityProfile.EncryptionCertificateThumbprint = item.TemporaryProfile.EncryptionCertificateThumbprint;
					item.SecurityProfile.SignatureAlgorithm = item.TemporaryProfile.SignatureAlgorithm;
					item.SecurityProfile.SignatureCertificateThumbprint = item.TemporaryProfile.SignatureCertificateThumbprint;
					item.SecurityProfile.SignMessageSettings = item.TemporaryProfile.SignOutgoingMessage;
					item.SecurityProfile.EncryptMessageSettings = item.TemporaryProfile.EncryptOutgoingMessage;
					item.SecurityProfile.SendCertificatesWithSignedMessage = item.TemporaryProfile.SendCertificatesWithSignedMessage;
				}
			}

			// Remove deleted profiles
			foreach (SecurityProfileListItem item in itemsToDelete)
			{
				// An entry added and removed in the same session never got a stored profile, so
				// there is nothing to remove for it.
				if (item.SecurityProfile != null)
				{
					securityManager.RemoveSecurityProfile(item.SecurityProfile);
				}
			}
		}

		#endregion

		#region Select certificates

		/// <summary>
		/// Like the other certificate handlers, this relies on a selected entry. The buttons sit in
		/// the property group, which is disabled when there is none. If no encryption certificate
		/// is set yet, the chosen certificate fills that slot too.
		/// </summary>
		private void buttonSelectSigningCertificate_Click(object sender, EventArgs e)
		{
			using (FormSelectCertificate form = new FormSelectCertificate(
				FormSelectCertificate.SelectionFilter.Personal, true))
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					activeItem.TemporaryProfile.SignatureCertificate = form.SelectedCertificate;
					textCertificateSign.Text = activeItem.TemporaryProfile.SignatureCertificateString;

					if (activeItem.TemporaryProfile.EncryptionCertificate == null)
					{
						activeItem.TemporaryProfile.EncryptionCertificate = form.SelectedCertificate;
						textCertificateEncryption.Text = activeItem.TemporaryProfile.EncryptionCertificateString;
					}								

					updateOptionalProperties();
				}
			}
		}

		/// <summary>
		/// Re-reading the string property gives the empty text, and updateOptionalProperties then
		/// disables the signing controls.
		/// </summary>
		private void buttonClearSigningCertificate_Click(object sender, EventArgs e)
		{
			activeItem.TemporaryProfile.SignatureCertificate = null;
			textCertificateSign.Text = activeItem.TemporaryProfile.SignatureCertificateString;
			updateOptionalProperties();
		}

		private void buttonDetailSigningCertificate_Click(object sender, EventArgs e)
		{
			showCertificate(activeItem.TemporaryProfile.SignatureCertificate);
		}

		private void buttonSelectEncryptingCertificate_Click(object sender, EventArgs e)
		{
			using (FormSelectCertificate form = new FormSelectCertificate(
				FormSelectCertificate.SelectionFilter.Personal, true))
			{
				if (form.ShowDialog() == DialogResult.OK)
				{
					// Mirrors the signing handler: the chosen certificate is also used for signing
					// when that slot is empty.
					activeItem.TemporaryProfile.EncryptionCertificate = form.SelectedCertificate;
					textCertificateEncryption.Text = activeItem.TemporaryProfile.EncryptionCertificateString;

					if (activeItem.TemporaryProfile.SignatureCertificate == null)
					{
						activeItem.TemporaryProfile.SignatureCertificate = form.SelectedCertificate;
						textCertificateSign.Text = activeItem.TemporaryProfile.SignatureCertificateString;
					}
					
					updateOptionalProperties();
				}
			}
		}

		private void buttonClearEncryptingCertificate_Click(object sender, EventArgs e)
		{
			activeItem.TemporaryProfile.EncryptionCertificate = null;
			textCertificateEncryption.Text = activeItem.TemporaryProfile.EncryptionCertificateString;
			updateOptionalProperties();
		}

		private void buttonDetailEncryptingCertificate_Click(object sender, EventArgs e)
		{
			showCertificate(activeItem.TemporaryProfile.EncryptionCertificate);
		}

		#endregion

		#region Translate oid/keylength into index
		/// <summary>
		/// Only one OID maps to index 1, and every other value maps to index 0. getHashFunctionOid
		/// reverses this, so an unknown OID is saved back as the index-0 OID.
		/// </summary>
		protected int getHashFunctionIndex(Oid oid)
		{
			switch (oid.Value)
			{
				case "1.2.840.113549.2.5":
					return 1;
				case "1.3.14.3.2.26":
				default:
					return 0;
			}
		}

		protected Oid getHashFunctionOid(int index)
		{
			switch (index)
			{
				case 1:
					return new Oid("1.2.840.113549.2.5");
				default:
					return new Oid("1.3.14.3.2.26");
			}
		}

		/// <summary>
		/// Example: OID 1.2.840.113549.3.2 with key length 64 gives 2, with 40 gives 4, and with
		/// 128 or any other length gives 1. For 1.3.14.3.2.7 the key length is ignored, and any
		/// unmatched OID gives 0.
		/// </summary>
		protected int getAsymetricAlgorithmIndex(Oid oid, int keyLength)
		{
			switch (oid.Value)
			{
				case "1.2.840.113549.3.2":
					switch (keyLength)
					{
						case 64:
							return 2;
						case 40:
							return 4;
						default:
							return 1;
					}
				case "1.3.14.3.2.7":
					return 3;
				case "1.2.840.113549.3.7":
				default:
					return 0;
			}
		}

		/// <summary>
		/// Rows 1, 2 and 4 share one OID and are told apart only by the key length from
		/// getAsymetricAlgorithmKeyLength.
		/// </summary>
		protected Oid getAsymetricAlgorithmOid(int index)
		{
			switch (index)
			{
				case 1:
				case 2:
				case 4:
					return new Oid("1.2.840.113549.3.2");
				case 3:
					return new Oid("1.3.14.3.2.7");
				case 0:
				default:
					return new Oid("1.2.840.113549.3.7");
			}
		}

		/// <summary>
		/// Example: row 2 saves OID 1.2.840.113549.3.2 with 64, and getAsymetricAlgorithmIndex maps
		/// that pair back to row 2. Rows 0 and 3 save length 0.
		/// </summary>
		protected int getAsymetricAlgorithmKeyLength(int index)
		{
			switch (index)
			{
				case 1:
					return 128;
				case 2:
					return 64;
				case 3:
					return 0; //Fixed
				case 4:
					return 40;
				case 0:
				default:
					return 0; //Fixed
			}
		}
		#endregion

		#region Control functions

		private void buttonAddProfile_Click(object sender, EventArgs e)
		{
			AddProfile(String.Empty);
		}

		/// <summary>
		/// The new entry gets the constructor defaults and the given name. Selecting the last index
		/// raises SelectedIndexChanged, which saves the previously shown entry and loads the new
		/// one before the name box takes focus. The profile is stored only when OK runs
		/// saveChanges.
		/// </summary>
		public void AddProfile(string name)
		{
			SecurityProfileListItem item = new SecurityProfileListItem(null); //New profile

			item.TemporaryProfile.Name = name;

			listSecurityProfiles.Items.Add(item);
			listSecurityProfiles.SelectedIndex = listSecurityProfiles.Items.Count - 1;

			textName.Focus();
		}

		/// <summary>
		/// The selection moves before the entry is removed, so changeActiveProfile loads the
		/// neighbour. Example with entries A, B, C: removing B first selects C, then removes B,
		/// leaving C at index 1. Removing C selects B. Removing the only entry selects index -1,
		/// which resets the controls and disables the group.
		/// </summary>
		private void buttonRemoveProfile_Click(object sender, EventArgs e)
		{
			int index = listSecurityProfiles.SelectedIndex;

			if (index >= 0)
			{
				SecurityProfileListItem profile = (SecurityProfileListItem)listSecurityProfiles.Items[index];

				itemsToDelete.Add(profile);

				if (index < listSecurityProfiles.Items.Count - 1)
				{
					listSecurityProfiles.SelectedIndex = index + 1;
				}
				else
				{
					listSecurityProfiles.SelectedIndex = index - 1;
				}

				listSecurityProfiles.Items.RemoveAt(index);
			}

		}
		#endregion

		/// <summary>
		/// Gives the four select and clear buttons the width of the widest one, as set by the
		/// resources applied in InitializeComponent.
		/// </summary>
		private void resizeButtons()
		{
			int maxWidth = Math.Max(Math.Max(buttonClearEncryptingCertificate.Width, buttonClearSigningCertificate.Width),
				Math.Max(buttonSelectEncryptingCertificate.Width, buttonSelectSigningCertificate.Width));

			buttonClearEncryptingCertificate.Width = maxWidth;
			buttonClearSigningCertificate.Width = maxWidth;
			buttonSelectEncryptingCertificate.Width = maxWidth;
			buttonSelectSigningCertificate.Width = maxWidth;
		}

		private void updateRemoveEnabled()
		{
			// Removal needs an entry whose values are shown.
			buttonRemoveProfile.Enabled = activeProfile != null;
		}

		/// <summary>
		/// The signing controls follow whether a signature certificate is set, and the encryption
		/// controls follow the encryption certificate. The name box and select buttons are not
		/// touched.
		/// </summary>
		private void updateOptionalProperties()
		{
			setSignRelatedEnabled(activeItem.TemporaryProfile.SignatureCertificate != null);
			setEncryptionRelatedEnabled(activeItem.TemporaryProfile.EncryptionCertificate != null);
		}

		private void setEncryptionRelatedEnabled(bool enabled)
		{
			checkEncryptMessages.Enabled = enabled;
			comboAlgorithmEncryption.Enabled = enabled;
			buttonClearEncryptingCertificate.Enabled = enabled;
			buttonDetailEncryptingCertificate.Enabled = enabled;
		}

		private void setSignRelatedEnabled(bool enabled)
		{
			checkSignMessages.Enabled = enabled;
			checkIncludeCertificates.Enabled = enabled;
			comboAlgorithmSign.Enabled = enabled;
			buttonClearSigningCertificate.Enabled = enabled;
			buttonDetailSigningCertificate.Enabled = enabled;
		}

		/// <summary>
		/// A null certificate does nothing. A Certificate without an X509 certificate shows the
		/// warning instead of the details dialog.
		/// </summary>
		private void showCertificate(Certificate certificate)
		{
			if (certificate != null)
			{
				if (certificate.X509Certificate != null)
				{
					X509Certificate2UI.DisplayCertificate(certificate.X509Certificate);
				}
				else
				{
					//No X509 certificate found
					RenriVel.Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.CertificateNotFoundDeletedDetached,
						RenriVel.Resources.UI.Forms.CertificateNotFoundDeletedDetachedCaption,
						MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		private void listSecurityProfiles_DrawItem(object sender, DrawItemEventArgs e)
		{
			// An index of -1 can arrive when the list paints with no items.
			if (e.Index == -1)
			{
				return;
			}

			SecurityProfileListItem profile = listSecurityProfiles.Items[e.Index] as SecurityProfileListItem;

			e.DrawBackground();

			// NoPrefix draws an ampersand in a profile name literally instead of as a mnemonic.
			TextRendererEx.DrawText(e.Graphics, profile.ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.LeftAndRightPadding | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter);
		}

		private void FormEditSecurityProfiles_FormClosed(object sender, FormClosedEventArgs e)
		{
			// The security manger might keep references to the certificates in case the user opened the certificate details (thus causing the Certificate class
			// to lookup the store again. These references keep open the database file so it won't be deleted when deleting older versions when the database is moved.
			// This cleans up the references when this form is closed.
			Program.SecurityManager.CleanUpUnusedReferences();
		}
	}
}
