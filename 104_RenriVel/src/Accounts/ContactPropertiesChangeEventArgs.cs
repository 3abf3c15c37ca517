/*
 * Carries an IContactIM and a Boolean from an event raiser to its handlers; both are fixed in the
 * constructor and exposed read-only, so handlers cannot change them.
 */
using System;

using RenriVel.Contact;

namespace RenriVel.Accounts
{
	public class ContactPropertiesChangeEventArgs : EventArgs
	{
        #region Private

		private readonly IContactIM contactIM;
        private readonly Boolean initialChange;

        #endregion

        public ContactPropertiesChangeEventArgs(IContactIM contactim, Boolean initialchange)
		{
            this.contactIM = contactim;
            this.initialChange = initialchange;
		}

        public IContactIM ContactIM 
        {
            get { return this.contactIM; }
        }
        public Boolean InitialChange 
        {
            get { return this.initialChange; }
        }
	}
}
