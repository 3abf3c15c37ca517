/*
 * Adds an Insert Variable entry to the spell-checking text box's context menu; choosing it opens a
 * variable picker dialog and inserts the chosen variable's text.
 */
using System.Windows.Forms;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls.TextBox
{
   public class ControlSpellCheckTextBoxWithVariable : ControlSpellCheckTextBox
   {
      public ControlSpellCheckTextBoxWithVariable()
      {
      }

      /// <summary>
      /// The base runs first and builds the spell-check items. Items tagged "variable" from the
      /// previous opening are removed, so the separator and Insert Variable entry appear once, at
      /// the bottom.
      /// </summary>
      protected override void onContextMenuOpening()
      {
         base.onContextMenuOpening();
         contextMenu.SuspendLayout();
         for (int i = contextMenu.Items.Count - 1; i >= 0; i--)
         {
            if (contextMenu.Items[i].Tag as string == "variable")
            {
               contextMenu.Items.RemoveAt(i);
            }
         }
         contextMenu.Items.Add(new ToolStripSeparator
                               {
                                  Tag = "variable"
                               });
         contextMenu.Items.Add(new ToolStripMenuItem(Resources.UI.Controls_base.InsertVariable, null, variableClick)
                               {
                                  Tag = "variable"
                               });
         contextMenu.ResumeLayout();
      }

      private void variableClick(object sender, System.EventArgs e)
      {
         // The dialog is disposed when closed; a null selection inserts an empty string.
         using (FormInsertVariable ifrm = new FormInsertVariable())
         {
            if (ifrm.ShowDialog(this) == DialogResult.OK)
            {
               insertText(ifrm.SelectedVariable?.ToString() ?? string.Empty);
            }
         }
      }
   }
}
