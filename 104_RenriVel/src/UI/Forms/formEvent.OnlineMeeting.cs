using RenriVel.Accounts.OnlineMeeting;

namespace RenriVel.UI.Forms
{
	public partial class formEvent
	{
		/// <summary>
		/// An online meeting provider as the event window's provider box lists it, with the name it
		/// is shown under. The placeholder entry has no provider.
		/// </summary>
		private class UIOnlineMeetingProvider
		{
			public UIOnlineMeetingProvider(IOnlineMeetingProvider? provider, string name)
			{
				Provider = provider;
				Name = name;
			}

			public IOnlineMeetingProvider? Provider { get; }

			public string Name { get; }

			public override string ToString() => Name;
		}
	}
}
