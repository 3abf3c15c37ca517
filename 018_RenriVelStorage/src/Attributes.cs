/*
 * Declares marker attributes for methods, parameters and return values. The repository methods in
 * this document put ExecuteDbCommand over each method, with the same SQL text the method body
 * runs.
 */
namespace RenriVel.Storage;

using System;

[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
internal sealed class ExecuteDbCommandAttribute(string commandText) : Attribute
{
  public string CommandText { get; } = commandText;
  public bool NoLock { get; set; }
}

/// <summary>
/// AllowMultiple is true, so one method can carry several Replace attributes.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
internal sealed class ReplaceAttribute : Attribute
{
  public string Pattern { get; }
  public string Source { get; }
  public ReplaceAttribute(string source)
  {
    // With one argument, the pattern is the source with a dollar sign in front: source "table"
    // gives pattern "$table".
    Pattern = "$" + source;
    Source = source;
  }

  public ReplaceAttribute(string pattern, string source)
  {
    Pattern = pattern;
    Source = source;
  }
}

[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class ColumnAttribute(string name) : Attribute
{
  public string Name { get; } = name;
}

[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class ParameterAttribute(string name) : Attribute
{
  public string Name { get; } = name;
}

[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
internal sealed class OrdinalAttribute(int value) : Attribute
{
  public int Value { get; } = value;
}

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue,
    AllowMultiple = false, Inherited = true)]
internal sealed class UnspecifiedAttribute : Attribute;

[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue,
    AllowMultiple = false, Inherited = true)]
internal sealed class LocalAttribute : Attribute;
