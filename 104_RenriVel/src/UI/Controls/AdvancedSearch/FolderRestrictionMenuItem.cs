/*
 * Pairs a display name with a folder restriction value, so a list or menu can show the name and
 * still carry the restriction.
 */
using RenriVel.Storage.Query.TextConversion;
namespace RenriVel.UI.Controls.AdvancedSearch {
    public class FolderRestrictionMenuItem {
        private string name;
        private FolderRestrictionType folderRestriction;

        public FolderRestrictionMenuItem(string name, FolderRestrictionType folderRestriction) {
            this.name = name;
            this.folderRestriction = folderRestriction;
        }

        public string Name {
            get { return name; }
        }

        public FolderRestrictionType FolderRestriction {
            get { return folderRestriction; }
        }

        /// <summary>
        /// List and menu controls that draw items via ToString show this name.
        /// </summary>
        public override string ToString() {
            return Name;
        }

    }
}
