namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	/// <summary>
	/// Method used to recolour a button image when one of the invert flags applies.
	/// </summary>
	public enum ImageInvertAlgorithm
	{
		/// <summary>
		/// Mixes a black and white image 50% with a specified colour.
		/// This will look good on colour otherwise mono images.
		/// </summary>
		Tint,
		/// <summary>
		/// When an image is neutral, i.e. it only contains shades of black and white.
		/// The image is sharpened and the neutral colours converted to the specified
		/// colour tint and white.
		/// </summary>
		DarkNeutralToTint,
		/// <summary>Plain colour inversion.</summary>
		Invert,
		/// <summary>Inversion of lightness that keeps the hue (as Inkscape's negative filter).</summary>
		Inkscape
	}
}
