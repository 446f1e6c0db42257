/*
 * Builds a small fixed-size dialog that shows the localized application title, the product version
 * and an OK button, centred on its parent and kept out of the taskbar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PMCommandTool
{
    public class AboutBox : Form
    {
        private Label titleLabel;
        private Label versionLabel;
        private Button okButton;

        public AboutBox()
        {
            this.titleLabel = new Label();
            this.versionLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();

            this.titleLabel.AutoSize = true;
            this.titleLabel.Location = new Point(12, 15);
            this.titleLabel.Name = "titleLabel";
            // The title label and the caption both pass MainController.AssemblyTitle through
            // Resources.GetLocalizedString.
            this.titleLabel.Text = Resources.GetLocalizedString(MainController.AssemblyTitle);

            this.versionLabel.AutoSize = true;
            this.versionLabel.Location = new Point(12, 40);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Text = String.Format("Version {0}", Application.ProductVersion);

            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new Point(202, 72);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(80, 23);
            this.okButton.Text = Resources.GetLocalizedString("OK");
            this.okButton.UseVisualStyleBackColor = true;

            // OK is both the accept and the cancel button, so Enter and Esc each close the dialog
            // with DialogResult.OK.
            this.AcceptButton = this.okButton;
            this.CancelButton = this.okButton;
            this.ClientSize = new Size(294, 107);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            // The caption fills the localized "&About {0}" pattern with the localized title and
            // then removes every '&', so no mnemonic marker shows in the title bar.
            this.Text = String.Format(Resources.GetLocalizedString("&About {0}"), Resources.GetLocalizedString(MainController.AssemblyTitle)).Replace("&", "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
