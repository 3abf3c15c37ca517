/*
 * Picks the colour used to draw a category, and answers simple questions about category names and
 * the item types an account supports. Both colour methods try the same sources in order: a fixed
 * preset for the name, the category's own colour when it is local, the matching category held by
 * an account manager, then the category's stored colour. GetDrawingColor always falls back to a
 * pseudo-random preset chosen by name. TryGetDrawingColor does so only when a Gdata settings flag
 * allows it, and otherwise reports failure.
 */
using System;
using System.Drawing;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Protocols.Gdata;
using RenriVel.Storage;
using RenriVel.Storage.Application;

namespace RenriVel.Categories
{
	public static class CategoryExtensions
	{
		/// <summary>
		/// Set from the account of the first category that reaches the manager lookup, and reused
		/// for every later call from both methods. It stays null, and is looked up again on the
		/// next call, while no manager is found.
		/// </summary>
		private static AccountManager accountManager;
		public static Color GetDrawingColor(this CategoryItem category)
		{
			Color color;
			ColorPreset defaultPreset = ColorPreset.GetFixedDefault(category.Name);
			if (defaultPreset != null)
			{
				color = defaultPreset.BaseColor;
			}
			else if (category.IsLocal)
			{
				// ORing in 0xFF000000 forces full alpha, so a stored 0x3366CC draws as opaque
				// 0xFF3366CC.
				color = Color.FromArgb(category.Color | unchecked((int)0xFF000000));
			}
			else
			{
				if (accountManager == null)
					accountManager = GetAccountManager(category.Account);

				if (accountManager != null && accountManager.TryGetCategoryItem(category.Name, out CategoryItem managerCategory))
				{
					color = Color.FromArgb(managerCategory.Color | unchecked((int)0xFF000000));
				}
				else
				{
					if (category.HasColor)
					{
						color = Color.FromArgb(category.Color | unchecked((int)0xFF000000));
					}
					else
					{
						color = ColorPreset.GetPseudoRandomDefault(category.Name).BaseColor;
					}
				}
			}

			return color;
		}

		public static bool TryGetDrawingColor(this CategoryItem category, out Color color)
		{
			ColorPreset defaultPreset = ColorPreset.GetFixedDefault(category.Name);
			if (defaultPreset != null)
			{
				color = defaultPreset.BaseColor;
				return true;
			}
			if (category.IsLocal)
			{
				color = Color.FromArgb(category.Color | unchecked((int)0xFF000000));
				return true;
			}

			if (accountManager == null)
				accountManager = GetAccountManager(category.Account);

			if (accountManager != null && accountManager.TryGetCategoryItem(category.Name, out CategoryItem managerCategory))
			{
				color = Color.FromArgb(managerCategory.Color | unchecked((int)0xFF000000));
				return true;
			}

			if (category.HasColor)
			{
				color = Color.FromArgb(category.Color | unchecked((int)0xFF000000));
				return true;
			}

			// Without this setting, a non-local category with no preset, no manager entry and no
			// colour gets Transparent and false.
			if (category.Account.Configuration is GdataSettingsAccountConfiguration configuration &&
				configuration.ShowRandomColorForLabelsWithoutColor)
			{
				color = ColorPreset.GetPseudoRandomDefault(category.Name).BaseColor;
				return true;
			}

			color = Color.Transparent;
			return false;
		}

		private static AccountManager GetAccountManager(IAccountWithCategoriesManagement account)
		{
			if (account is AccountManager manager) return manager;

			if (account is IBindableAccount bindableAccount &&
				bindableAccount.BindingAccount != null)
			{
				// Follows BindingAccount links to the last account in the chain, and returns it
				// only if that account is an AccountManager.
				IBindingAccount binding = bindableAccount.BindingAccount;
				while (binding is IBindableAccount bindable && bindable.BindingAccount != null)
				{
					binding = bindable.BindingAccount;
				}

				return binding as AccountManager;
			}

			return null;
		}

		public static bool IsInbox(this CategoryItem category) =>
			category.Name.Equals(@"\Inbox", StringComparison.OrdinalIgnoreCase);

		// Gmail's system label "\Important", saved without its backslash by the IMAP synchronizer.
		public static bool IsGmailLabelImportant(this CategoryItem category) =>
			category.Name.Equals("Important", StringComparison.OrdinalIgnoreCase);


		public static ItemType GetItemType(this RenriVel.Storage.Application.ICategorizableItem item) => ItemTypeCommon.GetItemType(item);

		/// <summary>
		/// True when the item's type shares at least one flag bit with the manager's supported
		/// types.
		/// </summary>
		public static bool SupportsTypeOf(this IAccountWithCategoriesManagement manager, RenriVel.Storage.Application.ICategorizableItem item) =>
			(manager.SupportedCategoryTypes & ItemTypeCommon.GetItemType(item)) != 0;

		public static bool SupportsTypeOf(this IAccountWithCategoriesManagement manager, ItemType type) =>
			(manager.SupportedCategoryTypes & type) != 0;
	}
}
