/*
 * Opens the PM-command dialog with given commands and checks what OK and Cancel write to the
 * output file, how the quality mode and the passes narrow each other, and that an unknown printer
 * model throws. The expected file text starts with \a (U+0007), the same mark that pm-commands
 * generate puts before its commands, and is followed by "Key=Value" pairs joined by ';'.
 */
using System;
using System.IO;
using System.Windows.Forms;
using PMCommandTool;
using Xunit;

public class DialogBoxTests
{
    [Fact]
    public void OkWritesTheChosenPMCommandsAndCancelTheGivenOnes()
    {
        // GetTempFileName creates an empty file, both dialogs below write to it, and it is deleted
        // at the end.
        string output = Path.GetTempFileName();
        using (PMCommandToolForm form = Ui.DialogBox("XPJ-1682WR", "HIGH", 0, 0, "NPassesOp=8;EffectOp=Gloss;Bogus=1", output))
        {
            // The given NPassesOp=8 is expected to preselect "8 passes".
            Assert.Equal("8 passes", Ui.Control<ComboBox>(form, "Number of passes").Text);
            Ui.Choose(form, "Effect", "Matte");
            ((Button)form.Controls["okButton"]).PerformClick();
            // OK writes the chosen values: Matte replaces the given Gloss, PrintQualityMode=HIGH
            // goes in front, and Bogus, which matches no option, is left out.
            Assert.Equal("\aPrintQualityMode=HIGH;NPassesOp=8;EffectOp=Matte", File.ReadAllText(output));
        }
        using (PMCommandToolForm form = Ui.DialogBox("XPJ-1682WR", "HIGH", 0, 0, "NPassesOp=8;EffectOp=Gloss;Bogus=1;FileName=The \"best\" poster", output))
        {
            Ui.Choose(form, "Effect", "Matte");
            ((Button)form.Controls["cancelButton"]).PerformClick();
            // Cancel writes the given commands again, keeping Gloss despite the Matte choice but
            // still leaving out Bogus, and FileName keeps its quotation marks as given.
            Assert.Equal("\aPrintQualityMode=HIGH;NPassesOp=8;EffectOp=Gloss;FileName=The \"best\" poster", File.ReadAllText(output));
        }
        File.Delete(output);
    }

    [Fact]
    public void GivenOnlyTheResolutionTheQualityModeAndThePassesNarrowEachOther()
    {
        using (PMCommandToolForm form = Ui.DialogBox("VJ-1948WX", null, 1440, 1440, "", null))
        {
            // With 1440 x 1440 and no quality mode, only the quality modes and pass counts that
            // fit that resolution are offered.
            Assert.Equal(new[] { "High quality", "Photo" }, Ui.Items(form, "Print &quality mode:"));
            Assert.Equal(new[] { "8 passes", "16 passes" }, Ui.Items(form, "Number of passes"));
            Ui.Control<ComboBox>(form, "Print &quality mode:").SelectedIndex = 1;
            // Picking Photo (index 1) leaves only 16 passes. The narrowing also runs the other
            // way, since choosing 8 passes leaves High quality as the only mode.
            Assert.Equal(new[] { "16 passes" }, Ui.Items(form, "Number of passes"));
            Ui.Control<ComboBox>(form, "Print &quality mode:").SelectedIndex = 0;
            Ui.Choose(form, "Number of passes", "8 passes");
            Assert.Equal(new[] { "High quality" }, Ui.Items(form, "Print &quality mode:"));
        }
    }

    [Fact]
    public void AnUnknownPrinterModelIsRefused()
    {
        Exception e = Assert.Throws<Exception>(() => Ui.DialogBox("XPJ-9999", null, 0, 0, "", null));
        // The message is expected word for word, including the trailing comma.
        Assert.Equal("PM Command Tool failed for unknown printer model - XPJ-9999,KCMY,KCMY,", e.Message);
    }
}
