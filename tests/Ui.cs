using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using PMCommandTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Opens PMCommandTool's forms as Program does and works their controls as a user would.
// Run through stubs/run, so that the stand-ins are on the PATH (README, "Build and test").
static class Ui
{
    // A new INI file holding these "Key=Value" settings.
    public static void Settings(params string[] settings)
    {
        File.WriteAllText(MainController.IniFileName, "[PMCommandTool]\r\n" + string.Concat(settings.Select(s => s + "\r\n")), Encoding.Unicode);
    }

    // ConfigureForm, then the main window for its choices, as Program.Main opens them.
    public static PMCommandToolForm MainWindow()
    {
        using (ConfigureForm cf = new ConfigureForm())
        {
            PMCommandToolForm form = new PMCommandToolForm(OperationMode.MainWindow, "Inkjet", cf.Language, cf.PrinterModel,
                cf.InkSet, cf.ColorMode, cf.PrintQualityMode, cf.PrintResolutionCR, cf.PrintResolutionPF, 2,
                null, null, "", null, null);
            form.Show();
            return form;
        }
    }

    // The dialog box, as Program.Main opens it for --printer-model and the other settings.
    public static PMCommandToolForm DialogBox(string printerModel, string printQualityMode, int printResolutionCR, int printResolutionPF, string pmCommands, string output)
    {
        PMCommandToolForm form = new PMCommandToolForm(OperationMode.DialogBox, "Inkjet", "English", printerModel,
            null, null, printQualityMode, printResolutionCR, printResolutionPF, 2, null, null, null, pmCommands, null, output);
        form.Show();
        return form;
    }

    public static TextBox PMCommandsBox(Form form)
    {
        return (TextBox)form.Controls["pmCommandsTextBox"];
    }

    // The check box or label titled `title`, and the control of its option.
    public static Control Title(Form form, string title)
    {
        return form.Controls.Cast<Control>().Single(c => (c is CheckBox || c is Label) && c.Text == title);
    }

    public static CheckBox CheckBox(Form form, string title)
    {
        return (CheckBox)Title(form, title);
    }

    public static T Control<T>(Form form, string title) where T : Control
    {
        object tag = Title(form, title).Tag;
        return form.Controls.OfType<T>().Single(c => Equals(c.Tag, tag));
    }

    public static string[] Items(Form form, string title)
    {
        return Control<ComboBox>(form, title).Items.Cast<string>().ToArray();
    }

    // Checks the option and picks the item shown as `item`.
    public static void Choose(Form form, string title, string item)
    {
        CheckBox(form, title).Checked = true;
        ComboBox comboBox = Control<ComboBox>(form, title);
        comboBox.SelectedIndex = comboBox.Items.IndexOf(item);
    }

    public static void Raise(Control control, string onEvent, EventArgs e)
    {
        typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
    }

    // Opens the menus on `menuPath` and clicks its last item, answering the dialog boxes that open.
    public static List<string> Click(Form form, string[] menuPath, params Action<Form>[] answers)
    {
        return Answering(() =>
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in menuPath)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
                item.ShowDropDown();
                items = item.DropDownItems;
            }
            item.PerformClick();
        }, answers);
    }

    // Runs `action`, answering the dialog boxes that it opens in turn; answers the unexpected ones
    // with their last button. Returns the titles of the dialog boxes opened.
    public static List<string> Answering(Action action, params Action<Form>[] answers)
    {
        List<string> titles = new List<string>();
        HashSet<Form> answered = new HashSet<Form>();
        using (Timer timer = new Timer { Interval = 100 })
        {
            timer.Tick += (sender, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal && answered.Add(f)).ToArray())
                {
                    titles.Add(dialog.Text);
                    if (titles.Count <= answers.Length)
                        answers[titles.Count - 1](dialog);
                    else
                        dialog.Controls.OfType<Button>().Last().PerformClick();
                }
            };
            timer.Start();
            action();
        }
        return titles;
    }

    public static Action<Form> Press(string button)
    {
        return dialog => dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick();
    }

    // Answers a file dialog with the file `path`.
    public static Action<Form> PickFile(string path)
    {
        return dialog =>
        {
            Label label = dialog.Controls.OfType<Label>().Single(l => l.Text == "File name:");
            dialog.Controls.OfType<ComboBox>().OrderBy(c => Math.Abs(c.Top - label.Top)).First().Text = path;
            Press(dialog.Text == "Open" ? "Open" : "Save")(dialog);
        };
    }

    public static T Field<T>(object o, string name)
    {
        return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }
}
