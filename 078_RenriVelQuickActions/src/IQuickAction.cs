/*
 * Describes a named quick action with an order, a shortcut, its actions as a list and as blocks,
 * and a JSON export.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.QuickActions
{
    public interface IQuickAction : IEquatable<IQuickAction>
    {
        string Name { get; set; }

        int Order { get; set; }

        int Shortcut { get; set; }

        List<Action> Actions { get; set; }

        IEnumerable<ActionBlock> ActionBlocks { get; }

        string GetActionsJson();
    }
}
