using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Specialized;
using RenriVel.UI.Mail;
using System.Collections;

namespace RenriVel.UI.DataObjects
{
    /// <summary>
    /// Describes an abstract base class that refreshes itself each time attachments are requested and deletes 
    /// the resources it has downloaded on destruction.
    /// </summary>
    public abstract class ShellDataObject : DataObject
    {
        private bool downloaded;
        private BackgroundWorker worker;
        private string tempPath;
        private List<string> files = new List<string>();
        #region Public members
        
        /// <summary>
        /// Downloads the files and sets their contect to the disk.
        /// </summary>
        /// <param name="sender">The object which called this method.</param>
        /// <param name="e">Details and arguments of the event.</param>
        protected abstract void DoWork(Object sender, DoWorkEventArgs e);
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ShellDataObject"/> class.
        /// </summary>
        public ShellDataObject():
            base()
        {
            //Create a new background worker.
            worker = new BackgroundWorker();
            //Make sure it enumerates our attachments.
            worker.DoWork+=new DoWorkEventHandler(DoWork);
            //Show progress just so it doesn't look we are lagging.
            worker.WorkerReportsProgress=true;
            //Support cancellation.
            worker.WorkerSupportsCancellation=true;
            //Get notified when we finish.
            worker.RunWorkerCompleted+=new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            //Create a temporary folder. The name should make no difference. 
            tempPath=UI.Mail.CommonOperations.GetTempDirectory();
        }

        /// <summary>
        /// Deletes the temporary directory where the files were downloaded.
        /// </summary>
        ~ShellDataObject()
        {
            // Runs on the finalizer thread at an unknown time after the last reference goes. Any
            // failure, such as a file still held open by the drop target, is swallowed and leaves
            // the folder behind.
            try
            {
                //Just delete the temporary directory.
                Directory.Delete(tempPath, true);
            }
            catch { }
        }

        /// <summary>
        /// Raised whenever our background worker completes his job.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //Set downloaded to true.
            downloaded=true;
        }


        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <value>The files.</value>
        protected IList<string> Files
        {
            get { return files; }
        }
        #endregion

        #region Private members
        /// <summary>
        /// Sets the file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        protected void SetFile(string fileName)
        {
            //In case there is nothing in our list just append it to our list.
            StringCollection files=new StringCollection();
            // Only invalid characters are replaced, so two attachments with the same name would
            // map to the same path here; SetFiles is the variant that keeps names unique.
            string filePath=Path.Combine(tempPath,CreateValidFilename(fileName));
            files.Add(filePath);
            // The field list keeps every path added over the object's life, while the drop list
            // holds only this one.
            this.files.Add(filePath);

            //Store it to our dataobject.
            SetFileDropList(files);
        }

        /// <summary>
        /// Sets the files.
        /// </summary>
        /// <returns></returns>
        protected void SetFiles(string[] fileNames)
        {
            //This holds the filenames we have already assigned to a file.
            Dictionary<string, int> takenNames=new Dictionary<string, int>();
            StringCollection files=new StringCollection();

            //Lets protect our filenames.
            foreach (string file in fileNames)
            {
                //Create a valid filename.
                string name=CreateValidFilename(file);
                // Keeps the unsuffixed name so each retry builds its suffix from the original
                // rather than from the previous attempt.
                string name2=name;

                //If this name is taken need to append an index to it.
                while(takenNames.ContainsKey(name.ToLowerInvariant()))
                {
                    //Filename with index.
                    name=string.Format("{0}_{1}{2}",Path.GetFileNameWithoutExtension(name2),
                        takenNames[name2.ToLowerInvariant()]++,Path.GetExtension(name2));
                }
                //Add this filename to our file list to prevent duplicate entries with different
                //name cases.
                takenNames.Add(name.ToLowerInvariant(),1);

                //Create the file path.
                string filePath=Path.Combine(tempPath,name);
                // Both lists receive the same paths in the same order; the drop list is what the
                // shell sees.
                this.files.Add(filePath);
                files.Add(filePath);
            }

            //Store it to our dataobject.
            SetFileDropList(files);
        }

        /// <summary>
        /// Creates a valid filename by removing all invalid file name characters.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>A valid file name.</returns>
        private string CreateValidFilename(string filename)
        {
            // Each invalid character becomes '_', so "a:b?.txt" becomes "a_b_.txt". Reserved
            // device names and trailing dots or spaces pass through unchanged.
            foreach (char invalidChar in Path.GetInvalidFileNameChars())
            {
                filename=filename.Replace(invalidChar,'_');
            }
            return filename;
        }
        #endregion
        /// <summary>
        /// When overridden in a derived class, returns the data associated with a specified data format.
        /// </summary>
        /// <param name="format">The format of the data to return. See <see cref="P:System.Windows.Forms.DataFormats.Format.Name"></see> for one way to obtain a string representing a specific format.</param>
        /// <returns>
        /// The data associated with the specified format, or null.
        /// </returns>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The data could not be deserialized into an instance of a type that either implements the <see cref="T:System.Runtime.Serialization.ISerializable"></see> interface or is marked with the <see cref="T:System.SerializableAttribute"></see> attribute. 
        ///                 <see cref="M:System.Windows.Forms.DataObject.GetData(System.String,System.Boolean)"></see> only.</exception>
        public override object GetData(string format)
        {
            //Only if the left mousebutton is not down.
            if (format==DataFormats.FileDrop && (Control.MouseButtons&MouseButtons.Left)==0
                && !downloaded)
            {
                // Starting the worker and then pumping messages until the completion event sets
                // downloaded makes this call block the drop target until every file is on disk,
                // yet keeps the UI thread responsive. The completion handler is raised on this
                // thread, so the loop only ends through DoEvents.
                worker.RunWorkerAsync();

                // If DoWork throws or is cancelled, RunWorkerCompleted still fires, so the loop
                // still ends, but some files may be missing from the temp folder.
                while (!downloaded)
                {
                    Application.DoEvents();
                }
            }
            // The drop list was set earlier by SetFile or SetFiles, so it names the temp paths
            // whether or not the download has finished.
            return base.GetData(format);
        }
    }
}
