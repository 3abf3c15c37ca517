using RenriVel.Mail;
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Filters.Sieve
{
	/// <summary>
	/// Adds a category to an email.
	/// </summary>
	public class AddCategoryAction : ISieveAction
	{
		private readonly IMail mail;
		private readonly string categoryName;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddCategoryAction" /> class.
		/// </summary>
		/// <param name="mail">E-mail.</param>
		/// <param name="categoryName">The name of the category to add.</param>
		public AddCategoryAction(IMail mail, string categoryName)
		{
			this.mail = mail;
			this.categoryName = categoryName;
		}

		/// <summary>
		/// Performs this action.
		/// </summary>
		public void Perform()
		{
			// Only a MailItem carries categories, so any other IMail is left untouched; the
			// Contains check keeps a repeated add from duplicating the name.
			if (this.mail is MailItem mailItem && !mailItem.CategoryNames.Contains(this.categoryName))
			{
				mailItem.CategoryNames.Add(this.categoryName);
			}
		}

		/// <summary>
		/// Converts the value of this instance to its equivalent string representation.
		/// </summary>
		/// <returns>A string representation of value of this instance.</returns>
		public override string ToString()
		{
			// The result is a log-style description of the action, not Sieve syntax.
			return $"add category {this.categoryName}";
		}
	}
}
