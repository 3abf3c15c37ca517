using System;
using RenriVel.Accounts;
using RenriVel.Storage.Application;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Offers in a combo box how far back an account keeps its mail synchronized (everything, or
	/// the last week up to the last year) and writes the choice to the account's configuration.
	/// </summary>
	internal class LimitedSyncOptionsUIHelper
	{
		private static readonly (string Text, TimeSpan? Window)[] options =
		{
			("Everything", null),
			("1 week", TimeSpan.FromDays(7)),
			("2 weeks", TimeSpan.FromDays(14)),
			("1 month", TimeSpan.FromDays(30)),
			("3 months", TimeSpan.FromDays(91)),
			("6 months", TimeSpan.FromDays(182)),
			("1 year", TimeSpan.FromDays(365))
		};

		private readonly ComboBoxWithDataGrid comboBox;
		private readonly int initialIndex;

		public LimitedSyncOptionsUIHelper(IAccount account, ComboBoxWithDataGrid comboBox)
		{
			this.comboBox = comboBox;

			comboBox.Items.Clear();
			foreach (var option in options)
				comboBox.Items.Add(option.Text);

			initialIndex = 0;
			if (account?.Configuration is IAccountConfigurationWithLimitedSync configuration && configuration.LimitedSyncEnabled)
			{
				// The nearest offered window stands for the stored one.
				double nearest = double.MaxValue;
				for (int i = 1; i < options.Length; i++)
				{
					double distance = Math.Abs((options[i].Window.Value - configuration.LimitedSyncWindow).TotalDays);
					if (distance < nearest)
					{
						nearest = distance;
						initialIndex = i;
					}
				}
			}

			comboBox.SelectedIndex = initialIndex;
			comboBox.Enabled = account?.Configuration is IAccountConfigurationWithLimitedSync;
		}

		/// <summary>
		/// Whether the user chose another period than the account had.
		/// </summary>
		public bool LimitedSyncValueChanged => SelectedIndex != initialIndex;

		private int SelectedIndex => Math.Min(Math.Max(comboBox.SelectedIndex, 0), options.Length - 1);

		/// <summary>
		/// Writes the chosen period to the configuration (of an account that keeps one).
		/// </summary>
		public void UpdateLimitedTimeSyncConfiguration(IAccountConfiguration configuration, Folder accountFolder)
		{
			if (configuration is not IAccountConfigurationWithLimitedSync limitedSyncConfiguration)
				return;

			var option = options[SelectedIndex];
			limitedSyncConfiguration.LimitedSyncEnabled = option.Window.HasValue;
			if (option.Window.HasValue)
				limitedSyncConfiguration.LimitedSyncWindow = option.Window.Value;
		}
	}
}
