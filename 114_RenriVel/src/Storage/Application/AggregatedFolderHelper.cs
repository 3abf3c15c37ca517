/*
 * Keeps an aggregated view made of the selected folder plus any checked folders, and rebuilds it
 * only when needed. StartSelect opens a selection. Check calls that arrive before the next Select
 * only set a flag, so that Select rebuilds the view with the full checked set. Select moves its
 * event subscriptions to the new selected folder. Property changes are forwarded to this object's
 * listeners, and a view version change resets the view, until Dispose unsubscribes. The class also
 * acts as a search view provider, giving each search its own aggregated provider that holds one
 * folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using RenriVel.Accounts;
using RenriVel.Storage.Synchronization;

namespace RenriVel.Storage.Application
{
    public class AggregatedFolderHelper : AggregatedViewProvider, ISearchViewProvider, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// True between StartSelect and the next Select; while set, Check only records that a check
        /// happened.
        /// </summary>
        private bool selecting;
        private bool checkDuringSelect;
        private Folder oldSelectedFolder;
        /// <summary>
        /// Checked state of the selected folder, as last reported by Select or Check; the next
        /// selection change uses it to decide whether the view must be rebuilt.
        /// </summary>
        private bool oldSelectedFolderChecked;
        private readonly AccountManager accountManager;

        public event PropertyChangedEventHandler PropertyChanged;

        public AggregatedFolderHelper(AccountManager accountManager) : base(accountManager) => this.accountManager = accountManager;

        public void Dispose()
        {
            if (oldSelectedFolder != null)
            {
                oldSelectedFolder.PropertyChanged -= SelectedFolder_PropertyChanged;
                oldSelectedFolder.ViewVersionIdChanged -= SelectedFolder_ViewVersionIdChanged;
            }
        }

        private void SelectedFolder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(sender, e);
        }

        public void StartSelect() => selecting = true;

        public bool Select(Folder? selectedFolder, bool isChecked, IEnumerable<Folder> checkedFolders) => Select(selectedFolder, isChecked, checkedFolders, false);
        public bool Select(Folder? selectedFolder, bool isChecked, IEnumerable<Folder> checkedFolders, bool forceRefresh)
        {
            selecting = false;
            // A check deferred during selection, or a caller's request, forces a rebuild even if
            // the selection did not change.
            var refresh = checkDuringSelect || forceRefresh;
            if (selectedFolder != oldSelectedFolder)
            {
                if (oldSelectedFolder != null)
                {
                    oldSelectedFolder.PropertyChanged -= SelectedFolder_PropertyChanged;
                    oldSelectedFolder.ViewVersionIdChanged -= SelectedFolder_ViewVersionIdChanged;
                }
                // Rebuild if the previous selected folder was unchecked and so must leave the
                // view, or if the new selected folder is not yet in it.
                if ((oldSelectedFolder != null && oldSelectedFolderChecked == false) || (selectedFolder != null && !AggregatedFolders.Contains(selectedFolder)))
                    refresh = true;
                oldSelectedFolder = selectedFolder;
                oldSelectedFolderChecked = isChecked;
                if (selectedFolder != null)
                {
                    selectedFolder.PropertyChanged += SelectedFolder_PropertyChanged;
                    var viewVersionId = selectedFolder.ViewVersionId;
                    selectedFolder.ViewVersionIdChanged += SelectedFolder_ViewVersionIdChanged;
                }
            }
            if (refresh)
            {
                // The second argument is true here, as Synchronize below passes true only for the
                // selected folder.
                selectedFolder?.Synchronize(false, true);
                checkDuringSelect = false;
                // Rebuilds from scratch: the selected folder first, then each checked folder.
                Clear();
                if (selectedFolder != null)
                    Add(selectedFolder);
                foreach (var folder in checkedFolders)
                    Add(folder);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Resets the view to the selected folder alone, dropping any checked folders until the
        /// next rebuild.
        /// </summary>
        private void SelectedFolder_ViewVersionIdChanged(object sender, EventArgs e) => ClearAndAdd((Folder)sender);

        public bool Check(Folder folder, bool isChecked)
        {
            // The selected folder is always in the view whatever its check state, so only the
            // state is stored and no change is reported.
            if (folder == oldSelectedFolder)
            {
                oldSelectedFolderChecked = isChecked;
                return false;
            }
            if (selecting)
            {
                checkDuringSelect = true;
                return false;
            }
            if (isChecked)
            {
                // Syncs the folder before adding it; the result of Add is returned.
                folder.Synchronize(false, false);
                return Add(folder);
            }
            else
            { 
                return Remove(folder);
            }
        }

        /// <summary>
        /// Foreground and ForegroundForced both count as high priority.
        /// </summary>
        public void Synchronize(SynchronizationPriority priority)
        {
            var isHighPriority = priority == SynchronizationPriority.Foreground || priority == SynchronizationPriority.ForegroundForced;
            // Only folders now in the view are synced, and only the selected one gets true as the
            // second argument.
            foreach (var folder in AggregatedFolders)
                folder.Synchronize(isHighPriority, folder == oldSelectedFolder);
        }

        IViewProvider ISearchViewProvider.CreateViewProvider(Folder searchFolder)
        {
            // Each search gets a separate provider, so this instance's own view is left untouched.
            var viewProvider = new AggregatedViewProvider(accountManager);
            viewProvider.Add(searchFolder);
            return viewProvider;
        }

        void ISearchViewProvider.UpdateViewProvider(IViewProvider viewProvider, Folder searchFolder) => ((AggregatedViewProvider)viewProvider).ClearAndAdd(searchFolder);

        Folder? ISearchViewProvider.ResolvePath(string folderPath) => accountManager.GetFolder(folderPath);

        IAccountWithFolder? ISearchViewProvider.ResolveAccount(string accountId) => AccountUtils.GetAccountWithFolderById(accountManager, accountId);
    }
}
