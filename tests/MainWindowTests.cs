/*
 * Exercises the main window option by option. Each test starts from a given printer model and
 * quality mode, and sometimes an ink set and colour mode. It changes check boxes, lists, number
 * boxes and text boxes and checks the PM-command text that results, which joins "Key=Value" pairs
 * with ';' and, in every full string expected here, starts with PrintQualityMode. Several tests
 * check that one choice narrows the lists of others and that a list left with one value, or none,
 * disables its check box. Others cover values read back at the next start, values out of range,
 * typed commands, the Edit and Help menus, layout after a resize, and tool tips.
 */
using System;
using System.Windows.Forms;
using PMCommandTool;
using Xunit;

public class MainWindowTests
{
    [Fact]
    public void ChosenValuesMakeThePMCommandsAndComeBackAtTheNextStart()
    {
        Ui.Settings("PrinterModel=VJ-1948WX", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        const string pmCommands = "PrintQualityMode=STD;NPassesOp=8;StartFeed=25;MediaFeedAdj=-1.5;FileName=poster";
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            Ui.Choose(form, "Number of passes", "8 passes");
            Ui.CheckBox(form, "Start feed (mm)").Checked = true;
            Ui.Control<NumericUpDown>(form, "Start feed (mm)").Value = 25;
            Ui.CheckBox(form, "Media feed adjustment (%)").Checked = true;
            Ui.Control<NumericUpDown>(form, "Media feed adjustment (%)").Value = -1.5m;
            Ui.CheckBox(form, "File name").Checked = true;
            Ui.Control<TextBox>(form, "File name").Text = "poster";
            // The five values are expected to appear in this order after the quality mode, with
            // -1.5 written with a point.
            Assert.Equal(pmCommands, Ui.PMCommandsBox(form).Text);
        }
        // A new window must rebuild the same commands, the same checked boxes and the -1.5 text
        // from what the first window left behind.
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            Assert.Equal(pmCommands, Ui.PMCommandsBox(form).Text);
            Assert.True(Ui.CheckBox(form, "Number of passes").Checked);
            Assert.Equal("-1.5", Ui.Control<NumericUpDown>(form, "Media feed adjustment (%)").Text);
        }
    }

    [Fact]
    public void AFileNameWithASemicolonOrCommaIsRefusedAndMended()
    {
        Ui.Settings("PrinterModel=XPJ-1682D", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            Ui.CheckBox(form, "File name").Checked = true;
            TextBox fileName = Ui.Control<TextBox>(form, "File name");
            // Typing "a;b,c" is expected to bring up one Error box, answered with OK, and to mend
            // the name by turning each ';' and ',' into '_'. A ';' left in would split the
            // command, since the commands are joined by ';'.
            Assert.Equal(new[] { "Error" }, Ui.Answering(() => fileName.Text = "a;b,c", Ui.Press("OK")));
            Assert.Equal("a_b_c", fileName.Text);
            Assert.EndsWith(";FileName=a_b_c", Ui.PMCommandsBox(form).Text);
            // Quotation marks are not mended and go into the command as typed.
            fileName.Text = "The \"best\" poster";
            Assert.EndsWith(";FileName=The \"best\" poster", Ui.PMCommandsBox(form).Text);
        }
    }

    [Fact]
    public void ValuesOutsideTheirRangeAreDropped()
    {
        Ui.Settings("PrinterModel=VJ-1948WX", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD", "StartFeed=500", "DryingTime=60");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // StartFeed=500 is expected to be out of range and dropped with its check box
            // unchecked, while DryingTime=60 stays and the stored StartFeed entry reads back empty
            // afterwards.
            Assert.False(Ui.CheckBox(form, "Start feed (mm)").Checked);
            Assert.Equal("PrintQualityMode=STD;DryingTime=60", Ui.PMCommandsBox(form).Text);
            Assert.Equal("", MainController.GetPrivateProfileString(MainController.AssemblyProduct, "StartFeed"));
        }
    }

    [Fact]
    public void PassesNarrowTheCarriageSpeedsAndTheyThePrintDirections()
    {
        Ui.Settings("PrinterModel=VJ-1948WX", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // With 8 passes the carriage speeds are expected to be Normal and Low, and with 4
            // passes High and Normal.
            Ui.Choose(form, "Number of passes", "8 passes");
            Assert.Equal(new[] { "Normal", "Low" }, Ui.Items(form, "Carriage speed"));
            Ui.Choose(form, "Number of passes", "4 passes");
            Assert.Equal(new[] { "High", "Normal" }, Ui.Items(form, "Carriage speed"));
            // High leaves a single print direction, so its check box is expected to be disabled.
            // Normal gives two directions and enables the box again.
            Ui.Choose(form, "Carriage speed", "High");
            Assert.Equal(new[] { "Unidirectional" }, Ui.Items(form, "Print direction"));
            Assert.False(Ui.CheckBox(form, "Print direction").Enabled);
            Ui.Choose(form, "Carriage speed", "Normal");
            Assert.Equal(new[] { "Unidirectional", "Bidirectional" }, Ui.Items(form, "Print direction"));
            Assert.True(Ui.CheckBox(form, "Print direction").Enabled);
        }
    }

    [Fact]
    public void DotSizeNarrowsTheWhiteDotSizesAndEffectTheNozzleRows()
    {
        Ui.Settings("PrinterModel=XPJ-1682D", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // Medium is expected to narrow the white and varnish dot sizes to Small and Medium,
            // and with Small the white dot-size check box is expected to be disabled.
            Ui.Choose(form, "Dot size", "Medium");
            Assert.Equal(new[] { "Small", "Medium" }, Ui.Items(form, "Dot size (white, varnish)"));
            Ui.Choose(form, "Dot size", "Small");
            Assert.False(Ui.CheckBox(form, "Dot size (white, varnish)").Enabled);
            // Matte offers two nozzle-row settings, while Gloss is expected to disable the
            // nozzle-row check box.
            Ui.Choose(form, "Effect", "Matte");
            Assert.Equal(new[] { "All rows", "Rear rows" }, Ui.Items(form, "Nozzle rows"));
            Ui.Choose(form, "Effect", "Gloss");
            Assert.False(Ui.CheckBox(form, "Nozzle rows").Enabled);
        }
    }

    [Fact]
    public void AnEffectThatLeavesNoPassesUnchecksThePasses()
    {
        Ui.Settings("PrinterModel=XPJ-1682WR", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=FAST");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // Under FAST, Gloss is expected to leave no pass count at all. No message box appears,
            // the passes check box is disabled, and NPassesOp drops out of the commands while
            // EffectOp=Gloss is added.
            Ui.Choose(form, "Number of passes", "4 passes");
            Assert.Empty(Ui.Answering(() => Ui.Choose(form, "Effect", "Gloss")));
            Assert.False(Ui.CheckBox(form, "Number of passes").Enabled);
            Assert.Equal("PrintQualityMode=FAST;EffectOp=Gloss", Ui.PMCommandsBox(form).Text);
        }
    }

    [Fact]
    public void LayerPrintingMethodEnablesItsLayerOptions()
    {
        Ui.Settings("PrinterModel=XPJ-1682WR", "InkSet=KCMYWV", "ColorMode=KCMYWV", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // With the KCMYWV ink set, each layer count is expected to be enabled only by the
            // layer-printing method that uses it: "White under colour" for the white count and
            // "Varnish over colour" for the varnish count.
            Assert.False(Ui.CheckBox(form, "White layer count").Enabled);
            Ui.Choose(form, "Layer printing", "White under colour");
            Assert.True(Ui.CheckBox(form, "White layer count").Enabled);
            Assert.False(Ui.CheckBox(form, "Varnish layer count").Enabled);
            Ui.Choose(form, "Layer printing", "Varnish over colour");
            Assert.False(Ui.CheckBox(form, "White layer count").Enabled);
            Assert.True(Ui.CheckBox(form, "Varnish layer count").Enabled);
            Assert.True(Ui.CheckBox(form, "Layer printing speed").Enabled);
        }
    }

    [Fact]
    public void UVLampLevelsNeedTheCustomUVRadiation()
    {
        Ui.Settings("PrinterModel=XPJ-1682WR", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // The lamp levels are offered only under Custom. Setting L1 (CW) to 40 is expected to
            // write all eight lamp commands with the other seven at 100, first L1, R1, L2, R2 for
            // OW and then the same for HW, with L1 (CW) landing in UVControlL1OW.
            Ui.Choose(form, "UV radiation", "Custom");
            Ui.CheckBox(form, "UV lamp levels (%)").Checked = true;
            Ui.Control<NumericUpDown>(form, "L1 (CW)").Value = 40;
            Assert.Equal("PrintQualityMode=STD;UVRadiationMethod=Custom;UVControlL1OW=40;UVControlR1OW=100;UVControlL2OW=100;UVControlR2OW=100;"
                + "UVControlL1HW=100;UVControlR1HW=100;UVControlL2HW=100;UVControlR2HW=100", Ui.PMCommandsBox(form).Text);
            // Back on Automatic, the lamp-level check box is disabled and every UVControl command
            // is dropped, leaving UVRadiationMethod=Auto.
            Ui.Choose(form, "UV radiation", "Automatic");
            Assert.False(Ui.CheckBox(form, "UV lamp levels (%)").Enabled);
            Assert.Equal("PrintQualityMode=STD;UVRadiationMethod=Auto", Ui.PMCommandsBox(form).Text);
        }
    }

    [Fact]
    public void ResizingKeepsTheUVOptionsAtTheTopOfTheSecondColumn()
    {
        Ui.Settings("PrinterModel=XPJ-1682WR", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // After widening, the lamp levels must sit at the top of the second column, whose left
            // edge is half the client width, rounded up, plus the first column's left margin. A
            // client width of 801 gives 802 / 2 = 401 + first.Left, and a width of 800 gives 801 /
            // 2 = 400 + first.Left.
            form.Width += 200;
            CheckBox first = Ui.CheckBox(form, "Number of passes"), uvControl = Ui.CheckBox(form, "UV lamp levels (%)");
            Assert.Equal((form.ClientSize.Width + 1) / 2 + first.Left, uvControl.Left);
            Assert.Equal(first.Top, uvControl.Top);
        }
    }

    [Fact]
    public void MultiplePassLayerPrintingSetsTheJobsAndTheTotalBoundsTheCurrentJob()
    {
        Ui.Settings("PrinterModel=XPJ-1682WR", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // Both job counts are expected to stay disabled until multiple-pass layer printing is
            // checked.
            NumericUpDown total = Ui.Control<NumericUpDown>(form, "Total jobs"), current = Ui.Control<NumericUpDown>(form, "Current job");
            Assert.False(total.Enabled);
            Ui.CheckBox(form, "Multiple-pass layer printing").Checked = true;
            // The current job is set to 3 while the total is 3. Lowering the total to 2 must lower
            // the current job's Maximum to 2, and the commands expect CurrentJobNumber=2, so the
            // current value follows it down.
            total.Value = 3;
            current.Value = 3;
            total.Value = 2;
            Assert.Equal(2, current.Maximum);
            Assert.Equal("PrintQualityMode=STD;MultiplePassLayerPrinting=On;TotalNumberOfJobs=2;CurrentJobNumber=2", Ui.PMCommandsBox(form).Text);
        }
    }

    [Fact]
    public void TypedPMCommandsSetTheOptions()
    {
        Ui.Settings("PrinterModel=XPJ-1682WR", "InkSet=KCMY", "ColorMode=KCMY", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            TextBox box = Ui.PMCommandsBox(form);
            // Return is expected to apply typed commands to the controls. A single lamp level,
            // UVControlL2HW=50, checks the lamp-level box, and the text is rewritten with all
            // eight levels, the seven not given at 100.
            box.Text = "PrintQualityMode=STD;NPassesOp=4;EffectOp=Matte;UVRadiationMethod=Custom;UVControlL2HW=50;FileName=poster";
            Ui.Raise(box, "OnKeyDown", new KeyEventArgs(Keys.Return));
            Assert.Equal("Matte", Ui.Control<ComboBox>(form, "Effect").Text);
            Assert.True(Ui.CheckBox(form, "UV lamp levels (%)").Checked);
            Assert.Equal("PrintQualityMode=STD;NPassesOp=4;EffectOp=Matte;UVRadiationMethod=Custom;UVControlL1OW=100;UVControlR1OW=100;UVControlL2OW=100;"
                + "UVControlR2OW=100;UVControlL1HW=100;UVControlR1HW=100;UVControlL2HW=50;UVControlR2HW=100;FileName=poster", box.Text);
            // Leaving the box applies it too, and a file name with quotation marks comes through
            // unchanged.
            box.Text = "PrintQualityMode=STD;FileName=The \"best\" poster";
            Ui.Raise(box, "OnLeave", EventArgs.Empty);
            Assert.Equal("The \"best\" poster", Ui.Control<TextBox>(form, "File name").Text);
            // NPassesOp=3 is expected to match no offered pass count, so the passes box is
            // unchecked and the command is dropped from the text.
            box.Text = "PrintQualityMode=STD;NPassesOp=3";
            Ui.Raise(box, "OnLeave", EventArgs.Empty);
            Assert.False(Ui.CheckBox(form, "Number of passes").Checked);
            Assert.Equal("PrintQualityMode=STD", box.Text);
        }
    }

    [Fact]
    public void EditMenuDeletesAndSelectsAllInTheFocusedBox()
    {
        Ui.Settings("PrinterModel=XPJ-1682D", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // The Edit menu is expected to act on the focused control. Deleting the selected
            // ";EffectOp=Matte" from the command box unchecks Effect, and Select All then selects
            // the whole text.
            Ui.Choose(form, "Effect", "Matte");
            TextBox box = Ui.PMCommandsBox(form);
            form.ActiveControl = box;
            box.Select(box.Text.IndexOf(";EffectOp"), ";EffectOp=Matte".Length);
            Assert.Empty(Ui.Click(form, new[] { "Edit", "Delete" }));
            Assert.False(Ui.CheckBox(form, "Effect").Checked);
            Assert.Empty(Ui.Click(form, new[] { "Edit", "Select All" }));
            Assert.Equal(box.Text.Length, box.SelectionLength);
            // In a number box, Select All followed by Delete is expected to leave the box empty.
            Ui.CheckBox(form, "Media thickness (mm)").Checked = true;
            NumericUpDown number = Ui.Control<NumericUpDown>(form, "Media thickness (mm)");
            form.ActiveControl = number;
            Assert.Empty(Ui.Click(form, new[] { "Edit", "Select All" }));
            Assert.Empty(Ui.Click(form, new[] { "Edit", "Delete" }));
            Assert.Equal("", number.Text);
        }
    }

    [Fact]
    public void HelpAboutShowsTheAboutBoxAndFileExitCloses()
    {
        Ui.Settings("PrinterModel=XPJ-1682D", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // Help > About is expected to open only the About box, answered with OK, while File >
            // Exit opens nothing and hides the window.
            Assert.Equal(new[] { "About PM Command Tool" }, Ui.Click(form, new[] { "Help", "About PM Command Tool" }, Ui.Press("OK")));
            Assert.Empty(Ui.Click(form, new[] { "File", "Exit" }));
            Assert.False(form.Visible);
        }
    }

    [Fact]
    public void SingleValueListLeavesItsCheckBoxDisabledAndShowsItsDescriptionOnMouseRest()
    {
        Ui.Settings("PrinterModel=XPJ-1682D", "PrintQualityMode=STD");
        using (PMCommandToolForm form = Ui.MainWindow())
        {
            // Print heads has the single value "Both heads", so its check box is expected to be
            // disabled and PrintheadSelection never to reach the commands.
            CheckBox printHeads = Ui.CheckBox(form, "Print heads");
            Assert.False(printHeads.Enabled);
            Assert.Equal("Both heads", Ui.Control<ComboBox>(form, "Print heads").Text);
            Assert.DoesNotContain("PrintheadSelection", Ui.PMCommandsBox(form).Text);
            // A mouse move 5 pixels inside the check box is expected to make it the tool-tip
            // control. Events are pumped until the tool-tip timer stops, with no message box
            // expected meanwhile, and then the check box must carry the option's description as
            // its tool tip.
            Ui.Raise(form, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, printHeads.Left + 5, printHeads.Top + 5, 0));
            Assert.Same(printHeads, Ui.Field<Control>(form, "toolTipControl"));
            Assert.Empty(Ui.Answering(() =>
            {
                while (Ui.Field<System.Windows.Forms.Timer>(form, "toolTipTimer").Enabled)
                    Application.DoEvents();
            }));
            Assert.Equal("The heads used: this printer always prints with both.", Ui.Field<ToolTip>(form, "toolTip").GetToolTip(printHeads));
        }
    }
}
