namespace RenriVel.Import.Pst.Rule;

/// <summary>
/// A pst rule form
/// </summary>
public class Form
{
	/// <summary>
	/// Instantiates a new instance of the Form class
	/// </summary>
	/// <param name="name">The form's name</param>
	/// <param name="className">The class's name</param>
	public Form(string name, string className)
	{
		// Both names are stored exactly as supplied, with no check for null or empty.
		Name = name;
		ClassName = className;
	}

	/// <summary>
	/// The name
	/// </summary>
	public string Name { get; set; }

	/// <summary>
	/// The class
	/// </summary>
	public string ClassName { get; set; }
}
