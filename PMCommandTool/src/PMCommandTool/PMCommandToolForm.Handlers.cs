/*
 * Event handlers that carry user edits into the option settings and back out to the command text.
 * Each option row's checkbox, combo, numeric box or text box holds its row index in Tag. A handler
 * maps that index to the Option and stores the new value with SetOption; checkbox, combo and
 * numeric changes also run ConstrainForOptionAtIndex. In main-window mode the command text is then
 * regenerated. The reverse path, pmCommandsTextBox_TextChanged, asks PMCommands to inspect the
 * typed text for each setting and pushes the answers into the rows, while the flags
 * checkBox_CheckedChanged_, pmCommandsTextBox_TextChanged_ and
 * comboBox_SelectedIndexChanged_Disabled make the value handlers ignore changes these methods make
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.IO;

namespace PMCommandTool
{
   public partial class PMCommandToolForm : Form
   {
      /// <summary>
      /// Runs the read command only if rtltotiff.exe can be found. where /q exits with 0 when it
      /// finds the program on the PATH, and the startup folder and its bin subfolder are also
      /// checked; otherwise an error box is shown.
      /// </summary>
      private void readToolStripMenuItem_Click_(object sender, EventArgs e)
      {
         try
         {
            int exitCode = 0;

            using (Process p = new Process())
            {
               p.StartInfo.FileName = "where";
               p.StartInfo.Arguments = "/q rtltotiff.exe";
               p.StartInfo.CreateNoWindow = true;
               p.StartInfo.UseShellExecute = false;
               p.Start();
               // Blocks the UI thread until the lookup process ends, because its exit code decides
               // the branch.
               p.WaitForExit();
               exitCode = p.ExitCode;
            }

            if (exitCode != 0 && !System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, "rtltotiff.exe")) &&
               !System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, @"bin\rtltotiff.exe")))
            {
               MessageBox.Show("Not yet implemented.", Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
               readToolStripMenuItem_Click(sender, e);
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Selects all text in the focused text field. Nested containers are followed through their
      /// ActiveControl down to the focused control, and for a NumericUpDown its inner TextBox child
      /// is used.
      /// </summary>
      private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            TextBox textBox = null;

            Control control = this.ActiveControl;
            while (control is ContainerControl)
            {
               control = (control as ContainerControl).ActiveControl;
            }

            if (control is TextBox)
            {
               textBox = control as TextBox;
            }
            else if (control is NumericUpDown)
            {
               foreach (Control control2 in (control as NumericUpDown).Controls)
               {
                  if (control2 is TextBox)
                  {
                     textBox = control2 as TextBox;
                     break;
                  }
               }
            }

            // SelectAll is skipped when the whole text is already selected.
            if (textBox != null && textBox.SelectionLength < textBox.Text.Length)
            {
               textBox.SelectAll();
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Unlike select-all, only the form's own ActiveControl is examined, with no descent into
      /// containers.
      /// </summary>
      private void undoToolStripMenuItem_Click(object sender, EventArgs e)
      {
         try
         {
            TextBox textBox = null;

            Control control = this.ActiveControl;
            if (control is TextBox)
            {
               textBox = control as TextBox;
            }
            else if (control is NumericUpDown)
            {
               foreach (Control control2 in (control as NumericUpDown).Controls)
               {
                  if (control2 is TextBox)
                  {
                     textBox = control2 as TextBox;
                     break;
                  }
               }
            }

            if (textBox!=null && textBox.CanUndo)
            {
               // ClearUndo after Undo empties the single-level undo buffer, so a second Undo does
               // not bring back the change just undone.
               textBox.Undo();
               textBox.ClearUndo();
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Same availability check as the read command, followed by writeToolStripMenuItem_Click.
      /// </summary>
      private void writeToolStripMenuItem_Click_(object sender, EventArgs e)
      {
         try
         {
            int exitCode = 0;

            using (Process p = new Process())
            {
               p.StartInfo.FileName = "where";
               p.StartInfo.Arguments = "/q rtltotiff.exe";
               p.StartInfo.CreateNoWindow = true;
               p.StartInfo.UseShellExecute = false;
               p.Start();
               p.WaitForExit();
               exitCode = p.ExitCode;
            }

            if (exitCode != 0 && !System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, "rtltotiff.exe")) &&
               !System.IO.File.Exists(System.IO.Path.Combine(Application.StartupPath, @"bin\rtltotiff.exe")))
            {
               MessageBox.Show("Not yet implemented.", Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
               writeToolStripMenuItem_Click(sender, e);
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Applies a checkbox toggle to its option row, restoring or saving the row's control value.
      /// The flag set first makes the combo, numeric and text handlers ignore the value changes
      /// made here. It is cleared at the end, including after a caught exception.
      /// </summary>
      private void checkBox_CheckedChanged(object sender, EventArgs e)
      {
         checkBox_CheckedChanged_ = true;

         try
         {
            CheckBox item = sender as CheckBox;

            int i = (int)item.Tag;
            Option op = option[i];
            string[] sa = stringArray[i];

            if (item.Checked )
            {
               // A row without a control is a plain switch, stored as "On".
               if (control[i] == null)
               {
                  SetOption(op, "On");
               }
               else if (control[i] is NumericUpDown && sa != null && sa.Length==3 && sa[1].Equals("..."))
               {
                  // Numeric rows are those whose list has three entries with "..." in the middle.
                  // A saved string is parsed after its decimal separator is swapped to the current
                  // culture's; for example, with a comma culture "1.5" is read as "1,5". With
                  // nothing saved, UV control rows start at Maximum and other rows at a positive
                  // Minimum or 0.
                  NumericUpDown control_ = control[i] as NumericUpDown;

                  string s = control_valueSave[i] as string;
                  if (String.IsNullOrEmpty(s))
                  {
                     control_.Value = (op >= Option.UVControlMin && op <= Option.UVControlR6CCW) ? control_.Maximum :
                        (control_.Minimum > 0) ? control_.Minimum : 0;
                  }
                  else
                  {
                     if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
                        control_.Value = decimal.Parse(s.Replace(".", ","));
                     else
                        control_.Value = decimal.Parse(s.Replace(",", "."));
                  }
                  control_.Text = s = control_.Value.ToString();
                  control_.Enabled = true;
                  // Focus moves only for a user toggle, not while the command text is being
                  // parsed.
                  if (!pmCommandsTextBox_TextChanged_)
                  {
                     control_.Select();
                  }

                  if (label2[i] != null)
                  {
                     label2[i].Enabled = true;
                  }

                  // The option always stores '.' as the decimal separator, so a culture comma is
                  // turned back; for example, "2,5" is stored as "2.5".
                  if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
                     SetOption(op, s.Replace(",", "."));
                  else
                     SetOption(op, s);
               }
               else if (control[i] is TextBox)
               {
                  TextBox control_ = control[i] as TextBox;

                  string s = control_valueSave[i] as string;
                  // An empty saved UserName defaults to the current user's account name.
                  if (op == Option.UserName && String.IsNullOrEmpty(s))
                  {
                     s = Environment.UserName;
                  }
                  control_.Text = (s!=null) ? s : "";
                  control_.Enabled = true;
                  if (!pmCommandsTextBox_TextChanged_)
                  {
                     control_.Select();
                  }

                  SetOption(op, s);
               }
               else if (control[i] is ComboBox && sa!=null)
               {
                  ComboBox control_ = control[i] as ComboBox;

                  // control_valueSave holds the combo's last index as an int, and an out-of-range
                  // index falls back to entry 0. The combo stays disabled when there is only one
                  // choice.
                  int index = (int)control_valueSave[i];
                  if (index < 0 || index >= sa.Length)
                  {
                     index = 0;
                  }

                  string s = sa[index];

                  control_.SelectedIndex = index;
                  control_.Enabled = sa.Length > 1;

                  SetOption(op, s);
               }
            }
            else
            {
               // Unchecking saves the control's value in control_valueSave (a string for numeric
               // and text boxes, an index for combos), blanks or deselects the control, disables
               // it and clears the option. A bare switch is stored as "Off".
               if (control[i] == null)
               {
                  SetOption(op, "Off");
               }
               else if (control[i] is NumericUpDown && sa != null && sa.Length == 3 && sa[1].Equals("..."))
               {
                  NumericUpDown control_ = control[i] as NumericUpDown;

                  control_valueSave[i] = control_.Value.ToString();

                  control_.Text = "";
                  control_.Enabled = false;
                  if (label2[i] != null)
                  {
                     label2[i].Enabled = false;
                  }

                  SetOption(op, "");
               }
               else if (control[i] is TextBox)
               {
                  TextBox control_ = control[i] as TextBox;

                  control_valueSave[i] = control_.Text;

                  control_.Text = "";
                  control_.Enabled = false;

                  SetOption(op, "");
               }
               else if (control[i] is ComboBox && sa != null)
               {
                  ComboBox control_ = control[i] as ComboBox;

                  control_valueSave[i] = control_.SelectedIndex;

                  // A single-choice combo keeps showing its only entry while disabled.
                  control_.SelectedIndex = (control_.Items.Count == 1) ? 0 : -1;
                  control_.Enabled = false;

                  SetOption(op, "");
               }
            }

            // Runs for both states, so dependent rows follow either the new value or its removal.
            ConstrainForOptionAtIndex(i);

            if (operationMode != OperationMode.DialogBox)
            {
               UpdatePMCommandsTextBox();
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }

         checkBox_CheckedChanged_ = false;
      }

      /// <summary>
      /// Stores the raw value behind the newly selected display entry. Changes made during a
      /// checkbox toggle, a parse or a silent reselection are ignored, as are disabled combos and
      /// an empty selection. An unchanged value skips the update, so no constraint pass runs.
      /// </summary>
      private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (comboBox_SelectedIndexChanged_Disabled)
            return;
         if (pmCommandsTextBox_TextChanged_)
            return;
         if (checkBox_CheckedChanged_)
            return;

         try
         {
            ComboBox item = sender as ComboBox;

            if (item.Enabled)
            {
               int index = item.SelectedIndex;

               if (index >= 0)
               {
                  int i = (int)item.Tag;
                  Option op = option[i];
                  // stringArray[i] holds the raw values in the same order as the displayed items,
                  // so the selected index maps across directly.
                  string v = stringArray[i][index];
                  string ov = GetOption(op);

                  if (!String.Equals(v, ov))
                  {
                     SetOption(op, v);

                     ConstrainForOptionAtIndex(i);

                     if (operationMode != OperationMode.DialogBox)
                     {
                        UpdatePMCommandsTextBox();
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
      /// Enter on an emptied numeric box fills in the default (the Maximum for UV control rows,
      /// otherwise a positive Minimum or 0), writes the text if assigning Value left it blank, and
      /// marks the key handled.
      /// </summary>
      private void numericUpDown_KeyDown(object sender, KeyEventArgs e)
      {
         try
         {
            if (e.KeyCode == Keys.Return)
            {
               NumericUpDown item = sender as NumericUpDown;

               if (String.IsNullOrEmpty(item.Text))
               {
                  int i = (int)item.Tag;
                  Option op = option[i];

                  item.Value = (op >= Option.UVControlMin && op <= Option.UVControlR6CCW) ? item.Maximum : 
                     (item.Minimum > 0) ? item.Minimum : 0;

                  if (String.IsNullOrEmpty(item.Text))
                  {
                     item.Text = item.Value.ToString();
                  }

                  e.Handled = true;
               }
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      private void numericUpDown_KeyPress(object sender, KeyPressEventArgs e)
      {
         try
         {
            // Swallows the Enter character that follows the KeyDown handling, so it goes no
            // further.
            if (e.KeyChar == '\r')
            {
               e.Handled = true;
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Leaving an emptied numeric box restores the same default that Enter gives, so the box is
      /// refilled rather than left blank.
      /// </summary>
      private void numericUpDown_Leave(object sender, EventArgs e)
      {
         try
         {
            NumericUpDown item = sender as NumericUpDown;

            if (String.IsNullOrEmpty(item.Text))
            {
               int i = (int)item.Tag;
               Option op = option[i];

               item.Value = (op >= Option.UVControlMin && op <= Option.UVControlR6CCW) ? item.Maximum : 
                  (item.Minimum > 0) ? item.Minimum : 0;

               if (String.IsNullOrEmpty(item.Text))
               {
                  item.Text = item.Value.ToString();
               }
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Stores a numeric edit. The value is converted to '.' as decimal separator before the
      /// comparison, because options hold that form; for example, 0,75 in a comma culture becomes
      /// "0.75".
      /// </summary>
      private void numericUpDown_ValueChanged(object sender, EventArgs e)
      {
         if (pmCommandsTextBox_TextChanged_)
            return;
         if (checkBox_CheckedChanged_)
            return;

         try
         {
            NumericUpDown item = sender as NumericUpDown;

            int i = (int)item.Tag;
            Option op = option[i];

            string v = item.Value.ToString();
            string ov = GetOption(op);

            if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
               v=v.Replace(",", ".");

            if (!String.Equals(v, ov))
            {
               SetOption(op, v);

               ConstrainForOptionAtIndex(i);

               if (operationMode != OperationMode.DialogBox)
               {
                  UpdatePMCommandsTextBox();
               }
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Stores a text edit; text rows get no constraint pass. File and user names may not contain
      /// ';' or ','. After the message each one is replaced by '_' (for example, "a,b;c" becomes
      /// "a_b_c"), and the cleaned text is written back to the box.
      /// </summary>
      private void textBox_TextChanged(object sender, EventArgs e)
      {
         if (pmCommandsTextBox_TextChanged_)
            return;
         if (checkBox_CheckedChanged_)
            return;

         try
         {
            TextBox item = sender as TextBox;

            int i = (int)item.Tag;
            Option op = option[i];

            string v = item.Text;
            string ov = GetOption(op);
            if (op == Option.FileName || op == Option.UserName)
            {
               if (v.Contains(";") || v.Contains(","))
               {
                  MessageBox.Show(String.Format(Resources.GetLocalizedString("The value \"{0}\" is invalid."), v), Resources.GetLocalizedString("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                  v = v.Replace(",", "_");
                  v = v.Replace(";", "_");
                  item.Text = v;
               }
            }

            if (!String.Equals(v, ov))
            {
               SetOption(op, v);

               if (operationMode != OperationMode.DialogBox)
               {
                  UpdatePMCommandsTextBox();
               }
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Leaving the command box regenerates the text from the stored options, replacing what the
      /// user typed with the generated form.
      /// </summary>
      private void pmCommandsTextBox_Leave(object sender, EventArgs e)
      {
         try
         {
            UpdatePMCommandsTextBox();
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Enter in the command box regenerates the text in the same way as leaving it.
      /// </summary>
      private void pmCommandsTextBox_KeyDown(object sender, KeyEventArgs e)
      {
         try
         {
            if (e.KeyCode == Keys.Return)
            {
               UpdatePMCommandsTextBox();
            }
         }
         catch (Exception ex)
         {
            MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
      }

      /// <summary>
      /// Parses typed command text back into the option rows. The disabled flag skips text this
      /// form wrote itself. The _ flag blocks re-entry and makes the other handlers and
      /// UpdatePMCommandsTextBox stand aside while rows are changed.
      /// </summary>
      private void pmCommandsTextBox_TextChanged(object sender, EventArgs e)
      {
         if (pmCommandsTextBox_TextChanged_Disabled)
            return;
         if (pmCommandsTextBox_TextChanged_)
            return;

         pmCommandsTextBox_TextChanged_ = true;

         try
         {
            string v = (sender as TextBox).Text;
            // Query prefix: the typed text is escaped into --PM-commands, and each setting key
            // from the table is appended after --setting=, giving one PMCommands query per option.
            string pat = String.Format("inspect --application=\"{0}\" --printer-model=\"{1}\" --ink-set=\"{2}\" --color-mode=\"{3}\" --PM-commands=\"{4}\" --setting=",
               application, printerModel, inkSet, colorMode, escapeArgument(v));
            string s;

            // Pairs each option with its setting key. The table order is the processing order:
            // with PrintQualityMode first, its constraint pass refreshes the dependent lists
            // before they are matched.
            KeyValuePair<Option, string>[] optionKeys = new KeyValuePair<Option, string>[]
            {
               new KeyValuePair<Option, string>(Option.PrintQualityMode, "PrintQualityMode"),
               new KeyValuePair<Option, string>(Option.UserDefinition, "UserDefinition"),
               new KeyValuePair<Option, string>(Option.DotFamily, "DotFamilyOp"),
               new KeyValuePair<Option, string>(Option.DotSize, "DotSizeOp"),
               new KeyValuePair<Option, string>(Option.DotSizeWV, "DotSizeWVOp"),
               new KeyValuePair<Option, string>(Option.NPasses, "NPassesOp"),
               new KeyValuePair<Option, string>(Option.CarriageSpeed, "CarriageSpeedOp"),
               new KeyValuePair<Option, string>(Option.PrintDirection, "PrintDirectionOp"),
               new KeyValuePair<Option, string>(Option.Effect, "EffectOp"),
               new KeyValuePair<Option, string>(Option.ShuttleWidth, "ShuttleWidth"),
               new KeyValuePair<Option, string>(Option.SideMargin, "SideMargin"),
               new KeyValuePair<Option, string>(Option.StartFeed, "StartFeed"),
               new KeyValuePair<Option, string>(Option.MediaFeedAdj, "MediaFeedAdj"),
               new KeyValuePair<Option, string>(Option.MediaThickness, "MediaThickness"),
               new KeyValuePair<Option, string>(Option.MediaVacuum, "MediaVacuum"),
               new KeyValuePair<Option, string>(Option.MediaCuttingMethod, "MediaCuttingMethod"),
               new KeyValuePair<Option, string>(Option.DryingTime, "DryingTime"),
               new KeyValuePair<Option, string>(Option.PreheaterTemp, "PreheaterTemp"),
               new KeyValuePair<Option, string>(Option.PlatenHeaterTemp, "PlatenHeaterTemp"),
               new KeyValuePair<Option, string>(Option.DryerTemp, "DryerTemp"),
               new KeyValuePair<Option, string>(Option.AirHeaterTemp, "AirHeaterTemp"),
               new KeyValuePair<Option, string>(Option.LayerPrintingMethod, "LayerPrintingMethod"),
               new KeyValuePair<Option, string>(Option.LayerPrintingSpeed, "LayerPrintingSpeed"),
               new KeyValuePair<Option, string>(Option.PrintCount, "PrintCount"),
               new KeyValuePair<Option, string>(Option.PrintCountForWhiteLayer, "PrintCountForWhiteLayer"),
               new KeyValuePair<Option, string>(Option.PrintCountForVarnishLayer, "PrintCountForVarnishLayer"),
               new KeyValuePair<Option, string>(Option.PrintCountForMetallicLayer, "PrintCountForMetallicLayer"),
               new KeyValuePair<Option, string>(Option.PrintCountInterval, "PrintCountInterval"),
               new KeyValuePair<Option, string>(Option.UVRadiationMethod, "UVRadiationMethod"),
               new KeyValuePair<Option, string>(Option.UVControl, "UVControl"),
               new KeyValuePair<Option, string>(Option.UVControlMin, "UVControlL1OW"),
               new KeyValuePair<Option, string>(Option.UVControlR1CW, "UVControlR1OW"),
               new KeyValuePair<Option, string>(Option.UVControlL2CW, "UVControlL2OW"),
               new KeyValuePair<Option, string>(Option.UVControlR2CW, "UVControlR2OW"),
               new KeyValuePair<Option, string>(Option.UVControlL3CW, "UVControlL3OW"),
               new KeyValuePair<Option, string>(Option.UVControlR3CW, "UVControlR3OW"),
               new KeyValuePair<Option, string>(Option.UVControlL4CW, "UVControlL4OW"),
               new KeyValuePair<Option, string>(Option.UVControlR4CW, "UVControlR4OW"),
               new KeyValuePair<Option, string>(Option.UVControlL5CW, "UVControlL5OW"),
               new KeyValuePair<Option, string>(Option.UVControlR5CW, "UVControlR5OW"),
               new KeyValuePair<Option, string>(Option.UVControlL6CW, "UVControlL6OW"),
               new KeyValuePair<Option, string>(Option.UVControlR6CW, "UVControlR6OW"),
               new KeyValuePair<Option, string>(Option.UVControlL1CCW, "UVControlL1HW"),
               new KeyValuePair<Option, string>(Option.UVControlR1CCW, "UVControlR1HW"),
               new KeyValuePair<Option, string>(Option.UVControlL2CCW, "UVControlL2HW"),
               new KeyValuePair<Option, string>(Option.UVControlR2CCW, "UVControlR2HW"),
               new KeyValuePair<Option, string>(Option.UVControlL3CCW, "UVControlL3HW"),
               new KeyValuePair<Option, string>(Option.UVControlR3CCW, "UVControlR3HW"),
               new KeyValuePair<Option, string>(Option.UVControlL4CCW, "UVControlL4HW"),
               new KeyValuePair<Option, string>(Option.UVControlR4CCW, "UVControlR4HW"),
               new KeyValuePair<Option, string>(Option.UVControlL5CCW, "UVControlL5HW"),
               new KeyValuePair<Option, string>(Option.UVControlR5CCW, "UVControlR5HW"),
               new KeyValuePair<Option, string>(Option.UVControlL6CCW, "UVControlL6HW"),
               new KeyValuePair<Option, string>(Option.UVControlR6CCW, "UVControlR6HW"),
               new KeyValuePair<Option, string>(Option.NUVScans, "NUVScans"),
               new KeyValuePair<Option, string>(Option.PrintheadHeight, "PrintheadHeight"),
               new KeyValuePair<Option, string>(Option.PrintheadSelection, "PrintheadSelection"),
               new KeyValuePair<Option, string>(Option.NozzleRowSelection, "NozzleRowSelection"),
               new KeyValuePair<Option, string>(Option.MultiplePassLayerPrinting, "MultiplePassLayerPrinting"),
               new KeyValuePair<Option, string>(Option.TotalNumberOfJobs, "TotalNumberOfJobs"),
               new KeyValuePair<Option, string>(Option.CurrentJobNumber, "CurrentJobNumber"),
               new KeyValuePair<Option, string>(Option.TableHeightChange, "TableHeightChange"),
               new KeyValuePair<Option, string>(Option.PrintingAreaIndication, "PrintingAreaIndication"),
               new KeyValuePair<Option, string>(Option.FileName, "FileName"),
               new KeyValuePair<Option, string>(Option.UserName, "UserName")
            };

            foreach (KeyValuePair<Option, string> p in optionKeys)
            {
               Option op = p.Key;
               int i;
               // Linear search for the row that holds this option; options that have no row on the
               // form are skipped.
               for (i = 0; i < nOptions; i++)
                  if (option[i] == op)
                     break;

               if (i < nOptions && option[i] == op)
               {
                  s = PMCommands.GetString(pat + p.Value);

                  // A checkbox-only row is changed here only for UVControl, which is unchecked.
                  // The UV value rows later in the table check it again when they carry a value.
                  if (control[i] == null)
                  {
                     if (op == Option.UVControl)
                     {
                        if (checkBox[i].Checked)
                        {
                           checkBox[i].Checked = false;
                        }
                     }
                  }
                  else if (checkBox[i] == null)
                  {
                     // UV value rows have no checkbox of their own. Their value is saved for the
                     // UVControl row, which is then checked so the value loads or, if already
                     // checked, given a new constraint pass. An empty value saves "", so that pass
                     // resets the control to its Maximum.
                     if (op >= Option.UVControlMin && op <= Option.UVControlR6CCW)
                     {
                        int i_checkBox = 0;
                        for (i_checkBox = 0; i_checkBox < nOptions; i_checkBox++)
                           if (option[i_checkBox] == Option.UVControl)
                              break;
                        if (i_checkBox < nOptions && option[i_checkBox] == Option.UVControl)
                        {
                           if (!String.IsNullOrEmpty(s))
                           {
                              control_valueSave[i]= s;

                              if (checkBox[i_checkBox].Enabled)
                              {
                                 if (!checkBox[i_checkBox].Checked)
                                 {
                                    checkBox[i_checkBox].Checked = true;
                                 }
                                 else
                                 {
                                    ConstrainForOptionAtIndex(i_checkBox);
                                 }
                              }
                           }
                           else
                           {
                              control_valueSave[i] = "";

                              if (checkBox[i_checkBox].Enabled)
                              {
                                 if (checkBox[i_checkBox].Checked)
                                 {
                                    ConstrainForOptionAtIndex(i_checkBox);
                                 }
                              }
                           }
                        }
                     }
                     else if (op == Option.CurrentJobNumber && control[i] is NumericUpDown)
                     {
                        // CurrentJobNumber is set only while its control is enabled; an empty
                        // answer gives its Minimum.
                        NumericUpDown control_ = control[i] as NumericUpDown;

                        if (control_.Enabled)
                        {
                           if (!String.IsNullOrEmpty(s))
                           {
                              control_.Value = decimal.Parse(s);
                              control_.Text = control_.Value.ToString();
                           }
                           else
                           {
                              control_.Value = control_.Minimum;
                              control_.Text = s = control_.Value.ToString();
                           }

                           SetOption(op, s);
                        }
                     }
                  }
                  else if (checkBox[i].Enabled || checkBox[i].Checked)
                  {
                     // Rows whose checkbox is enabled or still checked follow the text. A
                     // non-empty answer either checks an unchecked row, with the value parked in
                     // control_valueSave for checkBox_CheckedChanged to load, or updates a checked
                     // row in place. An empty answer unchecks the row.
                     if (control[i] is NumericUpDown)
                     {
                        NumericUpDown control_ = control[i] as NumericUpDown;

                        if (!String.IsNullOrEmpty(s))
                        {
                           if (!checkBox[i].Checked)
                           {
                              control_valueSave[i] = s;

                              checkBox[i].Checked = true;
                           }
                           else
                           {
                              // Parsed with the culture's decimal separator, while SetOption
                              // receives the answer as returned.
                              if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator.Equals(","))
                                 control_.Value = decimal.Parse(s.Replace(".", ","));
                              else
                                 control_.Value = decimal.Parse(s.Replace(",", "."));
                              control_.Text = control_.Value.ToString();

                              SetOption(op, s);

                              ConstrainForOptionAtIndex(i);
                           }
                        }
                        else
                        {
                           if (checkBox[i].Checked)
                           {
                              checkBox[i].Checked = false;
                           }
                        }
                     }
                     else if (control[i] is TextBox)
                     {
                        TextBox control_ = control[i] as TextBox;

                        if (!String.IsNullOrEmpty(s))
                        {
                           if (!checkBox[i].Checked)
                           {
                              control_valueSave[i] = s;

                              checkBox[i].Checked = true;
                           }
                           else
                           {
                              control_.Text = s;

                              SetOption(op, s);
                           }
                        }
                        else
                        {
                           if (checkBox[i].Checked)
                           {
                              checkBox[i].Checked = false;
                           }
                        }
                     }
                     else if (control[i] is ComboBox && stringArray[i]!=null && stringArray[i].Length>1)
                     {
                        // Combo rows with at least two choices: the answer is matched
                        // case-insensitively among the raw values, and an empty answer counts as
                        // no match (j = length).
                        ComboBox control_ = control[i] as ComboBox;

                        string[] stringArray_ = stringArray[i];
                        int length_ = stringArray_.Length;

                        int j;
                        if (String.IsNullOrEmpty(s))
                        {
                           j = length_;
                        }
                        else
                        {
                           for (j = 0; j < length_; j++)
                           {
                              if (String.Compare(s, stringArray_[j], ignoreCase: true) == 0)
                              {
                                 break;
                              }
                           }
                        }

                        if (j < length_)
                        {
                           // PrintQualityMode's checkbox may have been disabled by the constraint
                           // pass, so this row is set through the combo whenever the combo is
                           // enabled. An unmatched answer leaves it unchanged.
                           if (op == Option.PrintQualityMode)
                           {
                              if (control_.Enabled)
                              {
                                 control_.SelectedIndex = j;

                                 SetOption(op, s);

                                 ConstrainForOptionAtIndex(i);
                              }
                           }
                           else if (checkBox[i].Enabled)
                           {
                              if (!checkBox[i].Checked)
                              {
                                 // The matched index is parked for checkBox_CheckedChanged, which
                                 // selects it when the box is checked.
                                 control_valueSave[i] = j;

                                 checkBox[i].Checked = true;
                              }
                              else if (control_.Enabled)
                              {
                                 // Selecting the index fires comboBox_SelectedIndexChanged, which
                                 // returns at once during parsing, so SetOption and the constraint
                                 // pass are called here.
                                 control_.SelectedIndex = j;

                                 SetOption(op, s);

                                 ConstrainForOptionAtIndex(i);
                              }
                           }
                        }
                        else
                        {
                           if (op != Option.PrintQualityMode)
                           {
                              if (checkBox[i].Checked)
                              {
                                 checkBox[i].Checked = false;
                              }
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

         // Cleared after the catch, so a failed parse does not leave the other handlers blocked.
         pmCommandsTextBox_TextChanged_ = false;
      }
   }
}
