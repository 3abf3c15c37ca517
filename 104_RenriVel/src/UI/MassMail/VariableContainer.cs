using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace RenriVel.UI.MassMail;

/// <summary>
/// The mail-merge variables a platform offers, by category; some of them depend on the recipient.
/// </summary>
public abstract class VariableContainer
{
    /// <summary>
    /// A placeholder: {Name} or {Name[fallback]}.
    /// </summary>
    private static readonly Regex placeholderRegex = new Regex(@"\{(?<name>[^{}\[\]]+)(\[(?<fallback>[^\]]*)\])?\}", RegexOptions.Compiled);

    public abstract IEnumerable<Variable> AllVariables { get; }

    public abstract IEnumerable<VariableCategory> AllCategories { get; }

    public abstract IEnumerable<Variable> RecipientSpecificVariables { get; }

    /// <summary>
    /// Whether the text holds a placeholder of one of the variables.
    /// </summary>
    public bool ContainsVariable(string text, IEnumerable<Variable> variables)
    {
        if (string.IsNullOrEmpty(text))
            return false;

        var list = variables.ToList();
        foreach (Match match in placeholderRegex.Matches(text))
        {
            string name = match.Groups["name"].Value;
            if (list.Any(v => v.CanProcess(name.AsSpan())))
                return true;
        }

        return false;
    }

    /// <summary>
    /// The text with each placeholder of a variable replaced by the variable's value for the
    /// context (or the placeholder's fallback); other placeholders stay as they are.
    /// </summary>
    public string ReplaceVariables(string text, object context)
    {
        if (string.IsNullOrEmpty(text))
            return text;

        var variables = AllVariables.ToList();
        return placeholderRegex.Replace(text, match =>
        {
            string name = match.Groups["name"].Value;
            string fallback = match.Groups["fallback"].Success ? match.Groups["fallback"].Value : null;
            foreach (Variable variable in variables)
            {
                if (variable.TryProcess(name.AsSpan(), fallback, context, out string replace))
                    return replace ?? string.Empty;
            }

            return match.Value;
        });
    }
}

public static class VariableContainerExtensions
{
    /// <summary>
    /// Whether the text holds a placeholder of any variable of the container.
    /// </summary>
    public static bool ContainsVariable(this string text, VariableContainer container)
    {
        return container.ContainsVariable(text, container.AllVariables);
    }

    /// <summary>
    /// Whether the text holds a placeholder of a variable that depends on the recipient.
    /// </summary>
    public static bool ContainsRecipientVariable(this string text, VariableContainer container)
    {
        return container.ContainsVariable(text, container.RecipientSpecificVariables);
    }
}
