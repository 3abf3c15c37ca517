/*
 * Records a sieve action that adds or removes one category name on a stored mail. Perform applies
 * the fixed direction only when the mail is a MailItem, and ToString gives text such as "Add
 * category Work".
 */
using System;
using System.Collections.Generic;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Mail;

namespace RenriVel.Filters.Sieve
{
    public class UpdateCategoryAction : ISieveAction
    {
        public enum UpdateType
        {
            Add,
            Remove
        }

        private readonly UpdateType updateType;
        private readonly IMail mail;
        private readonly string categoryName;

        public UpdateCategoryAction(UpdateType updateType, IMail mail, string categoryName)
        {
            this.updateType = updateType;
            this.mail = mail;
            this.categoryName = categoryName;
        }

        public void Perform(Func<string, Folder> getFolderByPath)
        {
            // Other IMail types have no category list, so Perform returns without change.
            if (!(mail is MailItem storedMail)) return;

            // Any UpdateType value outside Add and Remove, such as one cast from an integer,
            // throws ArgumentOutOfRangeException.
            if (updateType == UpdateType.Add)
                storedMail.CategoryNames.Add(categoryName);
            else if (updateType == UpdateType.Remove)
                storedMail.CategoryNames.Remove(categoryName);
            else
                throw new ArgumentOutOfRangeException(nameof(updateType));
        }

        public override string ToString()
        {
            return $"{updateType} category {categoryName}";
        }
    }
}
