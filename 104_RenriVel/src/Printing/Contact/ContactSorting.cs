/*
 * Sorts a contact list in place by one string property, either display name, FileAs, organization,
 * department, office or profession. Each method compares with String.CompareTo, which is
 * culture-sensitive, and a null list is left untouched. ContactPrintView.SortBy calls these,
 * running SortByName before the field sorts.
 */
using RenriVel.Contact;
using RenriVel.Utils;
using System.Collections.Generic;

namespace RenriVel.Printing.Contact
{
	public static class ContactSorting
	{
		public static void SortByName(List<IContact> list)
		{
			if (list != null)
			{
				list.Sort(delegate(IContact t1, IContact t2)
				{
					return t1.Name.DisplayName.CompareTo(t2.Name.DisplayName);
				});
			}
		}

		public static void SortByFileAs(List<IContact> list)
		{
			if (list != null)
			{
				list.Sort(delegate (IContact t1, IContact t2)
				{
					return t1.FileAs.CompareTo(t2.FileAs);
				});
			}
		}

		/// <summary>
		/// Called by SortBy after SortByName, so that contacts of the same organization end up next
		/// to each other.
		/// </summary>
		public static void SortByCompany(List<IContact> list)
		{
			if (list != null)
			{
				list.Sort(delegate (IContact t1, IContact t2)
				{
					return t1.Organization.CompareTo(t2.Organization);
				});
			}
		}

		public static void SortByDepartment(List<IContact> list)
		{
			if (list != null)
			{
				list.Sort(delegate (IContact t1, IContact t2)
				{
					return t1.Department.CompareTo(t2.Department);
				});
			}
		}

		public static void SortByOffice(List<IContact> list)
		{
			if (list != null)
			{
				list.Sort(delegate (IContact t1, IContact t2)
				{
					return t1.Office.CompareTo(t2.Office);
				});
			}
		}

		public static void SortByProfession(List<IContact> list)
		{
			if (list != null)
			{
				list.Sort(delegate (IContact t1, IContact t2)
				{
					return t1.Profession.CompareTo(t2.Profession);
				});
			}
		}
	}
}
