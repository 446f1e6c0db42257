using System.Windows.Forms;
using PMCommandTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Smoke
{
    [Fact]
    public void Opens()
    {
        using (PMCommandToolForm form = new PMCommandToolForm(OperationMode.MainWindow, "Inkjet", "English", "VJ-1948WX", "KCMY", "KCMY", "STD", 720, 1440, 2, null, null, "", null, null))
        {
            form.Show();
            Assert.Equal("PrintQualityMode=STD", form.Controls["pmCommandsTextBox"].Text);
            System.Console.WriteLine(MainController.IniFileName);
        }
    }
}
