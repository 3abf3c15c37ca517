/*
 * Wraps one Outlook interop attachment and forwards each property read, write and method call
 * directly to the object the base class exposes as ComObject. It keeps no state of its own and
 * adds no checks, so values and any exceptions raised by Outlook reach the caller unchanged.
 */
using System;


namespace RenriVel.Importers.Outlook.ComWrappers
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    class Attachment : AutoReleaseComObject<Outlook.Attachment>
    {
        public Attachment(Outlook.Attachment attachment)
            : base(attachment)
        {
        }

        #region Attachment

        public Outlook.OlObjectClass Class
        {
            get { return ComObject.Class; }
        }

        public string DisplayName
        {
            get { return ComObject.DisplayName; }
            set { ComObject.DisplayName = value; }
        }

        public string FileName
        {
            get { return ComObject.FileName; }
        }

        public int Index
        {
            get { return ComObject.Index; }
        }

        public string PathName
        {
            get { return ComObject.PathName; }
        }

        public int Position
        {
            get { return ComObject.Position; }
            set { ComObject.Position = value; }
        }

        public Outlook.OlAttachmentType Type
        {
            get { return ComObject.Type; }
        }

        public void Delete()
        {
            ComObject.Delete();
        }

        /// <summary>
        /// The path goes to Outlook as given and is not checked or normalized here.
        /// </summary>
        public void SaveAsFile(string path)
        {
            ComObject.SaveAsFile(path);
        }

        #endregion
    }
}
