using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Settings;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Controls.DetailControls;

public partial class ControlBalloonDetail
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer? components = null;

    #region

    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlBalloonDetail));
        this.SuspendLayout();
        // 
        // ControlBalloonDetail
        // 
        this.Name = "ControlBalloonDetail";
        resources.ApplyResources(this, "$this");
        this.ResumeLayout(false);

    }

    #endregion
}
