/*
 * Drives the configure form through its combo boxes, looked up by control name in form.Controls,
 * and checks that each choice refills the lists after it and that the choices come back
 * preselected in a newly opened form. The asserts compare the text shown in the lists, while the
 * form's properties give the underlying values, such as HIGH for "High quality".
 */
using System.Linq;
using System.Windows.Forms;
using PMCommandTool;
using Xunit;

public class ConfigureFormTests
{
    /// <summary>
    /// The string indexer of Controls gives null for a name it does not know, so a renamed control
    /// fails here as a NullReferenceException at the first member access rather than as a failed
    /// assertion.
    /// </summary>
    static ComboBox List(Form form, string name)
    {
        return (ComboBox)form.Controls[name];
    }

    /// <summary>
    /// Cast&lt;string&gt; throws InvalidCastException if any entry is not a string, so the lists
    /// are expected to hold their display text directly.
    /// </summary>
    static string[] Items(Form form, string name)
    {
        return List(form, name).Items.Cast<string>().ToArray();
    }

    [Fact]
    public void ChoicesRefillTheListsAfterThemAndArePreselectedNextTime()
    {
        Ui.Settings();
        using (ConfigureForm form = new ConfigureForm())
        {
            Assert.Equal(new[] { "VJ-1948WX", "XPJ-1682WR", "XPJ-1682D" }, Items(form, "printerModelComboBox"));
            // Index 2 picks XPJ-1682D, and the ink sets and quality modes are then expected to
            // narrow to what that model offers.
            List(form, "printerModelComboBox").SelectedIndex = 2;
            Assert.Equal(new[] { "4 colours (KCMY)" }, Items(form, "inkSetComboBox"));
            Assert.Equal(new[] { "Standard", "High quality" }, Items(form, "printQualityModeComboBox"));
            List(form, "printQualityModeComboBox").SelectedIndex = 1;
            Assert.Equal(new[] { "1440 x 1440 dpi" }, Items(form, "printResolutionComboBox"));
            // Index 1 is expected to be Japanese, as the second form shows when it names the
            // quality mode in Japanese.
            List(form, "languageComboBox").SelectedIndex = 1;
        }
        // This second form is opened after the first is disposed and must start from the choices
        // made above: the text "High quality" comes back as the value HIGH, and "1440 x 1440 dpi"
        // comes back as a PF of 1440.
        using (ConfigureForm form = new ConfigureForm())
        {
            Assert.Equal("XPJ-1682D", form.PrinterModel);
            Assert.Equal("HIGH", form.PrintQualityMode);
            Assert.Equal(1440, form.PrintResolutionPF);
            Assert.Equal("Japanese", form.Language);
            Assert.Equal("高画質", List(form, "printQualityModeComboBox").Text);
        }
    }

    [Fact]
    public void WithPrintResolutionFirstTheQualityModesFollowTheResolution()
    {
        Ui.Settings("PrinterModel=VJ-1948WX");
        using (ConfigureForm form = new ConfigureForm())
        {
            ((CheckBox)form.Controls["printResolutionCheckBox"]).Checked = true;
            Assert.Equal(new[] { "720 x 720 dpi", "720 x 1440 dpi", "1440 x 1440 dpi" }, Items(form, "printResolutionComboBox"));
            List(form, "printResolutionComboBox").SelectedIndex = 2;
            Assert.Equal(new[] { "High quality", "Photo" }, Items(form, "printQualityModeComboBox"));
            // Index 2 is "1440 x 1440 dpi", so CR is expected to be 1440.
            Assert.Equal(1440, form.PrintResolutionCR);
        }
    }
}
