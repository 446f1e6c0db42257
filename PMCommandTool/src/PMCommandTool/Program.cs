/*
 * Starts the program in one of two ways chosen by its arguments. Arguments of the form
 * --name=value go into a table; without a printer-model entry a configuration dialog collects the
 * choices and PMCommandToolForm opens as the main window, otherwise the form opens as a dialog box
 * with each setting taken from the table or a default. Any exception raised while doing this ends
 * in an error message box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PMCommandTool
{
    static class Program
    {
        /// <summary>
        /// No arguments: ConfigureForm, then the main window.
        /// --printer-model=M and the other --name=value settings: the dialog box of a printer driver.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            MainController.SetUILanguageToCurrentThread();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                // Keys ignore case, so --Ink-Set=X and --ink-set=X fill the same entry, and a
                // repeated name keeps its last value.
                Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string arg in args)
                {
                    int i = arg.IndexOf('=');
                    // Requiring i > 2 rejects an empty name: "--ink-set=CMYK" gives i = 9, name
                    // "ink-set" and value "CMYK", while "--=x" or an argument without '=' is
                    // skipped.
                    if (arg.StartsWith("--") && i > 2)
                        settings[arg.Substring(2, i - 2)] = arg.Substring(i + 1);
                }
                Func<string, string, string> setting = (name, defaultValue) => settings.ContainsKey(name) ? settings[name] : defaultValue;
                if (!settings.ContainsKey("printer-model"))
                {
                    using (ConfigureForm cf = new ConfigureForm())
                    {
                        if (cf.ShowDialog() != DialogResult.OK)
                            return;
                        // The main window always uses application "Inkjet" and 2 bits per dot.
                        Application.Run(new PMCommandToolForm(OperationMode.MainWindow, "Inkjet", cf.Language, cf.PrinterModel,
                            cf.InkSet, cf.ColorMode, cf.PrintQualityMode, cf.PrintResolutionCR, cf.PrintResolutionPF, 2,
                            null, null, "", null, null));
                    }
                }
                else
                {
                    // A non-numeric resolution or bit count makes int.Parse throw, which the catch
                    // below reports.
                    Application.Run(new PMCommandToolForm(OperationMode.DialogBox,
                        setting("application", "Inkjet"), setting("language", "English"), setting("printer-model", null),
                        setting("ink-set", null), setting("color-mode", null), setting("print-quality-mode", null),
                        int.Parse(setting("print-resolution-cr", "0")), int.Parse(setting("print-resolution-pf", "0")),
                        int.Parse(setting("n-bits-per-dot", "2")),
                        setting("side-margin", null), setting("layer-printing-method", null), setting("multiple-pass-layer-printing", null),
                        setting("PM-commands", ""), setting("title", null), setting("output", null)));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
