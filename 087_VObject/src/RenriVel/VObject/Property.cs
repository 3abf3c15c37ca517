using System;

namespace RenriVel.VObject;

/// <summary>
/// A vObject content line: a name, an optional group, parameters and one or more values.
/// Subclasses say which value types they take, whether they take several and whether they may change.
/// </summary>
public abstract class Property
{
	private readonly string name;
	private ParameterCollection parameters;
	private Value[] values;

	protected Property(string name, Value value)
		: this(name, new ParameterCollection(), value)
	{
	}

	protected Property(string name, ParameterCollection parameters, Value value)
		: this(name, parameters, value is null ? Array.Empty<Value>() : new[] { value })
	{
	}

	protected Property(string name, Value[] values)
		: this(name, new ParameterCollection(), values)
	{
	}

	protected Property(string name, ParameterCollection parameters, Value[] values)
	{
		this.name = name;
		this.parameters = parameters ?? new ParameterCollection();
		CheckValues(values);
		this.values = values;
	}

	public string Name => name;

	/// <summary>
	/// Gets or sets the group prefix of the content line (vCard "item1.TEL").
	/// </summary>
	public string? Group { get; set; }

	public ParameterCollection Parameters => parameters;

	/// <summary>
	/// Gets or sets the first value of the property.
	/// </summary>
	public Value Value
	{
		get => values.Length > 0 ? values[0] : null!;
		set => Values = value is null ? Array.Empty<Value>() : new[] { value };
	}

	public Value[] Values
	{
		get => values;
		set
		{
			if (IsImmutable)
				throw new InvalidOperationException($"The {Name} property cannot be changed.");
			CheckValues(value);
			values = value;
		}
	}

	/// <summary>
	/// Says whether a value is of a type this property takes.
	/// </summary>
	protected abstract bool IsAllowedValue(Value value);

	protected virtual bool IsMultiValued => false;

	protected virtual bool IsImmutable => false;

	/// <summary>
	/// Copies the property with its own parameter collection; the values are shared, being treated as unchanging.
	/// </summary>
	public virtual Property Clone()
	{
		var clone = (Property)MemberwiseClone();
		clone.parameters = new ParameterCollection(parameters);
		return clone;
	}

	private void CheckValues(Value[] values)
	{
		if (values is null)
			throw new ArgumentNullException(nameof(values));
		if (values.Length > 1 && !IsMultiValued)
			throw new ArgumentException($"The {Name} property takes one value.", nameof(values));
		foreach (var value in values)
		{
			if (!IsAllowedValue(value))
				throw new ArgumentException($"The {Name} property does not take a {value?.GetType().Name ?? "null"} value.", nameof(values));
		}
	}
}
