/*
 * Options for a rule-building wizard: whether the rule name may be edited, plus four int-keyed
 * string tables for templates, conditions, actions and exceptions.
 */
using System.Text.Json;
using System.Collections.Generic;
using RenriVel.Mail;

namespace RenriVel.Accounts.Rules;

public class RuleWizardOptions
{
    /// <summary>
    /// Defaults to true; the constructor leaves it alone, so callers must set false explicitly.
    /// </summary>
    public bool EditableName { get; set;} = true;

    public Dictionary<int, string> Templates { get; set; }

    public Dictionary<int, string> Conditions { get; set; }

    public Dictionary<int, string> Actions { get; set; }

    public Dictionary<int, string> Exceptions { get; set; }

    public RuleWizardOptions(Dictionary<int, string> templates, Dictionary<int, string> conditions, Dictionary<int, string> actions, Dictionary<int, string> exceptions)
    {
        Templates = templates;
        Conditions = conditions;
        Actions = actions;
        Exceptions = exceptions;
    }
}
