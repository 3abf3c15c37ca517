/*
 * Event data listing the rules affected. Both constructors store an array, so one rule becomes a
 * one-element array.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Text.Json;
using RenriVel.Commands;
using RenriVel.Mail;

namespace RenriVel.Accounts.Rules;

public class RuleEventArgs : EventArgs
{
    public RuleEventArgs(IRule rule)
    {
        Rules = [rule];
    }

    /// <summary>
    /// When handed an existing array, params stores that same array and does not copy it.
    /// </summary>
    public RuleEventArgs(params IRule[] rules)
    {
        Rules = rules;
    }

    public IRule[] Rules { get; }
}
