/*
 * Exception that carries, besides its message, the list of actions that the error concerns.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.QuickActions
{
    public class QuickActionDependencyException : Exception
    {
        public List<Action> Actions { get; private set; }

        public QuickActionDependencyException(List<Action> actions, string message) : base(message)
        {
            Actions = actions;
        }
    }
}
