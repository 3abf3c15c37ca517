namespace RenriVel.Protocols.Jabber.Registration
{
    using System.Collections.Generic;
    using System.Linq;
    using Resources;
    using Sharp.Xmpp.Extensions.Dataforms;

    /// <summary>
    /// A representation of a registration form containing various
    /// fields.
    /// </summary>
    public class RegistrationForm
    {
        /// <summary>
        /// Initializes an instance of the <c>RegistrationForm</c> class.
        /// </summary>
        /// <param name="requestForm">
        /// The Sharp Xmpp request form.
        /// </param>
        public RegistrationForm(RequestForm requestForm)
        {
            // Both flags stay false unless they are set here, so a form built from a field list
            // reports itself as non-standard and without instructions.
            if (requestForm.IsStandardForm)
            {
                IsStandardRegistrationForm = true;
            }
            if (!string.IsNullOrWhiteSpace(requestForm.Instructions))
            {
                this.Instructions = requestForm.Instructions;
                InstructionsProvided = true;
            }
            else
            {
                // When the server sends blank instructions, the default text is used but
                // InstructionsProvided stays false. This lets callers tell supplied text from the
                // fallback.
                this.Instructions = Jabber_base.StandardLoginFormInstructions;
            }
            // Null entries are skipped. A field of an unsupported type throws from Field and fails
            // the whole form.
            foreach (var dataField in requestForm.Fields.Where(f => f is not null))
            {
                Fields.Add(new Field(dataField, requestForm));
            }
        }

        public RegistrationForm(List<Field> fields)
        {
            // Keeps the caller's list itself, so later changes to it are visible in Fields.
            this.Fields = fields;
            Instructions = Jabber_base.StandardLoginFormInstructions;
        }

        /// <summary>
        /// Whether or not the current form is a standard registration
        /// form.
        /// </summary>
        public bool IsStandardRegistrationForm { get; private set; }

        /// <summary>
        /// Instructions on how to fill out the form.
        /// </summary>
        public string? Instructions { get; private set; }

        /// <summary>
        /// Whether or not instructions were provided.
        /// </summary>
        public bool InstructionsProvided { get; private set; }

        /// <summary>
        /// The fields in the form.
        /// </summary>
        public List<Field> Fields { get; private set; } = [];
    }
}
