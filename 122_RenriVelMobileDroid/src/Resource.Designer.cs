namespace RenriVel.Mobile.Droid {
	
	
	/// <summary>
	///  Class containing all the designer generated code.
	/// </summary>
	public class Resource : global::_Microsoft.Android.Resource.Designer.ResourceConstant {
	}
}
