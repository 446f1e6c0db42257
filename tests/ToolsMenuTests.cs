/*
 * Covers the Tools menu's reading and writing of PM commands in print data files. PrintData writes
 * small files whose first line is "PM-commands: " followed by the commands, with a data line after
 * it. The tests check the command box after a read and the file text after a write answered with
 * Yes, No or Cancel. A last test puts a failing converter first on PATH to check that a failed
 * write leaves the file as it was.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using PMCommandTool;
using Xunit;

public class ToolsMenuTests
{
    static readonly string[] Read = { "Tools", "Read PM Commands from Print Data..." };
    static readonly string[] Write = { "Tools", "Write PM Commands to Print Data..." };

    static string PrintData(string pmCommands)
    {
        // The file gets a random name ending in .prn in the temp folder. Null commands give a file
        // without the header line, which therefore holds no PM commands.
        string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".prn");
        File.WriteAllText(file, (pmCommands == null ? "" : "PM-commands: " + pmCommands + "\n") + "RTL data\n");
        return file;
    }

    [Fact]
    public void ReadPutsThePMCommandsOfPrintDataInTheBox()
    {
        Ui.Settings("PrinterModel=VJ-1948WX", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // Read is expected to open only the Open dialog, put the file's commands in the box
            // and check the matching option.
            Assert.Equal(new[] { "Open" }, Ui.Click(form, Read, Ui.PickFile(PrintData("PrintQualityMode=STD;NPassesOp=8"))));
            Assert.Equal("PrintQualityMode=STD;NPassesOp=8", Ui.PMCommandsBox(form).Text);
            Assert.True(Ui.CheckBox(form, "Number of passes").Checked);
            // Data without PM commands empties the box.
            Ui.Click(form, Read, Ui.PickFile(PrintData(null)));
            Assert.Equal("", Ui.PMCommandsBox(form).Text);
        }
    }

    [Fact]
    public void WriteOverwritesOnYesSavesANewFileOnNoAndRefusesDataWithoutPMCommands()
    {
        Ui.Settings("PrinterModel=VJ-1948WX", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            Ui.Choose(form, "Number of passes", "4 passes");
            Ui.CheckBox(form, "File name").Checked = true;
            Ui.Control<TextBox>(form, "File name").Text = "The \"best\" poster";
            string file = PrintData("PrintQualityMode=HIGH"), copy = Path.ChangeExtension(file, ".new.prn");
            // Cancel at the overwrite question leaves the file as it was.
            Ui.Click(form, Write, Ui.PickFile(file), Ui.Press("Cancel"));
            Assert.Equal("PM-commands: PrintQualityMode=HIGH\nRTL data\n", File.ReadAllText(file));
            // No is expected to lead to Save As, where the new commands go to the copy along with
            // the data line, and the original stays unchanged.
            Assert.Equal(new[] { "Open", "Write PM Commands to Print Data", "Save As" }, Ui.Click(form, Write, Ui.PickFile(file), Ui.Press("No"), Ui.PickFile(copy)));
            Assert.Equal("PM-commands: PrintQualityMode=STD;NPassesOp=4;FileName=The \"best\" poster\nRTL data\n", File.ReadAllText(copy));
            Assert.Equal("PM-commands: PrintQualityMode=HIGH\nRTL data\n", File.ReadAllText(file));
            // Yes overwrites the file itself, with quotation marks in the file name kept as typed.
            Ui.Click(form, Write, Ui.PickFile(file), Ui.Press("Yes"));
            Assert.Equal("PM-commands: PrintQualityMode=STD;NPassesOp=4;FileName=The \"best\" poster\nRTL data\n", File.ReadAllText(file));
            // Data without a PM-commands line is refused with an Error box.
            Assert.Equal(new[] { "Open", "Error" }, Ui.Click(form, Write, Ui.PickFile(PrintData(null)), Ui.Press("OK")));
        }
    }

    [Fact]
    public void AFailedWriteLeavesThePrintDataAsItWasAndSaysSo()
    {
        // The converter here is a shell script made executable with chmod, so this test needs a
        // Unix-like system with sh and chmod. It writes "partial" to its fourth argument and then
        // exits with 1.
        string tools = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), path = Environment.GetEnvironmentVariable("PATH");
        string failing = Path.Combine(Directory.CreateDirectory(tools).FullName, "modify-print-data.change-PM-commands.exe");
        File.WriteAllText(failing, "#!/bin/sh\n# writes part of its output (-o FILE), then fails\necho partial > \"$4\"\nexit 1\n");
        Process.Start("chmod", "+x " + failing).WaitForExit();
        // Putting the tools folder first on PATH makes this converter be found before any other of
        // the same name, and PATH is restored in finally.
        Environment.SetEnvironmentVariable("PATH", tools + Path.PathSeparator + path);
        try
        {
            Ui.Settings("PrinterModel=VJ-1948WX", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
            using (PMCommandToolForm form = Ui.MainWindow())
            {
                string file = PrintData("PrintQualityMode=HIGH");
                // After Yes, the failure is expected to bring up an Error box and the print data
                // to keep its old text, with the partial output not written over it.
                Assert.Equal(new[] { "Open", "Write PM Commands to Print Data", "Error" }, Ui.Click(form, Write, Ui.PickFile(file), Ui.Press("Yes"), Ui.Press("OK")));
                Assert.Equal("PM-commands: PrintQualityMode=HIGH\nRTL data\n", File.ReadAllText(file));
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }
}
