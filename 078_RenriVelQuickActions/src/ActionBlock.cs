/*
 * Collects the steps of one mail block and pulls the subject, body, template and signature
 * settings out of the incoming actions into properties. Subject, body and template steps are
 * absorbed and never reach Actions. Every other step, signature included, is kept in call order.
 */
namespace RenriVel.QuickActions
{
    public class ActionBlock
    {
        public bool IsNewMailBlock { get; internal set; }

        public string? Subject { get; internal set; }

        public string? Body { get; internal set; }

        public Guid? TemplateId { get; internal set; }

        public Guid? SignatureId { get; internal set; }

        public IReadOnlyList<Action> Actions => actions;

        private readonly List<Action> actions = new();

        public void AddAction(Action action)
        {
            if (action.ActionType == ActionType.AddSubject)
            {
                Subject = action.ActionData?.ToString();
                return;
            }

            if (action.ActionType == ActionType.AddBody)
            {
                Body = action.ActionData?.ToString();
                return;
            }

            // A template replaces any subject or body set earlier, so order matters: AddSubject
            // then UseTemplate leaves Subject null, while UseTemplate then AddSubject keeps the
            // subject. A null payload still clears the text but keeps the previous TemplateId. A
            // payload that is not a GUID string makes Guid.Parse throw FormatException.
            if (action.ActionType == ActionType.UseTemplate)
            {
                Subject = null;
                Body = null;

                var templateIdString = action.ActionData?.ToString();

                if (templateIdString != null)
                {
                    TemplateId = Guid.Parse(templateIdString);
                }

                return;
            }

            if (action.ActionType == ActionType.UseSignature)
            {
                var signatureIdString = action.ActionData?.ToString();

                if (signatureIdString != null)
                {
                    SignatureId = Guid.Parse(signatureIdString);
                }
            }

            actions.Add(action);
        }
    }
}
