using RenriVel.Contact;
using RenriVel.Resources.UI;

namespace RenriVel.UI.Controls.Contact;

public partial class ControlContacts
{
    protected partial class ContactItemBehaviour
    {
        /// <summary>
        /// One choice of the Gender column's drop-down: the gender and its caption.
        /// </summary>
        public class UIGender
        {
            public UIGender(Gender gender)
            {
                Gender = gender;
            }

            public Gender Gender { get; }

            /// <summary>
            /// Male and Female have their own captions; any other value is Unspecified.
            /// </summary>
            public string Caption => Gender switch
            {
                Gender.Male => Controls_base.Male,
                Gender.Female => Controls_base.Female,
                _ => Controls_base.Unspecified,
            };
        }
    }
}
