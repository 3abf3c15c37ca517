/*
 * Decides how one AI function parameter is bound: one marked Inject, other than IServiceProvider
 * itself, is resolved from the call's services, null when absent, and hidden from the schema.
 */
using System.Text.Json;
using Microsoft.Extensions.AI;

namespace RenriVel.AI.Tools;

public static partial class CustomParameterBinding
{
    public static AIFunctionFactoryOptions.ParameterBindingOptions CustomDependencyInjectionBinding(System.Reflection.ParameterInfo parameter)
    {
        if (parameter.IsDefined(typeof(InjectAttribute), inherit: true) && parameter.ParameterType != typeof(IServiceProvider))
        {
            return new AIFunctionFactoryOptions.ParameterBindingOptions {
                BindParameter = (parameter, arguments) => arguments.Services?.GetService(parameter.ParameterType),
                ExcludeFromSchema = true,
            };
        }

        // Returning default leaves the parameter to the factory's normal binding.
        return default;
    }
}
