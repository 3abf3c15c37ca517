/*
 * Wraps one Outlook interop task item, passing each property and method through to the base
 * class's ComObject without keeping state of its own. Categories is the one member with logic: it
 * turns Outlook's delimited category string into a lazy sequence of trimmed names. Start is the
 * task's StartDate under another name, and GetRecurrencePattern hands back the recurrence object
 * inside a new RecurrencePattern wrapper.
 */
using System;
using System.Collections.Generic;


namespace RenriVel.Importers.Outlook.ComWrappers
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    class TaskItem : AutoReleaseComObject<Outlook.TaskItem>
    {
        public TaskItem(Outlook.TaskItem taskItem)
            : base(taskItem)
        {
        }

        #region TaskItem

        public int ActualWork
        {
            get { return ComObject.ActualWork; }
            set { ComObject.ActualWork = value; }
        }

        public bool AutoResolvedWinner
        {
            get { return ComObject.AutoResolvedWinner; }
        }

        public string BillingInformation
        {
            get { return ComObject.BillingInformation; }
            set { ComObject.BillingInformation = value; }
        }

        public string Body
        {
            get { return ComObject.Body; }
            set { ComObject.Body = value; }
        }

        public string CardData
        {
            get { return ComObject.CardData; }
            set { ComObject.CardData = value; }
        }

        /// <summary>
        /// Because this is an iterator, nothing is read until enumeration starts, and each new
        /// enumeration reads ComObject.Categories again. A null string yields an empty sequence,
        /// and duplicates are not removed. For example, "Work; ,Home" splits into "Work", " " and
        /// "Home", trims to "Work", "" and "Home", and yields Work then Home.
        /// </summary>
        public IEnumerable<string> Categories
        {
            get
            {
                string categories = ComObject.Categories;

                if (categories != null)
                {
                    // Both semicolon and comma count as separators. RemoveEmptyEntries drops only
                    // zero-length pieces such as the gap in ";;". Pieces made of spaces survive
                    // the split and are caught by the trim and empty check below.
                    string[] list = categories.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);

                    foreach (string name in list)
                    {
                        string category = name.Trim();

                        if (!String.IsNullOrEmpty(category))
                            yield return category;
                    }
                }
                    
            }
        }

        public Outlook.OlObjectClass Class
        {
            get { return ComObject.Class; }
        }

        public string Companies
        {
            get { return ComObject.Companies; }
            set { ComObject.Companies = value; }
        }

        public bool Complete
        {
            get { return ComObject.Complete; }
            set { ComObject.Complete = value; }
        }

        public string ConversationIndex
        {
            get { return ComObject.ConversationIndex; }
        }

        public string ConversationTopic
        {
            get { return ComObject.ConversationTopic; }
        }

        public DateTime CreationTime
        {
            get { return ComObject.CreationTime; }
        }

        public DateTime DateCompleted
        {
            get { return ComObject.DateCompleted; }
            set { ComObject.DateCompleted = value; }
        }

        public DateTime DueDate
        {
            get { return ComObject.DueDate; }
            set { ComObject.DueDate = value; }
        }

        public bool IsRecurring
        {
            get { return ComObject.IsRecurring; }
        }

        public int PercentComplete
        {
            get { return ComObject.PercentComplete; }
            set { ComObject.PercentComplete = value; }
        }

        /// <summary>
        /// Reads and writes the task's StartDate, so only the name differs.
        /// </summary>
        public DateTime Start
        {
            get { return ComObject.StartDate; }
            set { ComObject.StartDate = value; }
        }

        public string Subject
        {
            get { return ComObject.Subject; }
            set { ComObject.Subject = value; }
        }

        public Outlook.OlTaskStatus Status
        {
            get { return ComObject.Status; }
            set { ComObject.Status = value; }
        }

        public void ClearRecurrencePattern()
        {
            ComObject.ClearRecurrencePattern();
        }

        public void Delete()
        {
            ComObject.Delete();
        }

        public void Display(object modal)
        {
            ComObject.Display(modal);
        }

        /// <summary>
        /// Each call wraps the interop result in a fresh RecurrencePattern, so two calls return two
        /// distinct wrapper objects.
        /// </summary>
        public RecurrencePattern GetRecurrencePattern()
        {
            return new RecurrencePattern(ComObject.GetRecurrencePattern());
        }

        public void PrintOut()
        {
            ComObject.PrintOut();
        }

        public void Save()
        {
            ComObject.Save();
        }

        /// <summary>
        /// Both arguments pass to Outlook unchanged, and the format argument is typed object and is
        /// not interpreted here.
        /// </summary>
        public void SaveAs(string path, object type)
        {
            ComObject.SaveAs(path, type);
        }

        public void ShowCategoriesDialog()
        {
            ComObject.ShowCategoriesDialog();
        }
        #endregion
    }
}
