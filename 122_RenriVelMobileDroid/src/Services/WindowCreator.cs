using Microsoft.Maui.Controls;

namespace RenriVel.Mobile.Droid.Services
{
	/// <summary>
	/// Create multiple Activity - https://docs.microsoft.com/en-us/dotnet/maui/user-interface/windows#hybrid-multi-window-applications
	/// </summary>
	internal class WindowCreator : IWindowCreator
	{
		/// <summary>
		/// Holds no state or behaviour beyond this empty constructor.
		/// </summary>
		public WindowCreator()
		{
		}
	}
}
