#region Using Directives

#endregion
namespace RenriVel.VObject;
/// <summary>
///     Represents a generic vObject Component.
/// </summary>
public abstract class Component
{
	/// <summary>
	///     Initializes a new instance of the <see cref="Component">Component</see> class.
	/// </summary>
	/// <param name="name">The name of the component.</param>
	protected Component(string name)
	{
		// The name is kept as given; lookups in ComponentCollection compare it case-insensitively.
		this.name=name;
		properties=new PropertyCollection();
		components=new ComponentCollection();
	}
	/// <summary>
	///     Initializes a new instance of the <see cref="Component">Component</see> class.
	///     Specifies the <see cref="PropertyCollection">PropertyCollection</see> to use.
	/// </summary>
	/// <param name="name">The name of the component.</param>
	/// <param name="properties">
	///     The <see cref="PropertyCollection">PropertyCollection</see> to use when initializing the
	///     <see cref="Component">Component</see>.
	/// </param>
	protected Component(string name, PropertyCollection properties)
	{
		this.name=name;
		// The given collection is stored, not copied, so the caller and the component share it.
		this.properties=properties;
		components=new ComponentCollection();
	}
	/// <summary>
	///     Gets the name of the <see cref="Component">Component</see>.
	/// </summary>
	public string Name=>name;
	/// <summary>
	///     Gets the properties applied to the <see cref="Component">Component</see>.
	/// </summary>
	public PropertyCollection Properties=>properties;
	public ComponentCollection Components=>components;
	public Component Clone()
	{
		// The subclass creates an empty instance of its own type; properties and subcomponents are
		// then deep-copied here, so CloneComponent should not copy them itself.
		var clone=CloneComponent();
		foreach(var property in this.Properties)
			clone.Properties.Add(property.Clone());
		foreach(Component subComponent in Components)
			clone.Components.Add(subComponent.Clone());
		return clone;
	}
	protected abstract Component CloneComponent();
	private readonly string name;
	private readonly PropertyCollection properties;
	private readonly ComponentCollection components;
}
