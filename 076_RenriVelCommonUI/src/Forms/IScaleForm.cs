using System.Drawing;

namespace RenriVel.Common.UI.Forms
{
	/// <summary>
	/// Implemented by forms that scale themselves for the display DPI.
	/// </summary>
	public interface IScaleForm
	{
		/// <summary>
		/// Gets the calculated scale factor.
		/// </summary>
		SizeF ScaleFactor { get; }
		/// <summary>
		/// Gets if the form is scaled to match current DPI.
		/// </summary>
		bool IsScaled { get; }
	}
}
