/*
 * Wraps several mail notification actions into one named group with its own title. The constructor
 * copies the given actions into a read-only list. The group's payload is built on demand: `Data`
 * serializes the title plus each child's `SerializableData` to JSON, while `SerializableData`
 * yields a DTO that also carries the name, so groups can nest inside other groups. Equality and
 * hashing both take the children into account in order.
 */
using RenriVel.QuickActions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace RenriVel.UI.Mail.Notifications
{
    /// <summary>
    /// Provides a mail notification action with multiple actions.
    /// </summary>
    public class CustomMailNotificationAction : MailNotificationAction
    {
        #region .ctor

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="CustomMailNotificationAction"/> class
        /// </summary>
        public CustomMailNotificationAction(
            string title,
            IEnumerable<MailNotificationAction> actions)
        {
            Title = title;

            // Copying into a new list means later changes to the caller's sequence do not reach
            // `Actions`; a null `actions` makes `AddRange` throw.
            var L = new List<MailNotificationAction>();
            L.AddRange(actions);
            Actions = L.AsReadOnly();
        }

        #endregion

        #region Internal class DataDTO

        /// <summary>
        /// Payload for `Data`: only the title and the children's DTOs, without a name.
        /// </summary>
        internal class DataDTO
        {
            #region .ctor

            [JsonConstructor]
            public DataDTO(
                string title,
                IReadOnlyList<IMailNotificationActionDTO> actions)
            {
                Title = title;
                Actions = actions;
            }

            #endregion

            #region Properties

            public string Title { get; }

            public IReadOnlyList<IMailNotificationActionDTO> Actions { get; }

            #endregion
        }

        #endregion

        #region Internal class DTO

        /// <summary>
        /// Adds `Name` so a group can sit as an `IMailNotificationActionDTO` inside another group's
        /// child list.
        /// </summary>
        internal class DTO
            : DataDTO,
            IMailNotificationActionDTO
        {
            #region .ctor

            [JsonConstructor]
            public DTO(
                string name,
                string title,
                IReadOnlyList<IMailNotificationActionDTO> actions)
                : base(title, actions)
            {
                Name = name;
            }

            #endregion

            #region Properties

            public string Name { get; }

            #endregion
        }

        #endregion

        #region MailNotificationAction overrides

        public override string Name => "Custom";

        public override ActionType? ActionType => (ActionType?)(-666);

        public override string Data
        {
            get
            {
                // Each child is converted through its own `SerializableData`, so nested groups are
                // converted recursively before serialization through the source-generated context.
                return JsonSerializer.Serialize(
                    new DataDTO(
                        Title,
                        Actions
                            .Select(a => a.SerializableData)
                            .ToList()),
                    MailNotificationJsonSourceGenerationContext.Default.CustomMailNotificationAction_DataDTO);
            }
        }

        public override string FullTitle => Title;

        /// <summary>
        /// Children titled "Archive" and "Delete" give "Archive, Delete"; with no children the
        /// result is an empty string.
        /// </summary>
        public override string Subtitle
            => string.Join(
                ", ",
                Actions.Select(a => a.Title));

        internal override IMailNotificationActionDTO SerializableData
            => new DTO(
                Name,
                Title,
                Actions
                    .Select(a => a.SerializableData)
                    .ToList());

        public override string Title { get; }

        public IReadOnlyList<MailNotificationAction> Actions { get; }

        public override string GetShortButtonTitle(
            IEnumerable<MailNotificationAction> other)
            => Title;

        public override bool Equals(MailNotificationAction? other)
        {
            // A null `other` fails here through `?.`. The children are then compared pairwise in
            // order by `SequenceEqual` using their own `Equals`, so the same actions in a
            // different order are not equal.
            if (other?.Name == Name &&
                other.Title == Title &&
                other is CustomMailNotificationAction a)
            {
                return a.Actions.SequenceEqual(Actions);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Children are added in sequence, so the hash is order-sensitive like `Equals`.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = new HashCode();
            hash.Add(Name);
            hash.Add(Title);
            foreach (var action in Actions)
                hash.Add(action);
            return hash.ToHashCode();
        }

        #endregion
    }
}
