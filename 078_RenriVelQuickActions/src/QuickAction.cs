using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using RenriVel.QuickActions.Classification;

namespace RenriVel.QuickActions
{
    /// <summary>
    /// A quick action the user made: a named, ordered list of actions run at once, with an
    /// optional shortcut.
    /// </summary>
    public class QuickAction : IQuickAction
    {
        private const string DataTypeString = "String";
        private const string DataTypeClassification = "Classification";
        private const string DataTypeAddNote = "AddNote";

        public QuickAction(string name, int order, int shortcut, List<Action> actions)
        {
            this.name = name;
            this.order = order;
            this.shortcut = shortcut;
            this.actions = actions ?? new List<Action>();
        }

        private string name;
        private int order;
        private int shortcut;
        private List<Action> actions;

        /// <summary>
        /// The manager that keeps the action; a change is saved through it.
        /// </summary>
        internal QuickActionsManager? Manager { get; set; }

        public string Name
        {
            get => this.name;
            set { this.name = value; Manager?.Save(); }
        }

        public int Order
        {
            get => this.order;
            set { this.order = value; Manager?.Save(); }
        }

        public int Shortcut
        {
            get => this.shortcut;
            set { this.shortcut = value; Manager?.Save(); }
        }

        public List<Action> Actions
        {
            get => this.actions;
            set { this.actions = value ?? new List<Action>(); Manager?.Save(); }
        }

        /// <summary>
        /// The actions split into blocks: each action that creates a mail starts a block for that
        /// mail; actions before the first of them form a block on the selected items.
        /// </summary>
        public IEnumerable<ActionBlock> ActionBlocks
        {
            get
            {
                var blocks = new List<ActionBlock>();
                ActionBlock? current = null;
                foreach (var action in Actions)
                {
                    if (IsNewMailAction(action.ActionType))
                    {
                        current = new ActionBlock { IsNewMailBlock = true };
                        blocks.Add(current);
                    }
                    else if (current == null)
                    {
                        current = new ActionBlock();
                        blocks.Add(current);
                    }

                    current.AddAction(action);
                }

                return blocks;
            }
        }

        private static bool IsNewMailAction(ActionType type)
        {
            return type == ActionType.CreateBlankEmail || type == ActionType.CreateReply || type == ActionType.CreateReplyAll
                || type == ActionType.CreateForward || type == ActionType.CreateForwardAsAttachment || type == ActionType.CreateForwardAsOriginal;
        }

        public string GetActionsJson()
        {
            var array = new JsonArray();
            foreach (var action in Actions)
            {
                var item = new JsonObject { ["ActionType"] = action.ActionType.ToString() };
                switch (action.ActionData)
                {
                    case null:
                        break;
                    case ClassificationQuickActionData classification:
                        item["DataType"] = DataTypeClassification;
                        item["ActionData"] = JsonSerializer.SerializeToNode(classification);
                        break;
                    case AddNoteQuickActionData note:
                        item["DataType"] = DataTypeAddNote;
                        item["ActionData"] = JsonSerializer.SerializeToNode(note);
                        break;
                    default:
                        item["DataType"] = DataTypeString;
                        item["ActionData"] = action.ActionData.ToString();
                        break;
                }

                array.Add(item);
            }

            return array.ToJsonString();
        }

        /// <summary>
        /// Reads actions written by <see cref="GetActionsJson"/>.
        /// </summary>
        /// <summary>
        /// Checks that every action setting up or sending an email follows an action that creates
        /// one; returns the description of the first one that does not, or null when all do.
        /// </summary>
        public static string? VerifyActions(List<Action> actions)
        {
            bool hasNewMail = false;
            foreach (var action in actions)
            {
                if (IsNewMailAction(action.ActionType))
                {
                    hasNewMail = true;
                    continue;
                }

                var group = ActionTypeConvert.GetActionGroup(action.ActionType);
                if (!hasNewMail && (group == Resources.Base.GroupEmailSettings || group == Resources.Base.GroupEmailSending))
                {
                    return string.Format(Resources.Base.ActionNeedsEmailCreation, ActionTypeConvert.GetActionName(action.ActionType));
                }
            }

            return null;
        }

        public static List<Action> ParseActionsJson(string json)
        {
            var result = new List<Action>();
            if (string.IsNullOrEmpty(json) || JsonNode.Parse(json) is not JsonArray array)
            {
                return result;
            }

            foreach (var node in array.OfType<JsonObject>())
            {
                if (!System.Enum.TryParse(node["ActionType"]?.GetValue<string>(), out ActionType type))
                {
                    continue;
                }

                var data = node["ActionData"];
                object? actionData = node["DataType"]?.GetValue<string>() switch
                {
                    DataTypeClassification => data?.Deserialize<ClassificationQuickActionData>(),
                    DataTypeAddNote => data?.Deserialize<AddNoteQuickActionData>(),
                    DataTypeString => data?.GetValue<string>(),
                    _ => null,
                };
                result.Add(new Action { ActionType = type, ActionData = actionData });
            }

            return result;
        }

        public bool Equals(IQuickAction? other)
        {
            return other != null && Name == other.Name && Order == other.Order && Shortcut == other.Shortcut
                && GetActionsJson() == other.GetActionsJson();
        }

        public override bool Equals(object? obj) => obj is IQuickAction other && Equals(other);

        public override int GetHashCode() => (Name ?? string.Empty).GetHashCode() ^ Order;
    }
}
