/*
 * Marker attributes: AIFunctionsType tags a class of tool methods, AIFunction and ApprovalRequired
 * tag methods, and Inject tags parameters that CustomDependencyInjectionBinding fills from
 * services.
 */
namespace RenriVel.AI.Tools;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
sealed class AIFunctionsTypeAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
sealed class AIFunctionAttribute : Attribute
{
    public bool ExcludeResultSchema { get; set; }
}

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
sealed class ApprovalRequiredAttribute : Attribute
{
}

[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
sealed class InjectAttribute : Attribute
{
}
