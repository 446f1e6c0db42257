/*
 * Lets a user read and rewrite the PM command block inside printer data files (.prn/.prt) by
 * running two external console tools and showing the result in pmCommandsTextBox. Reading runs
 * rtltotiff.exe with --print-PM-commands and keeps its output only when it starts with a backslash
 * followed by 'a'. Writing shows the old and new commands and asks whether to overwrite. It then
 * runs modify-print-data.change-PM-commands.exe into a new file, and when overwriting it swaps
 * that file into place of the original. The write-only string setters keep a backing field and
 * write any change to the private profile unless the form runs as a dialog box; getExePath and
 * escapeArgument support both menu handlers.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static System.Windows.Forms.ListViewItem;
using Microsoft.Win32;

namespace PMCommandTool
{
    public partial class PMCommandToolForm : Form
    {
        /// <summary>
        /// Names each print option the form handles. Because every member after PrintQualityMode
        /// counts up by one, a member's integer value can serve as an index.
        /// </summary>
        public enum Option
        {
            /// <summary>
            /// UVControlL1CW is declared equal to UVControlMin, so the alias takes no slot of its
            /// own. UVControlMax aliases UVControlR6CCW, so the range UVControlMin..UVControlMax
            /// covers exactly the 24 left/right, CW/CCW entries for positions 1 to 6. Length comes
            /// after the last real option, so its value is the number of distinct option values.
            /// </summary>
            PrintQualityMode = 0, UserDefinition, DotFamily, DotSize, DotSizeWV, NPasses, CarriageSpeed, PrintDirection, Effect
            , ShuttleWidth, SideMargin, StartFeed, MediaFeedAdj, MediaThickness, MediaVacuum, MediaCuttingMethod
            , DryingTime, PreheaterTemp, PlatenHeaterTemp, DryerTemp, AirHeaterTemp
            , LayerPrintingMethod, LayerPrintingSpeed, PrintCount, PrintCountForWhiteLayer, PrintCountForVarnishLayer
            , PrintCountForMetallicLayer, PrintCountInterval, UVRadiationMethod
            , UVControl, UVControlMin, UVControlL1CW = UVControlMin, UVControlR1CW, UVControlL2CW, UVControlR2CW, UVControlL3CW, UVControlR3CW
            , UVControlL4CW, UVControlR4CW, UVControlL5CW, UVControlR5CW, UVControlL6CW, UVControlR6CW
            , UVControlL1CCW, UVControlR1CCW, UVControlL2CCW, UVControlR2CCW, UVControlL3CCW, UVControlR3CCW
            , UVControlL4CCW, UVControlR4CCW, UVControlL5CCW, UVControlR5CCW, UVControlL6CCW, UVControlR6CCW
            , UVControlMax = UVControlR6CCW
            , NUVScans, PrintheadHeight, PrintheadSelection, NozzleRowSelection, MultiplePassLayerPrinting
            , TotalNumberOfJobs, CurrentJobNumber, TableHeightChange, PrintingAreaIndication, FileName, UserName
            , Length
        }

        // UV (Ink Curing) Setting
        private string UVControlL2CCW
        {
            // Setter only: the stored value is read through the backing field elsewhere, and this
            // property is just the write path that also persists the change.
            set
            {
                // A null input clears the field to an empty string and returns before the profile
                // write, so null never reaches WritePrivateProfileString.
                if (value == null)
                {
                    uvControlL2CCW = "";
                    return;
                }
                // An unchanged value skips the profile write. Assigning the same string twice
                // therefore costs no disk I/O.
                if (!string.Equals(uvControlL2CCW, value))
                {
                    uvControlL2CCW = (value == null) ? "" : value;
                    // In DialogBox mode the new value is kept in memory only. In every other mode
                    // it is written to the profile section named by
                    // MainController.AssemblyProduct.
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL2HW", value);
                }
            }
        }
        /// <summary>
        /// Follows the same null, change and mode rules as UVControlL2CCW, but persists under the
        /// key UVControlR2HW.
        /// </summary>
        private string UVControlR2CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlR2CCW = "";
                    return;
                }
                if (!string.Equals(uvControlR2CCW, value))
                {
                    uvControlR2CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR2HW", value);
                }
            }
        }
        /// <summary>
        /// Same pattern; writes to the profile key UVControlL3HW.
        /// </summary>
        private string UVControlL3CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlL3CCW = "";
                    return;
                }
                if (!string.Equals(uvControlL3CCW, value))
                {
                    uvControlL3CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL3HW", value);
                }
            }
        }
        private string UVControlR3CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlR3CCW = "";
                    return;
                }
                if (!string.Equals(uvControlR3CCW, value))
                {
                    uvControlR3CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR3HW", value);
                }
            }
        }

        /// <summary>
        /// The setters for positions 4 to 6 repeat this pattern, each with its own backing field
        /// and its own key of the form UVControl{L|R}{n}HW.
        /// </summary>
        private string UVControlL4CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlL4CCW = "";
                    return;
                }
                if (!string.Equals(uvControlL4CCW, value))
                {
                    uvControlL4CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL4HW", value);
                }
            }
        }
        private string UVControlR4CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlR4CCW = "";
                    return;
                }
                if (!string.Equals(uvControlR4CCW, value))
                {
                    uvControlR4CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR4HW", value);
                }
            }
        }
        private string UVControlL5CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlL5CCW = "";
                    return;
                }
                if (!string.Equals(uvControlL5CCW, value))
                {
                    uvControlL5CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL5HW", value);
                }
            }
        }
        private string UVControlR5CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlR5CCW = "";
                    return;
                }
                if (!string.Equals(uvControlR5CCW, value))
                {
                    uvControlR5CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR5HW", value);
                }
            }
        }

        private string UVControlL6CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlL6CCW = "";
                    return;
                }
                if (!string.Equals(uvControlL6CCW, value))
                {
                    uvControlL6CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlL6HW", value);
                }
            }
        }
        private string UVControlR6CCW
        {
            set
            {
                if (value == null)
                {
                    uvControlR6CCW = "";
                    return;
                }
                if (!string.Equals(uvControlR6CCW, value))
                {
                    uvControlR6CCW = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UVControlR6HW", value);
                }
            }
        }

        /// <summary>
        /// The remaining setters follow the same null, change and mode rules, but each profile key
        /// matches its property name, for example NUVScans.
        /// </summary>
        private string NUVScans
        {
            set
            {
                if (value == null)
                {
                    nUVScans = "";
                    return;
                }
                if (!string.Equals(nUVScans, value))
                {
                    nUVScans = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "NUVScans", value);
                }
            }
        }

        private string PrintheadHeight
        {
            set
            {
                if (value == null)
                {
                    printheadHeight = "";
                    return;
                }
                if (!string.Equals(printheadHeight, value))
                {
                    printheadHeight = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintheadHeight", value);
                }
            }
        }

        private string PrintheadSelection
        {
            set
            {
                if (value == null)
                {
                    printheadSelection = "";
                    return;
                }
                if (!string.Equals(printheadSelection, value))
                {
                    printheadSelection = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintheadSelection", value);
                }
            }
        }

        private string NozzleRowSelection
        {
            set
            {
                if (value == null)
                {
                    nozzleRowSelection = "";
                    return;
                }
                if (!string.Equals(nozzleRowSelection, value))
                {
                    nozzleRowSelection = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "NozzleRowSelection", value);
                }
            }
        }

        private string MultiplePassLayerPrinting
        {
            set
            {
                if (value == null)
                {
                    multiplePassLayerPrinting = "";
                    return;
                }
                if (!string.Equals(multiplePassLayerPrinting, value))
                {
                    multiplePassLayerPrinting = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "MultiplePassLayerPrinting", value);
                }
            }
        }

        /// <summary>
        /// Stored as text like every other option; no numeric check is made before the value is
        /// persisted.
        /// </summary>
        private string TotalNumberOfJobs
        {
            set
            {
                if (value == null)
                {
                    totalNumberOfJobs = "";
                    return;
                }
                if (!string.Equals(totalNumberOfJobs, value))
                {
                    totalNumberOfJobs = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "TotalNumberOfJobs", value);
                }
            }
        }

        private string CurrentJobNumber
        {
            set
            {
                if (value == null)
                {
                    currentJobNumber = "";
                    return;
                }
                if (!string.Equals(currentJobNumber, value))
                {
                    currentJobNumber = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "CurrentJobNumber", value);
                }
            }
        }

        private string TableHeightChange
        {
            set
            {
                if (value == null)
                {
                    tableHeightChange = "";
                    return;
                }
                if (!string.Equals(tableHeightChange, value))
                {
                    tableHeightChange = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "TableHeightChange", value);
                }
            }
        }

        private string PrintingAreaIndication
        {
            set
            {
                if (value == null)
                {
                    printingAreaIndication = "";
                    return;
                }
                if (!string.Equals(printingAreaIndication, value))
                {
                    printingAreaIndication = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "PrintingAreaIndication", value);
                }
            }
        }

        /// <summary>
        /// The print-data file name is persisted like any other option, so in non-dialog modes a
        /// change is written to the profile right away.
        /// </summary>
        private string FileName
        {
            set
            {
                if (value == null)
                {
                    fileName = "";
                    return;
                }
                if (!string.Equals(fileName, value))
                {
                    fileName = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "FileName", value);
                }
            }
        }

        private string UserName
        {
            set
            {
                if (value == null)
                {
                    userName = "";
                    return;
                }
                if (!string.Equals(userName, value))
                {
                    userName = (value == null) ? "" : value;
                    if (operationMode != OperationMode.DialogBox)
                        MainController.WritePrivateProfileString(MainController.AssemblyProduct, "UserName", value);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components container only when called from Dispose(), not from the
        /// finalizer, then lets Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Minimal designer setup: creates the components container that Dispose releases and sets
        /// font-based auto-scaling.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            Text = "Form1";
        }

        /// <summary>
        /// Loads the PM commands of a chosen print file into the text box. Any exception, such as a
        /// missing tool, is shown in an error message box instead of propagating.
        /// </summary>
        private void readToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (var ofd = new OpenFileDialog())
                {
                    ofd.Filter = "Prn files|*.prn|Prt files|*.Prt|All files|*.*";
                    ofd.FilterIndex = 1;
                    ofd.RestoreDirectory = true;
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        // The tool is started without the shell so its standard output can be
                        // redirected and read; CreateNoWindow keeps its console hidden.
                        using (Process p = new Process())
                        {
                    string s = "rtltotiff.exe";
                    p.StartInfo.FileName = getExePath(s);
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardInput = false;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.CreateNoWindow = true;
                            // The file path is wrapped in quotes so paths that contain spaces
                            // reach the tool as a single argument.
                            p.StartInfo.Arguments = '"' + ofd.FileName + '"' + " --print-PM-commands";
                            p.Start();
                            // All output is read before WaitForExit. Waiting first could block
                            // forever if the tool fills the output pipe while nobody reads it.
                            string result = p.StandardOutput.ReadToEnd();
                            p.WaitForExit();
                            result = result.Trim();
                            // Valid output starts with the two characters backslash and 'a', which
                            // are stripped. For example "\aXYZ" becomes "XYZ". Any other output,
                            // including empty output, clears the text box.
                            pmCommandsTextBox.Text = (!string.IsNullOrEmpty(result) && (result[0] == '\\') && (result[1] == 'a')) ? result.Substring(2) : "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes the text box contents into a chosen print file, either in place or into a new
        /// file. It first reads the file's current commands the same way
        /// readToolStripMenuItem_Click does, then uses them for validation and for the confirmation
        /// prompt.
        /// </summary>
        private void writeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                using (var ofd = new OpenFileDialog())
                {
                    ofd.RestoreDirectory = true;
                    ofd.Filter = "Prn files|*.prn|Prt files|*.Prt|All files|*.*";
                    ofd.FilterIndex = 1;
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        using (Process p = new Process())
                        {
                    string s = "rtltotiff.exe";
                    p.StartInfo.FileName = getExePath(s);
                            p.StartInfo.UseShellExecute = false;
                            p.StartInfo.RedirectStandardInput = false;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.CreateNoWindow = true;
                            p.StartInfo.Arguments = '"' + ofd.FileName + '"' + " --print-PM-commands";
                            p.Start();
                            string result = p.StandardOutput.ReadToEnd();
                            p.WaitForExit();
                            result = result.Trim();
                            // Here null instead of an empty string marks output without the
                            // marker, so the file is rejected as having an incorrect format.
                            result = (!string.IsNullOrEmpty(result) && (result[0] == '\\') && (result[1] == 'a')) ? result.Substring(2) : null;
                            if (result == null)
                            {
                                MessageBox.Show(Resources.GetLocalizedString("File format is incorrect."), Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            // The prompt shows the current commands as "Before" and the text box
                            // as "After". Yes means overwrite the source, No means save under
                            // another name, and Cancel stops.
                            DialogResult dr = MessageBox.Show("\n"
                                + Resources.GetLocalizedString("Would you like to overwrite PM Commands to the existing file?") + "\n\n"
                                + Resources.GetLocalizedString("Before writing:") + "\n" + result + "\n"
                                + Resources.GetLocalizedString("After writing:") + "\n" + pmCommandsTextBox.Text + "\n", Resources.GetLocalizedString("Write PM Commands to Print Data"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                            string inputFile = ofd.FileName;
                            string outputFile = "";
                            bool overwrite = false;
                            // For an overwrite the tool never writes over its own input. It writes
                            // to a random name in the same directory, and that file later replaces
                            // the original.
                            if (dr == DialogResult.Yes)
                            {
                                overwrite = true;
                                int n = 0;
                                // The loop draws up to 100 random names and stops at the first one
                                // that does not exist yet. If all 100 are taken it reports an
                                // error and writes nothing.
                                for (; ; )
                                {
                                    if (n >= 100)
                                    {
                                        MessageBox.Show(Resources.GetLocalizedString("An error occurred."), Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                    // Keeping the temporary file in the input's directory keeps
                                    // the later File.Move on the same volume, where it acts as a
                                    // rename.
                                    outputFile = Path.Combine(Path.GetDirectoryName(inputFile), Path.GetRandomFileName());
                                    n++;
                                    if (!File.Exists(outputFile)) break;
                                }
                            }
                            else if (dr == DialogResult.No)
                            {
                                // If this dialog is cancelled, outputFile stays empty and the
                                // check before the modifier skips the write entirely.
                                using (var sfd = new SaveFileDialog())
                                {
                                    sfd.FileName = "New file.prn";
                                    sfd.RestoreDirectory = true;
                                    sfd.Filter = "Prn files|*.prn|Prt files|*.Prt|All files|*.*";
                                    sfd.FilterIndex = 1;
                                    if (sfd.ShowDialog() == DialogResult.OK)
                                    {
                                        // Choosing the source file itself as the target is
                                        // detected by a case-insensitive comparison of full paths.
                                        // For example "data\a.prn" and "C:\work\DATA\A.PRN" match
                                        // when they resolve to the same file, and that case
                                        // becomes an in-place overwrite through a temporary file.
                                        if (File.Exists(sfd.FileName)
                                        && string.Equals(Path.GetFullPath(inputFile), Path.GetFullPath(sfd.FileName),
                                            StringComparison.OrdinalIgnoreCase)
                                        )
                                        { 
                                            // Same bounded search for an unused random name as in
                                            // the Yes branch, with the same error after 100 failed
                                            // tries.
                                            int n = 0;
                                            for (; ; )
                                            {
                                                if (n >= 100)
                                                {
                                                    MessageBox.Show(Resources.GetLocalizedString("An error occurred."), Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                                    return;
                                                }
                                                outputFile = Path.Combine(Path.GetDirectoryName(inputFile), Path.GetRandomFileName());
                                                n++;
                                                if (!File.Exists(outputFile)) break;
                                            }
                                            overwrite = true;
                                        }
                                        else
                                        {
                                            // A different target path is handed to the tool
                                            // directly. Any existing file there was already
                                            // confirmed by the save dialog's overwrite prompt.
                                            outputFile = sfd.FileName;
                                        }
                                    }
                                }
                            }
                            else if (dr == DialogResult.Cancel)
                            {
                                // Cancel leaves the file untouched. A prompt closed without a
                                // choice also returns Cancel for YesNoCancel.
                                return;
                            }
                            // Both paths must be set. Only the No branch with a cancelled save
                            // dialog leaves outputFile empty.
                            if (!string.IsNullOrEmpty(inputFile) && !string.IsNullOrEmpty(outputFile))
                            {
                                using (Process modifier = new Process())
                                {
                                    s = "modify-print-data.change-PM-commands.exe";
                                    modifier.StartInfo.FileName = getExePath(s);
                                    modifier.StartInfo.UseShellExecute = false;
                                    modifier.StartInfo.CreateNoWindow = false;
                                    modifier.StartInfo.RedirectStandardError = false;
                                    // The file paths are quoted but not escaped, while the command
                                    // text goes through escapeArgument, so quotes and backslashes
                                    // in it survive the quoted --PM-commands value.
                                    modifier.StartInfo.Arguments = " -i \"" + inputFile + "\" -o \"" + outputFile + "\" --PM-commands=\"" + escapeArgument(pmCommandsTextBox.Text) + "\"";
                                    modifier.Start();
                                    modifier.WaitForExit();
                                    // A non-zero exit code counts as failure. Only a temporary
                                    // file created for overwriting is removed; a user-chosen
                                    // output path is left as the tool left it.
                                    if (modifier.ExitCode != 0)
                                    {
                                        if (overwrite)
                                            File.Delete(outputFile);
                                        MessageBox.Show(Resources.GetLocalizedString("An error occurred."), Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }
                                    else if (overwrite && File.Exists(outputFile))
                                    {
                                        // On success the original is deleted and the temporary
                                        // file is renamed to the original's name. The source is
                                        // replaced only after the tool has finished without error.
                                        File.Delete(inputFile);
                                        File.Move(outputFile, inputFile);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Escapes text for use inside a double-quoted Windows command-line argument, where
        /// backslashes are literal unless they precede a quote. A null input yields an empty
        /// string.
        /// </summary>
        private static string escapeArgument(string arg)
        {
            var sb = new StringBuilder();
            int backslashes = 0;
            foreach (char c in arg ?? "")
            {
                // Backslashes are only counted at first, because how many are emitted depends on
                // the character that follows them.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                // Before a quote, each pending backslash is doubled and one more escapes the
                // quote. For example a\"b becomes a\\\"b: one backslash becomes two, plus one for
                // the quote. Before any other character the backslashes pass through unchanged.
                if (c == '"')
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                sb.Append(c);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they cannot escape the closing quote the caller
            // appends. For example C:\dir\ becomes C:\dir\\.
            sb.Append('\\', backslashes * 2);
            return sb.ToString();
        }

        /// <summary>
        /// Finds a helper executable by looking first next to the application, then in its bin
        /// subfolder.
        /// </summary>
        private static string getExePath(string s)
        {
            string p = Path.Combine(Application.StartupPath, s);
            if (File.Exists(p))
            {
                return p;
            }
            // The bin subfolder is checked only when the file is not directly in the startup
            // directory.
            p = Path.Combine(Application.StartupPath, "bin\\" + s);
            if (File.Exists(p))
            {
                return p;
            }
            // If the file is found in neither place, the bare name is returned and the lookup is
            // left to process start.
            return s;
        }
    }
}
