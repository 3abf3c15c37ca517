/*
 * Activation options with values 1, 2 and 4, so they can be combined bitwise.
 */
namespace RenriVel.Utils
{
	public enum ActivateOptions
	{
		None = 0,
		DesignMode = 1,
		NoErrorUI = 2,
		NoSplashScreen = 4
	}
}
