using Microsoft.Extensions.AI;

namespace RenriVel.AI;

static class AIFunctionExtensions
{
    extension(AIFunction function)
    {
        /// <summary>
        /// Returns whether this function requires explicit user approval before it can be executed.
        /// </summary>
        /// <remarks>
        /// Either the function is already wrapped in an <see cref="ApprovalRequiredAIFunction"/>,
        /// or it carries the <c>approval-required</c> flag in its additional properties.
        /// </remarks>
        public bool RequiresApproval
        {
            get
            {
                // An existing wrapper counts as approval-required, so wrapping again is skipped.
                if (function is ApprovalRequiredAIFunction)
                {
                    return true;
                }
                else if (function.AdditionalProperties.TryGetValue(
                    "approval-required", out object? approvalRequired)  && approvalRequired is bool b && b)
                {
                    return true;
                }

                return false;
            }
        }
    }

    /// <summary>
    /// Wraps the function in an <see cref="ApprovalRequiredAIFunction"/> if
    /// <c>RequiresApproval</c> returns true; otherwise returns the function unchanged.
    /// </summary>
    /// <param name="function">The AI function.</param>
    /// <returns>An approval-required wrapper or the original function.</returns>
    public static AIFunction AsApprovalRequiredAIFunctionIfNeeded(this AIFunction function)
    {
        // Functions needing approval are wrapped; all others are returned as the same instance.
        if (!function.RequiresApproval)
        {
            return function;
        }
        return new ApprovalRequiredAIFunction(function);
    }
}
