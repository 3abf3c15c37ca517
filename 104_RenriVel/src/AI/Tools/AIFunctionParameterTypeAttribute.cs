namespace RenriVel.AI.Tools;

/// <summary>
/// Marks a type that tools take as a parameter: an object the model fills in (such as a search
/// query).
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
sealed class AIFunctionParameterTypeAttribute : Attribute
{
}
