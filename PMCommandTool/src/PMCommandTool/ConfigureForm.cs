/*
 * A modal Windows Forms dialog for choosing a printer model, ink set, color mode, print quality
 * mode, print resolution and UI language, where every list comes from PMCommands queries and every
 * choice is saved through MainController's profile calls as soon as it changes. Each combo box
 * shows localized text but keeps a parallel array of raw identifiers, and the public properties
 * hand back those raw values. Changing one selection refills the lists that depend on it, in the
 * chain printer model, ink set, color mode, and then quality mode and resolution in an order set
 * by the resolution check box. The constructor builds the controls, fills the language and printer
 * model lists (which starts the chain), and then widens labels and realigns the combo boxes to fit
 * the measured text.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

namespace PMCommandTool
{
    public class ConfigureForm : Form
    {
        /// <summary>
        /// Design-time client area in pixels; the layout balancing below compares the actual
        /// ClientSize.Width against this width to scale its gaps.
        /// </summary>
        private const int ClientSize_Width = 480;
        private const int ClientSize_Height = 280;
        private const int CancelButton_Size_Width = 80;
        private const int CancelButton_Size_Height = 23;
        private const int CancelButton_Location_X = 388;
        private const int CancelButton_Location_Y = 245;
        private const int OKButton_Size_Width = 80;
        private const int OKButton_Size_Height = 23;
        private const int OKButton_Location_X = 302;
        private const int OKButton_Location_Y = 245;
        private const int Label_Location_X = 12;
        private const int Label_Location_Y = 21;
        private const int Label_Size_Width = 100;
        private const int Label_Size_Height = 13;
        /// <summary>
        /// Horizontal gap in design pixels between the right edge of the label column and the left
        /// edge of the combo boxes.
        /// </summary>
        private const int GapBetweenLabelAndComboBox = 6;
        /// <summary>
        /// Gap in design pixels between the resolution check box's right edge and its combo box;
        /// kept fractional so that scaling rounds it more finely than a whole pixel would.
        /// </summary>
        private const float GapBetweenCheckBoxAndComboBox = 3.4f;
        private const int ComboBox_Location_X = 118;
        private const int ComboBox_Size_Width = 350;
        private const int ComboBox_Size_Height = 21;
        private const int CheckBox_Location_X = 12;
        private const int CheckBox_Size_Width = 200;
        private const int CheckBox_Size_Height = 17;
        private const int PrinterModelLabel_Location_X = Label_Location_X;
        private const int PrinterModelLabel_Location_Y = Label_Location_Y;
        private const int PrinterModelLabel_Size_Width = Label_Size_Width;
        private const int PrinterModelLabel_Size_Height = Label_Size_Height;
        private const int PrinterModelComboBox_Location_X = ComboBox_Location_X;
        /// <summary>
        /// Each combo box sits 4 px above its label's Y, so every row puts the label at base + 30n
        /// and the combo at base + 30n - 4 (for example the ink set row gives 51 and 47).
        /// </summary>
        private const int PrinterModelComboBox_Location_Y = PrinterModelLabel_Location_Y - 4;
        private const int PrinterModelComboBox_Size_Width = ComboBox_Size_Width;
        private const int PrinterModelComboBox_Size_Height = ComboBox_Size_Height;
        private const int InkSetLabel_Location_X = Label_Location_X;
        private const int InkSetLabel_Location_Y = PrinterModelLabel_Location_Y + 30;
        private const int InkSetLabel_Size_Width = Label_Size_Width;
        private const int InkSetLabel_Size_Height = Label_Size_Height;
        private const int InkSetComboBox_Location_X = ComboBox_Location_X;
        private const int InkSetComboBox_Location_Y = PrinterModelLabel_Location_Y + 26;
        private const int InkSetComboBox_Size_Width = ComboBox_Size_Width;
        private const int InkSetComboBox_Size_Height = ComboBox_Size_Height;
        private const int ColorModeLabel_Location_X = Label_Location_X;
        private const int ColorModeLabel_Location_Y = PrinterModelLabel_Location_Y + 60;
        private const int ColorModeLabel_Size_Width = Label_Size_Width;
        private const int ColorModeLabel_Size_Height = Label_Size_Height;
        private const int ColorModeComboBox_Location_X = ComboBox_Location_X;
        private const int ColorModeComboBox_Location_Y = PrinterModelLabel_Location_Y + 56;
        private const int ColorModeComboBox_Size_Width = ComboBox_Size_Width;
        private const int ColorModeComboBox_Size_Height = ComboBox_Size_Height;
        private const int PrintQualityModeLabel_Location_X = Label_Location_X;
        private const int PrintQualityModeLabel_Location_Y = PrinterModelLabel_Location_Y + 90;
        private const int PrintQualityModeLabel_Size_Width = Label_Size_Width;
        private const int PrintQualityModeLabel_Size_Height = Label_Size_Height;
        private const int PrintQualityModeComboBox_Location_X = ComboBox_Location_X;
        private const int PrintQualityModeComboBox_Location_Y = PrinterModelLabel_Location_Y + 86;
        private const int PrintQualityModeComboBox_Size_Width = ComboBox_Size_Width;
        private const int PrintQualityModeComboBox_Size_Height = ComboBox_Size_Height;
        private const int PrintResolutionLabel_Location_Y = PrinterModelLabel_Location_Y + 120;
        private const int PrintResolutionCheckBox_Location_X = CheckBox_Location_X;
        /// <summary>
        /// The check box takes the label slot in the resolution row, one pixel above where a label
        /// would sit (+119 instead of +120).
        /// </summary>
        private const int PrintResolutionCheckBox_Location_Y = PrinterModelLabel_Location_Y + 119;
        private const int PrintResolutionCheckBox_Size_Width = CheckBox_Size_Width;
        private const int PrintResolutionCheckBox_Size_Height = CheckBox_Size_Height;
        private const int PrintResolutionComboBox_Location_X = ComboBox_Location_X;
        private const int PrintResolutionComboBox_Location_Y = PrinterModelLabel_Location_Y + 116;
        private const int PrintResolutionComboBox_Size_Width = ComboBox_Size_Width;
        private const int PrintResolutionComboBox_Size_Height = ComboBox_Size_Height;
        private const int SeparatorLabel_Location_X = Label_Location_X;
        private const int SeparatorLabel_Location_Y = PrinterModelLabel_Location_Y + 148;
        /// <summary>
        /// The separator spans the client width less a 12 px margin on each side: 480 - 24 = 456.
        /// </summary>
        private const int SeparatorLabel_Size_Width = ClientSize_Width - 12 - 12;
        private const int SeparatorLabel_Size_Height = 2;
        private const int LanguageLabel_Location_X = Label_Location_X;
        private const int LanguageLabel_Location_Y = PrinterModelLabel_Location_Y + 164;
        private const int LanguageLabel_Size_Width = Label_Size_Width;
        private const int LanguageLabel_Size_Height = Label_Size_Height;
        private const int LanguageComboBox_Location_X = ComboBox_Location_X;
        private const int LanguageComboBox_Location_Y = PrinterModelLabel_Location_Y + 160;
        private const int LanguageComboBox_Size_Width = ComboBox_Size_Width;
        private const int LanguageComboBox_Size_Height = ComboBox_Size_Height;

        /// <summary>
        /// Controls are constructed in the form's constructor, not in InitializeComponent.
        /// </summary>
        private Button okButton;
        private Button cancelButton;
        private Label printerModelLabel;
        private ComboBox printerModelComboBox;
        /// <summary>
        /// Raw printer model identifiers, index-aligned with the combo's displayed items;
        /// PrinterModel reads from here and the saved profile value is matched against it.
        /// </summary>
        string[] printerModelArray;
        private Label inkSetLabel;
        private ComboBox inkSetComboBox;
        /// <summary>
        /// Raw ink set identifiers for the current printer model, refilled by UpdateInkSetComboBox.
        /// </summary>
        string[] inkSetArray;
        private Label colorModeLabel;
        private ComboBox colorModeComboBox;
        /// <summary>
        /// Raw color mode identifiers for the current model and ink set.
        /// </summary>
        string[] colorModeArray;
        private Label printQualityModeLabel;
        private ComboBox printQualityModeComboBox;
        /// <summary>
        /// Raw print quality mode identifiers; their filter depends on PrefersPrintResolution.
        /// </summary>
        string[] printQualityModeArray;
        private CheckBox printResolutionCheckBox;
        private ComboBox printResolutionComboBox;
        /// <summary>
        /// Raw resolution strings in the form "&lt;h&gt;x&lt;v&gt;" that PrintResolutionCR and
        /// PrintResolutionPF split apart.
        /// </summary>
        string[] printResolutionArray;
        private Label separatorLabel;
        private Label languageLabel;
        private ComboBox languageComboBox;
        /// <summary>
        /// Raw language identifiers; this.language is matched against these to preselect the
        /// language combo.
        /// </summary>
        string[] languageArray;
        private ToolTip toolTip;

        /// <summary>
        /// Language name passed as --language to every PMCommands query that fetches display text;
        /// it is fixed once the constructor has run.
        /// </summary>
        private string language;

        /// <summary>
        /// Container that owns the tool tip, created in InitializeComponent and disposed in
        /// Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public ConfigureForm()
        {
            // Running tab order counter, bumped once for each control that takes it, in creation
            // order.
            int controlIndex = 0;

            // Must run before the tool tip is built, because InitializeComponent is what creates
            // the components container the tool tip is handed.
            InitializeComponent();

            // The saved language wins; otherwise MainController.UILanguage decides, then the
            // thread's UI culture, so for example a "ja-JP" culture with no saved value and an
            // unset UILanguage gives "Japanese", and any culture other than en or ja falls back to
            // "English".
            this.language = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "Language");
            if (string.IsNullOrEmpty(this.language)) {
                this.language =
                    (MainController.UILanguage == UILanguage.English) ? "English" :
                    (MainController.UILanguage == UILanguage.Japanese) ? "Japanese" :
                    Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.Equals("en", StringComparison.OrdinalIgnoreCase) ? "English" :
                    Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.Equals("ja", StringComparison.OrdinalIgnoreCase) ? "Japanese" :
                    "English";
            }

            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.printerModelLabel = new System.Windows.Forms.Label();
            this.printerModelComboBox = new System.Windows.Forms.ComboBox();
            this.inkSetLabel = new System.Windows.Forms.Label();
            this.inkSetComboBox = new System.Windows.Forms.ComboBox();
            this.colorModeLabel = new System.Windows.Forms.Label();
            this.colorModeComboBox = new System.Windows.Forms.ComboBox();
            this.printQualityModeLabel = new System.Windows.Forms.Label();
            this.printQualityModeComboBox = new System.Windows.Forms.ComboBox();
            this.printResolutionCheckBox = new System.Windows.Forms.CheckBox();
            this.printResolutionComboBox = new System.Windows.Forms.ComboBox();
            this.separatorLabel = new System.Windows.Forms.Label();
            this.languageLabel = new System.Windows.Forms.Label();
            this.languageComboBox = new System.Windows.Forms.ComboBox();
            // Handing over this.components makes the tool tip's lifetime follow the form's
            // Dispose.
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);

            //
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 10000;
            // Delays are in milliseconds: a tip appears after 0.5 s, stays up to 10 s, and
            // reappears after 0.1 s when moving between controls.
            this.toolTip.InitialDelay = 500;
            this.toolTip.ReshowDelay = 100;

            //
            // ConfigureForm
            // 
            this.SuspendLayout();

            //
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(
                OKButton_Location_X, OKButton_Location_Y);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(
                OKButton_Size_Width, OKButton_Size_Height);
            // OK and Cancel take the first tab stops because they are created first.
            this.okButton.TabIndex = controlIndex++;
            this.okButton.Text = Resources.GetLocalizedString("OK");
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);

            //
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(
                CancelButton_Location_X, CancelButton_Location_Y);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(
                CancelButton_Size_Width, CancelButton_Size_Height);
            this.cancelButton.TabIndex = controlIndex++;
            this.cancelButton.Text = Resources.GetLocalizedString("Cancel");
            this.cancelButton.UseVisualStyleBackColor = true;

            //
            // printerModelLabel
            // 
            this.printerModelLabel.AutoSize = false;
            this.printerModelLabel.Location = new System.Drawing.Point(
                PrinterModelLabel_Location_X, PrinterModelLabel_Location_Y);
            this.printerModelLabel.Name = "printerModelLabel";
            this.printerModelLabel.Size = new System.Drawing.Size(
                PrinterModelLabel_Size_Width, PrinterModelLabel_Size_Height);
            this.printerModelLabel.TabIndex = controlIndex++;
            this.printerModelLabel.TabStop = false;
            // PMCommands supplies a title in the chosen language; only a null reply falls back to
            // the local resource string, so an empty reply would leave the label blank. The &
            // marks the access key.
            this.printerModelLabel.Text =
                PMCommands.GetString("printer-models" +
                    " --language=\"" + this.language + "\"" +
                    " --title")
                ?? Resources.GetLocalizedString("&Printer model:");
            this.printerModelLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;

            //
            // printerModelCombobox
            // 
            this.printerModelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printerModelComboBox.FormattingEnabled = true;
            this.printerModelComboBox.Location = new System.Drawing.Point(
                PrinterModelComboBox_Location_X, PrinterModelComboBox_Location_Y);
            this.printerModelComboBox.Name = "printerModelComboBox";
            this.printerModelComboBox.Size = new System.Drawing.Size(
                PrinterModelComboBox_Size_Width, PrinterModelComboBox_Size_Height);
            this.printerModelComboBox.TabIndex = controlIndex++;
            // Wired before the list is filled, so the first selection made in
            // UpdatePrinterModelComboBox starts the dependent updates.
            this.printerModelComboBox.SelectedIndexChanged += new System.EventHandler(this.printerModelComboBox_SelectedIndexChanged);

            //
            // inkSetLabel
            // 
            this.inkSetLabel.AutoSize = false;
            this.inkSetLabel.Location = new System.Drawing.Point(
                InkSetLabel_Location_X, InkSetLabel_Location_Y);
            this.inkSetLabel.Name = "inkSetLabel";
            this.inkSetLabel.Size = new System.Drawing.Size(
                InkSetLabel_Size_Width, InkSetLabel_Size_Height);
            this.inkSetLabel.TabIndex = controlIndex++;
            this.inkSetLabel.TabStop = false;
            this.inkSetLabel.Text =
                PMCommands.GetString("ink-sets" +
                    " --language=\"" + this.language + "\"" +
                    " --title")
                ?? Resources.GetLocalizedString("&Ink set:");
            this.inkSetLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;

            //
            // inkSetCombobox
            // 
            this.inkSetComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.inkSetComboBox.FormattingEnabled = true;
            this.inkSetComboBox.Location = new System.Drawing.Point(
                InkSetComboBox_Location_X, InkSetComboBox_Location_Y);
            this.inkSetComboBox.Name = "inkSetComboBox";
            this.inkSetComboBox.Size = new System.Drawing.Size(
                InkSetComboBox_Size_Width, InkSetComboBox_Size_Height);
            this.inkSetComboBox.TabIndex = controlIndex++;
            // Ink set changes refill the color modes.
            this.inkSetComboBox.SelectedIndexChanged += new System.EventHandler(this.inkSetComboBox_SelectedIndexChanged);

            //
            // colorModeLabel
            // 
            this.colorModeLabel.AutoSize = false;
            this.colorModeLabel.Location = new System.Drawing.Point(
                ColorModeLabel_Location_X, ColorModeLabel_Location_Y);
            this.colorModeLabel.Name = "colorModeLabel";
            this.colorModeLabel.Size = new System.Drawing.Size(
                ColorModeLabel_Size_Width, ColorModeLabel_Size_Height);
            this.colorModeLabel.TabIndex = controlIndex++;
            this.colorModeLabel.TabStop = false;
            this.colorModeLabel.Text =
                PMCommands.GetString("color-modes" +
                    " --language=\"" + this.language + "\"" +
                    " --title")
                ?? Resources.GetLocalizedString("&Color mode:");
            this.colorModeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;

            //
            // colorModeCombobox
            // 
            this.colorModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.colorModeComboBox.FormattingEnabled = true;
            this.colorModeComboBox.Location = new System.Drawing.Point(
                ColorModeComboBox_Location_X, ColorModeComboBox_Location_Y);
            this.colorModeComboBox.Name = "colorModeComboBox";
            this.colorModeComboBox.Size = new System.Drawing.Size(
                ColorModeComboBox_Size_Width, ColorModeComboBox_Size_Height);
            this.colorModeComboBox.TabIndex = controlIndex++;
            // Color mode changes refill either the quality modes or the resolutions, depending on
            // the check box.
            this.colorModeComboBox.SelectedIndexChanged += new System.EventHandler(this.colorModeComboBox_SelectedIndexChanged);

            //
            // printQualityModeLabel
            // 
            this.printQualityModeLabel.AutoSize = false;
            this.printQualityModeLabel.Location = new System.Drawing.Point(
                PrintQualityModeLabel_Location_X, PrintQualityModeLabel_Location_Y);
            this.printQualityModeLabel.Name = "printQualityModeLabel";
            this.printQualityModeLabel.Size = new System.Drawing.Size(
                PrintQualityModeLabel_Size_Width, PrintQualityModeLabel_Size_Height);
            this.printQualityModeLabel.TabIndex = controlIndex++;
            this.printQualityModeLabel.TabStop = false;
            this.printQualityModeLabel.Text =
                PMCommands.GetString("print-quality-modes" +
                    " --language=\"" + this.language + "\"" +
                    " --title")
                ?? Resources.GetLocalizedString("Print &quality mode:");
            this.printQualityModeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;

            //
            // printQualityModeCombobox
            // 
            this.printQualityModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printQualityModeComboBox.FormattingEnabled = true;
            this.printQualityModeComboBox.Location = new System.Drawing.Point(
                PrintQualityModeComboBox_Location_X, PrintQualityModeComboBox_Location_Y);
            this.printQualityModeComboBox.Name = "printQualityModeComboBox";
            this.printQualityModeComboBox.Size = new System.Drawing.Size(
                PrintQualityModeComboBox_Size_Width, PrintQualityModeComboBox_Size_Height);
            this.printQualityModeComboBox.TabIndex = controlIndex++;
            this.printQualityModeComboBox.SelectedIndexChanged += new System.EventHandler(this.printQualityModeComboBox_SelectedIndexChanged);

            //
            // printResolutionCheckBox
            // 
            this.printResolutionCheckBox.AutoSize = true;
            this.printResolutionCheckBox.Location = new System.Drawing.Point(
                PrintResolutionCheckBox_Location_X, PrintResolutionCheckBox_Location_Y);
            this.printResolutionCheckBox.Name = "printResolutionCheckBox";
            this.printResolutionCheckBox.Size = new System.Drawing.Size(
                PrintResolutionCheckBox_Size_Width, PrintResolutionCheckBox_Size_Height);
            // The check box gets tab index 0 directly instead of taking the next value of
            // controlIndex.
            this.printResolutionCheckBox.TabIndex = 0;
            this.printResolutionCheckBox.Text =
                PMCommands.GetString("print-resolutions" +
                    " --language=\"" + this.language + "\"" +
                    " --title")
                ?? Resources.GetLocalizedString("Print &resolution:");
            this.printResolutionCheckBox.UseVisualStyleBackColor = true;
            // The saved preference is loaded before CheckedChanged is wired, so restoring it does
            // not save it back or trigger a list refresh.
            this.printResolutionCheckBox.Checked = MainController.GetPrivateProfileBool(MainController.AssemblyProduct, "PrefersPrintResolution");
            this.printResolutionCheckBox.CheckedChanged += new System.EventHandler(this.printResolutionCheckBox_CheckedChanged);

            //
            // printResolutionCombobox
            // 
            this.printResolutionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printResolutionComboBox.FormattingEnabled = true;
            this.printResolutionComboBox.Location = new System.Drawing.Point(
                PrintResolutionComboBox_Location_X, PrintResolutionComboBox_Location_Y);
            this.printResolutionComboBox.Name = "printResolutionComboBox";
            this.printResolutionComboBox.Size = new System.Drawing.Size(
                PrintResolutionComboBox_Size_Width, PrintResolutionComboBox_Size_Height);
            this.printResolutionComboBox.TabIndex = controlIndex++;
            // Resolution changes refill the quality modes only when resolution leads.
            this.printResolutionComboBox.SelectedIndexChanged += new System.EventHandler(this.printResolutionComboBox_SelectedIndexChanged);

            //
            // separatorLabel
            //
            this.separatorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.separatorLabel.AutoSize = false;
            this.separatorLabel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.separatorLabel.Location = new System.Drawing.Point(
                SeparatorLabel_Location_X, SeparatorLabel_Location_Y);
            this.separatorLabel.Name = "separatorLabel";
            this.separatorLabel.Size = new System.Drawing.Size(
                SeparatorLabel_Size_Width, SeparatorLabel_Size_Height);
            this.separatorLabel.TabIndex = controlIndex++;
            this.separatorLabel.Text = "";

            //
            // languageLabel
            // 
            this.languageLabel.AutoSize = false;
            this.languageLabel.Location = new System.Drawing.Point(
                LanguageLabel_Location_X, LanguageLabel_Location_Y);
            this.languageLabel.Name = "languageLabel";
            this.languageLabel.Size = new System.Drawing.Size(
                LanguageLabel_Size_Width, LanguageLabel_Size_Height);
            this.languageLabel.TabIndex = controlIndex++;
            this.languageLabel.TabStop = false;
            this.languageLabel.Text =
                PMCommands.GetString("languages" +
                    " --language=\"" + this.language + "\"" +
                    " --title")
                ?? Resources.GetLocalizedString("&Language:");
            this.languageLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;

            //
            // languageCombobox
            // 
            this.languageComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.languageComboBox.FormattingEnabled = true;
            this.languageComboBox.Location = new System.Drawing.Point(
                LanguageComboBox_Location_X, LanguageComboBox_Location_Y);
            this.languageComboBox.Name = "languageComboBox";
            this.languageComboBox.Size = new System.Drawing.Size(
                LanguageComboBox_Size_Width, LanguageComboBox_Size_Height);
            this.languageComboBox.TabIndex = controlIndex++;
            // The language handler only saves the choice; the form's texts are not rebuilt here.
            this.languageComboBox.SelectedIndexChanged += new System.EventHandler(this.languageComboBox_SelectedIndexChanged);

            // Runs after every SelectedIndexChanged handler is wired; selecting the printer model
            // then cascades through the ink set, color mode, quality mode and resolution lists.
            this.UpdateLanguageComboBox();
            this.UpdatePrinterModelComboBox();

            //
            // ConfigureForm
            // 
            this.AcceptButton = this.okButton;
            // Font-based scaling from a 6x13 design font can change the actual ClientSize, which
            // the balancing block accounts for by comparing it with ClientSize_Width.
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(
                ClientSize_Width, ClientSize_Height);
            // With no control box, the dialog has no close button or system menu, so it is left
            // through OK, Cancel or Escape.
            this.ControlBox = false;
            this.Controls.Add(this.languageComboBox);
            this.Controls.Add(this.languageLabel);
            this.Controls.Add(this.separatorLabel);
            this.Controls.Add(this.printResolutionComboBox);
            this.Controls.Add(this.printResolutionCheckBox);
            this.Controls.Add(this.printQualityModeComboBox);
            this.Controls.Add(this.printQualityModeLabel);
            this.Controls.Add(this.colorModeComboBox);
            this.Controls.Add(this.colorModeLabel);
            this.Controls.Add(this.inkSetComboBox);
            this.Controls.Add(this.inkSetLabel);
            this.Controls.Add(this.printerModelComboBox);
            this.Controls.Add(this.printerModelLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ConfigureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = Resources.GetLocalizedString(MainController.AssemblyTitle);
            this.ResumeLayout(false);

            //
            // 見栄えのバランスを取る
            //
            {
                const int gapBetweenLabelAndComboBox = GapBetweenLabelAndComboBox;
                const float gapBetweenCheckBoxAndComboBox = GapBetweenCheckBoxAndComboBox;

                // Each gap is scaled by actual width / design width and rounded by adding half the
                // divisor: at width 480, gap1 = (2880 + 240) / 480 = 6 and gap2 = (int)(1872 /
                // 480.0) = 3; at width 600, gap1 = 3840 / 480 = 8 and gap2 = (int)4.75 = 4.
                int gap1 = (gapBetweenLabelAndComboBox * ClientSize.Width + ClientSize_Width / 2) / ClientSize_Width;
                int gap2 = (int)((gapBetweenCheckBoxAndComboBox * ClientSize.Width + ClientSize_Width / 2) / ClientSize_Width);

                Label[] labels = new Label[] { printerModelLabel, inkSetLabel, colorModeLabel, printQualityModeLabel, languageLabel };
                // The label column is at least the design width of 100 and grows to the widest
                // preferred label width among the five text labels.
                int width = Label_Size_Width;
                foreach (Label label in labels) {
                    if (width < label.PreferredWidth) {
                        width = label.PreferredWidth;
                    }
                }
                // width2 is the label width at which the check box followed by gap2 ends exactly
                // where a label followed by gap1 ends, so the check box and the labels share one
                // right edge. For example, preferred 120, gap2 3 and gap1 6 give 117.
                int width2 = this.printResolutionCheckBox.PreferredSize.Width + gap2 - gap1;
                if (width < width2) {
                    // The check box is wider, so the labels widen to match it and the check box
                    // stays at its original left.
                    width = width2;
                } else {
                    // The labels are wider, so the check box moves right by width - width2. Its
                    // right edge plus gap2 then meets the combo column; for example, with width
                    // 130 and width2 117 it moves from 12 to 25.
                    this.printResolutionCheckBox.Left = this.printerModelLabel.Location.X + width - width2;
                }
                foreach (Label label in labels) {
                    label.Width = width;
                    // Labels have AutoSize off, so the height is set explicitly to fit the text in
                    // the current font.
                    label.Height = label.PreferredHeight;
                }

                // Every combo box starts gap1 past the label column, whose width was just set
                // above; for example 12 + 117 + 6 = 135.
                this.printerModelComboBox.Left =
                    this.inkSetComboBox.Left =
                    this.colorModeComboBox.Left =
                    this.printQualityModeComboBox.Left =
                    this.printResolutionComboBox.Left =
                    this.languageComboBox.Left = this.printerModelLabel.Location.X + this.printerModelLabel.Size.Width + gap1;
                // Combo boxes stretch to leave a right margin equal to the label column's left
                // margin: 480 - 135 - 12 = 333.
                this.printerModelComboBox.Width =
                    this.inkSetComboBox.Width =
                    this.colorModeComboBox.Width =
                    this.printQualityModeComboBox.Width =
                    this.printResolutionComboBox.Width =
                    this.languageComboBox.Width = ClientSize.Width - this.printerModelComboBox.Left - this.printerModelLabel.Location.X;
            }

            this.PerformLayout();
        }

        /// <summary>
        /// Returns the raw language identifier at the selected index. It returns "" when nothing is
        /// selected or when the index falls past the raw array, which can happen because the combo
        /// shows every localized entry even if there are fewer raw ones.
        /// </summary>
        public string Language {
            get {
                try {
                    if (this.languageComboBox != null && this.languageArray != null) {
                        int i = this.languageComboBox.SelectedIndex;
                        if (i >= 0 && i < this.languageArray.Length) {
                            return this.languageArray[i];
                        }
                    }
                }
                catch (Exception ex) {
                    // Any failure is shown to the user and then reported as "", so callers never
                    // see an exception from this getter.
                    MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return "";
            }
        }

        /// <summary>
        /// Raw identifier of the selected printer model, or "" when there is no usable selection;
        /// the dependent queries pass this as --printer-model.
        /// </summary>
        public string PrinterModel {
            get {
                try {
                    if (this.printerModelComboBox != null && this.printerModelArray != null) {
                        int i = this.printerModelComboBox.SelectedIndex;
                        if (i >= 0 && i < this.printerModelArray.Length) {
                            return this.printerModelArray[i];
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return "";
            }
        }

        /// <summary>
        /// Raw identifier of the selected ink set, or ""; it feeds the color mode, quality mode and
        /// resolution queries.
        /// </summary>
        public string InkSet {
            get {
                try {
                    if (this.inkSetComboBox != null && this.inkSetArray != null) {
                        int i = this.inkSetComboBox.SelectedIndex;
                        if (i >= 0 && i < this.inkSetArray.Length) {
                            return this.inkSetArray[i];
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return "";
            }
        }

        /// <summary>
        /// Raw identifier of the selected color mode, or ""; it feeds the quality mode query as
        /// --color-mode.
        /// </summary>
        public string ColorMode {
            get {
                try {
                    if (this.colorModeComboBox != null && this.colorModeArray != null) {
                        int i = this.colorModeComboBox.SelectedIndex;
                        if (i >= 0 && i < this.colorModeArray.Length) {
                            return this.colorModeArray[i];
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return "";
            }
        }

        /// <summary>
        /// Raw identifier of the selected print quality mode, or ""; it feeds the resolution query
        /// when the quality mode leads.
        /// </summary>
        public string PrintQualityMode {
            get {
                try {
                    if (this.printQualityModeComboBox != null && this.printQualityModeArray != null) {
                        int i = this.printQualityModeComboBox.SelectedIndex;
                        if (i >= 0 && i < this.printQualityModeArray.Length) {
                            return this.printQualityModeArray[i];
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return "";
            }
        }

        /// <summary>
        /// Raw resolution string such as "360x720" from the selected entry, or "" when nothing
        /// usable is selected.
        /// </summary>
        public string PrintResolution {
            get {
                try {
                    if (this.printResolutionComboBox != null && this.printResolutionArray != null) {
                        int i = this.printResolutionComboBox.SelectedIndex;
                        if (i >= 0 && i < this.printResolutionArray.Length) {
                            return this.printResolutionArray[i];
                        }
                    }
                }
                catch (Exception ex) {
                    MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return "";
            }
        }

        public int PrintResolutionCR {
            get {
                // Takes the part before the first 'x' or 'X': "360x720" gives 360. This requires a
                // selected resolution in that form, because int.Parse throws on "".
                return int.Parse(this.PrintResolution.Split(new char[] { 'x', 'X' })[0]);
            }
        }

        public int PrintResolutionPF {
            get {
                // Takes the part after the separator: "360x720" gives 720. With no separator,
                // Split returns one element and the index throws.
                return int.Parse(this.PrintResolution.Split(new char[] { 'x', 'X' })[1]);
            }
        }

        /// <summary>
        /// When true, the chosen resolution filters the quality modes; when false, the chosen
        /// quality mode filters the resolutions. The handlers use it to pick the order of the two
        /// refreshes.
        /// </summary>
        private bool PrefersPrintResolution {
            get {
                return (this.printResolutionCheckBox != null) && this.printResolutionCheckBox.Checked;
            }
        }

        /// <summary>
        /// Fetches the raw language list and the same list localized into this.language. Only the
        /// first min(raw, localized) entries are eligible for matching, and the match with
        /// this.language ignores case. The combo is enabled only when there are at least two
        /// choices.
        /// </summary>
        private void UpdateLanguageComboBox()
        {
            this.languageArray = PMCommands.GetStringArray("languages");
            string[] array = PMCommands.GetStringArray("languages --language=\"" + this.language + "\"");
            int num = array.Length;
            // num is capped at the shorter list so that the matching loop never indexes past the
            // raw array.
            if (num > this.languageArray.Length) {
                num = this.languageArray.Length;
            }
            if (num > 0) {
                this.languageComboBox.Items.Clear();
                this.languageComboBox.Items.AddRange(array);
                // With no match the first entry is selected.
                int index = 0;
                if (!string.IsNullOrEmpty(this.language)) {
                    for (int i = 0; i < num; i++) {
                        if (string.Compare(this.language, this.languageArray[i], true) == 0) {
                            index = i;
                            break;
                        }
                    }
                }
                this.languageComboBox.Enabled = (num > 1);
                this.languageComboBox.SelectedIndex = index;
            }
            else {
                // With nothing to offer, the combo is disabled and left with no selection, so
                // Language returns "".
                this.languageComboBox.Enabled = false;
                this.languageComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Same pattern as the language list, but the preselection comes from the saved
        /// "PrinterModel" profile value. Setting SelectedIndex raises the handler that saves the
        /// model and refills the ink sets.
        /// </summary>
        private void UpdatePrinterModelComboBox()
        {
            this.printerModelArray = PMCommands.GetStringArray("printer-models");
            string[] array = PMCommands.GetStringArray("printer-models --language=\"" + this.language + "\"");
            int num = array.Length;
            if (num > this.printerModelArray.Length) {
                num = this.printerModelArray.Length;
            }
            if (num > 0) {
                this.printerModelComboBox.Items.Clear();
                this.printerModelComboBox.Items.AddRange(array);
                int index = 0;
                string printerModel = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrinterModel");
                if (!string.IsNullOrEmpty(printerModel)) {
                    for (int i = 0; i < num; i++) {
                        if (string.Compare(printerModel, this.printerModelArray[i], true) == 0) {
                            index = i;
                            break;
                        }
                    }
                }
                this.printerModelComboBox.Enabled = (num > 1);
                this.printerModelComboBox.SelectedIndex = index;
            }
            else {
                this.printerModelComboBox.Enabled = false;
                this.printerModelComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Lists the ink sets for the currently selected printer model; the saved "InkSet" value is
        /// preselected if it is among them.
        /// </summary>
        private void UpdateInkSetComboBox()
        {
            string printerModel = this.PrinterModel;
            string arguments = "ink-sets" + " --printer-model=\"" + printerModel + "\"";

            this.inkSetArray = PMCommands.GetStringArray(arguments);
            string[] array = PMCommands.GetStringArray(arguments + " --language=\"" + this.language + "\"");
            int num = array.Length;
            if (num > this.inkSetArray.Length) {
                num = this.inkSetArray.Length;
            }
            if (num > 0) {
                this.inkSetComboBox.Items.Clear();
                this.inkSetComboBox.Items.AddRange(array);
                // Unlike the other lists, the default when nothing saved matches is the last
                // entry: with three ink sets and no match, index 2 is selected.
                int index = num - 1;
                string inkSet = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "InkSet");
                if (!string.IsNullOrEmpty(inkSet)) {
                    for (int i = 0; i < num; i++) {
                        if (string.Compare(inkSet, this.inkSetArray[i], true) == 0) {
                            index = i;
                            break;
                        }
                    }
                }
                this.inkSetComboBox.Enabled = (num > 1);
                this.inkSetComboBox.SelectedIndex = index;
            }
            else {
                this.inkSetComboBox.Enabled = false;
                this.inkSetComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Lists the color modes for the selected model and ink set. It prefers the saved
        /// "ColorMode"; failing that, it picks a color mode whose raw name equals the ink set name,
        /// and failing that, the first entry.
        /// </summary>
        private void UpdateColorModeComboBox()
        {
            string printerModel = this.PrinterModel;
            string inkSet = this.InkSet;
            string arguments = "color-modes"
                + " --printer-model=\"" + printerModel + "\""
                + " --ink-set=\"" + inkSet + "\"";

            this.colorModeArray = PMCommands.GetStringArray(arguments);
            string[] array = PMCommands.GetStringArray(arguments + " --language=\"" + this.language + "\"");
            int num = array.Length;
            if (num > this.colorModeArray.Length) {
                num = this.colorModeArray.Length;
            }
            if (num > 0) {
                this.colorModeComboBox.Items.Clear();
                this.colorModeComboBox.Items.AddRange(array);
                int index = -1;
                string colorMode = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "ColorMode");
                if (!string.IsNullOrEmpty(colorMode)) {
                    for (int i = 0; i < num; i++) {
                        if (string.Compare(colorMode, this.colorModeArray[i], true) == 0) {
                            index = i;
                            break;
                        }
                    }
                }
                // Second pass, reached only when the saved value is empty or absent from the list.
                // For example, with ink set "X" and modes [A, X, B], index 1 is chosen.
                if (index < 0) {
                    index = 0;
                    for (int i = 0; i < num; i++) {
                        if (string.Compare(inkSet, this.colorModeArray[i], true) == 0) {
                            index = i;
                            break;
                        }
                    }
                }
                this.colorModeComboBox.Enabled = (num > 1);
                this.colorModeComboBox.SelectedIndex = index;
            }
            else {
                this.colorModeComboBox.Enabled = false;
                this.colorModeComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Lists the quality modes for the model, ink set and color mode, narrowed by the chosen
        /// resolution when resolution leads. The saved "PrintQualityMode" is preselected if
        /// present.
        /// </summary>
        private void UpdatePrintQualityModeComboBox()
        {
            string printerModel = this.PrinterModel;
            string inkSet = this.InkSet;
            string colorMode = this.ColorMode;
            string arguments;
            if (PrefersPrintResolution) {
                // Splits the selected resolution into horizontal and vertical parts: "360x720"
                // becomes --print-resolution-h=360 --print-resolution-v=720. This throws if no
                // resolution is selected; the handler's catch then reports it.
                string[] s = PrintResolution.Split(new char[] { 'x', 'X' });
                int printResolutionCR = int.Parse(s[0]);
                int printResolutionPF = int.Parse(s[1]);
                arguments = "print-quality-modes"
                    + " --printer-model=\"" + printerModel + "\""
                    + " --ink-set=\"" + inkSet + "\""
                    + " --color-mode=\"" + colorMode + "\""
                    + " --print-resolution-h=" + printResolutionCR
                    + " --print-resolution-v=" + printResolutionPF;
            }
            else {
                arguments = "print-quality-modes"
                    + " --printer-model=\"" + printerModel + "\""
                    + " --ink-set=\"" + inkSet + "\""
                    + " --color-mode=\"" + colorMode + "\"";
            }

            this.printQualityModeArray = PMCommands.GetStringArray(arguments);
            // The display list is requested with --long, so quality mode captions may be longer
            // than the other lists' texts.
            string[] array = PMCommands.GetStringArray(arguments + " --language=\"" + this.language + "\" --long");
            int num = array.Length;
            if (num > this.printQualityModeArray.Length) {
                num = this.printQualityModeArray.Length;
            }
            if (num > 0) {
                this.printQualityModeComboBox.Items.Clear();
                this.printQualityModeComboBox.Items.AddRange(array);
                int index = 0;
                string printQualityMode = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintQualityMode");
                if (!string.IsNullOrEmpty(printQualityMode)) {
                    for (int i = 0; i < num; i++) {
                        if (string.Compare(printQualityMode, this.printQualityModeArray[i], true) == 0) {
                            index = i;
                            break;
                        }
                    }
                }
                this.printQualityModeComboBox.Enabled = (num > 1);
                this.printQualityModeComboBox.SelectedIndex = index;
            }
            else {
                this.printQualityModeComboBox.Enabled = false;
                this.printQualityModeComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Lists the resolutions for the model and ink set, narrowed by the selected quality mode
        /// only when the quality mode leads. The color mode is not part of this query.
        /// </summary>
        private void UpdatePrintResolutionComboBox()
        {
            string printerModel = this.PrinterModel;
            string inkSet = this.InkSet;
            string arguments;
            if (PrefersPrintResolution) {
                arguments = "print-resolutions"
                    + " --printer-model=\"" + printerModel + "\""
                    + " --ink-set=\"" + inkSet + "\"";
            }
            else {
                string printQualityMode = this.PrintQualityMode;
                arguments = "print-resolutions"
                    + " --printer-model=\"" + printerModel + "\""
                    + " --ink-set=\"" + inkSet + "\""
                    + " --print-quality-mode=\"" + printQualityMode + "\"";
            }

            this.printResolutionArray = PMCommands.GetStringArray(arguments);
            string[] array = PMCommands.GetStringArray(arguments + " --language=\"" + this.language + "\"");
            int num = array.Length;
            if (num > this.printResolutionArray.Length) {
                num = this.printResolutionArray.Length;
            }
            if (num > 0) {
                this.printResolutionComboBox.Items.Clear();
                this.printResolutionComboBox.Items.AddRange(array);
                int index = 0;
                // The saved "PrintResolution" is matched against the raw "<h>x<v>" strings,
                // ignoring case.
                string printResolution = MainController.GetPrivateProfileString(MainController.AssemblyProduct, "PrintResolution");
                if (!string.IsNullOrEmpty(printResolution)) {
                    for (int i = 0; i < num; i++) {
                        if (string.Compare(printResolution, this.printResolutionArray[i], true) == 0) {
                            index = i;
                            break;
                        }
                    }
                }
                this.printResolutionComboBox.Enabled = (num > 1);
                this.printResolutionComboBox.SelectedIndex = index;
            }
            else {
                this.printResolutionComboBox.Enabled = false;
                this.printResolutionComboBox.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Saves the raw language identifier.
        /// </summary>
        private void languageComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try {
                MainController.WritePrivateProfileString(MainController.AssemblyProduct, "Language", this.Language);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Saves the model before refilling the ink sets, so the ink set handlers that follow see
        /// the new model through PrinterModel.
        /// </summary>
        private void printerModelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrinterModel", this.PrinterModel);
                this.UpdateInkSetComboBox();

                // The model's spec text from the pmc-spec query becomes the printer model combo's
                // tool tip.
                string arguments = "pmc-spec --printer-model=\"" + this.PrinterModel + "\"";
                string pmcSpec = PMCommands.GetString(arguments);
                this.toolTip.SetToolTip(this.printerModelComboBox, pmcSpec);
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Saves the ink set, then refills the color modes, which continues the chain.
        /// </summary>
        private void inkSetComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                MainController.WritePrivateProfileString(MainController.AssemblyProduct, "InkSet", this.InkSet);
                this.UpdateColorModeComboBox();
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Chooses which of the two dependent lists to refill first; that list's handler then
        /// refills the other, and PrefersPrintResolution stops the chain from coming back.
        /// </summary>
        private void colorModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                MainController.WritePrivateProfileString(MainController.AssemblyProduct, "ColorMode", this.ColorMode);

                if (PrefersPrintResolution) {
                    this.UpdatePrintResolutionComboBox();
                }
                else {
                    this.UpdatePrintQualityModeComboBox();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// When the quality mode leads, the resolutions are refilled here. When resolution leads
        /// they are not, because this handler was itself reached from the resolution handler.
        /// </summary>
        private void printQualityModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintQualityMode", this.PrintQualityMode);

                if (!PrefersPrintResolution) {
                    this.UpdatePrintResolutionComboBox();
                }

                // The generate query takes the model and quality mode. Only a reply whose first
                // character is '\x07' is used: that marker is dropped and the rest becomes the
                // tip, while a null, empty or other reply clears it.
                string arguments =
                    ("generate" + " --printer-model=\"" + this.PrinterModel + "\" ")
                    + ("--print-quality-mode=\"" + this.PrintQualityMode + "\" ");
                string pmcTip = PMCommands.GetString(arguments);
                // The tip goes on whichever of the two combos the user can actually change. If the
                // quality combo is disabled (one choice or none), the resolution combo carries the
                // tip instead.
                if (this.printQualityModeComboBox.Enabled) {
                    this.toolTip.SetToolTip(this.printQualityModeComboBox, (!string.IsNullOrEmpty(pmcTip) && pmcTip[0] == '\x07')
                        ? pmcTip.Substring(1)
                        : "");
                    this.toolTip.SetToolTip(this.printResolutionComboBox, "");
                }
                else {
                    this.toolTip.SetToolTip(this.printQualityModeComboBox, "");
                    this.toolTip.SetToolTip(this.printResolutionComboBox, (!string.IsNullOrEmpty(pmcTip) && pmcTip[0] == '\x07')
                        ? pmcTip.Substring(1)
                        : "");
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Saves the resolution; when resolution leads, the quality modes are refilled, and their
        /// handler skips refilling resolutions, which ends the chain.
        /// </summary>
        private void printResolutionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try {
                MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintResolution", this.PrintResolution);

                if (PrefersPrintResolution) {
                    this.UpdatePrintQualityModeComboBox();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Saves the new preference, then refills whichever list now leads so the other list is
        /// re-filtered by it through its handler.
        /// </summary>
        private void printResolutionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            try {
                MainController.WritePrivateProfileBool(MainController.AssemblyProduct, "PrefersPrintResolution", PrefersPrintResolution);

                if (PrefersPrintResolution) {
                    this.UpdatePrintResolutionComboBox();
                }
                else {
                    this.UpdatePrintQualityModeComboBox();
                }
            }
            catch (Exception ex) {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Repeats the DialogResult already assigned to the OK button, closing the modal dialog
        /// with OK.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disposing components also disposes the tool tip, since it was created with that
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container the constructor needs for the tool tip. The Text set
        /// here is replaced by the localized title later in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "ConfigureForm";
        }
    }
}
