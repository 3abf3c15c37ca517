/*
 * Sieve action that tags a mail with a category name when performed. Only a mail that is a
 * MailItem is changed, and the folder lookup passed to Perform is not used.
 */
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;

namespace RenriVel.Filters.Sieve
{
    public class AddCategoryAction : ISieveAction
    {
        private readonly IMail mail;
        private readonly string categoryName;

        public AddCategoryAction(IMail mail, string categoryName)
        {
            this.mail = mail;
            this.categoryName = categoryName;
        }

        /// <inheritdoc />
        public void Perform(System.Func<string, Folder> getFolderByPath)
        {
            MailItem item = mail as MailItem;
            // Adding only when the name is absent keeps the category list free of duplicates;
            // other IMail kinds are left alone.
            if ((item != null) && (!item.CategoryNames.Contains(categoryName)))
                item.CategoryNames.Add(categoryName);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return string.Format("add category {0}", categoryName);
        }
    }
}
