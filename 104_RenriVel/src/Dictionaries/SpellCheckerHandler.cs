using System;
using System.Windows.Forms;

namespace RenriVel.Dictionaries
{
	/// <summary>
	/// Connects a window's text boxes to one kind of spell checker settings: offers the language
	/// menu and tells the boxes when the spell checker changed (other language, checking switched)
	/// or when its words changed and the text must be checked again.
	/// </summary>
	public class SpellCheckerHandler
	{
		private readonly Control owner;

		public SpellCheckerHandler(SpellCheckerSettings spellCheckerSettings, Control owner)
		{
			SpellCheckerSettings = spellCheckerSettings;
			this.owner = owner;

			spellCheckerSettings.Changed += SpellCheckerSettings_Changed;
			DictionaryManager.Instance.CustomWordsChanged += DictionaryManager_CustomWordsChanged;
			if (owner != null)
				owner.Disposed += Owner_Disposed;
		}

		public SpellCheckerSettings SpellCheckerSettings { get; }

		/// <summary>
		/// Raised when another spell checker is to be used or checking was switched on or off.
		/// </summary>
		public event EventHandler SpellCheckerChanged;

		/// <summary>
		/// Raised when the words of the spell checker changed, so the text is checked again.
		/// </summary>
		public event EventHandler SpellCheckerNeedsUpdate;

		/// <summary>
		/// Fills the items with the spell check switch and the languages to choose from.
		/// </summary>
		public void CreateContextMenu(ToolStripItemCollection items)
		{
			items.Clear();

			var useItem = new ToolStripMenuItem("Check spelling") { Checked = SpellCheckerSettings.UseSpellChecker, CheckOnClick = true };
			useItem.CheckedChanged += (s, e) => SpellCheckerSettings.UseSpellChecker = useItem.Checked;
			items.Add(useItem);
			items.Add(new ToolStripSeparator());

			IDictionarySetting active = SpellCheckerSettings.ActiveSetting;
			foreach (IDictionarySetting setting in SpellCheckerSettings.AvailableSettings)
			{
				IDictionarySetting choice = setting;
				var item = new ToolStripMenuItem(choice.ToString())
				{
					Checked = choice.Equals(active),
					Enabled = SpellCheckerSettings.UseSpellChecker
				};
				item.Click += (s, e) => SpellCheckerSettings.ActiveSetting = choice;
				items.Add(item);
			}
		}

		public void CreateContextMenu(ContextMenuStrip menu)
		{
			CreateContextMenu(menu.Items);
		}

		/// <summary>
		/// Adds one item to the items whose drop-down holds the spell check switch and the languages.
		/// </summary>
		public void CreateContextMenuWithParentMenu(ToolStripItemCollection items)
		{
			var parent = new ToolStripMenuItem("Spell check language");
			CreateContextMenu(parent.DropDownItems);
			items.Add(parent);
		}

		private void SpellCheckerSettings_Changed(object sender, EventArgs e)
		{
			Raise(SpellCheckerChanged);
		}

		private void DictionaryManager_CustomWordsChanged(object sender, EventArgs e)
		{
			Raise(SpellCheckerNeedsUpdate);
		}

		private void Raise(EventHandler handler)
		{
			if (handler == null)
				return;

			// The settings and the words may change on another thread; the boxes are told on theirs.
			if (owner != null && owner.IsHandleCreated && owner.InvokeRequired)
				owner.BeginInvoke(handler, this, EventArgs.Empty);
			else
				handler(this, EventArgs.Empty);
		}

		private void Owner_Disposed(object sender, EventArgs e)
		{
			SpellCheckerSettings.Changed -= SpellCheckerSettings_Changed;
			DictionaryManager.Instance.CustomWordsChanged -= DictionaryManager_CustomWordsChanged;
		}
	}
}
