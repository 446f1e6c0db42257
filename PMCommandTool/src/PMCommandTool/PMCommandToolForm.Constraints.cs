/*
 * Keeps the form's option rows consistent with each other and turns the current settings into
 * command text. ConstrainForOptionAtIndex runs after the option at one row has changed: it finds
 * the rows that depend on it, queries PMCommands again with the current setting fields, and
 * refreshes their lists or enables and disables their checkboxes and numeric boxes.
 * UpdateComboBoxAtIndex does the list refresh for one combo row. It keeps the chosen value where
 * the new list still offers it and otherwise parks the checkbox state and the selection in
 * checkBox_checkedSave and control_valueSave. UpdatePMCommandsTextBox builds one generate command
 * from every setting field and sends the result to the text box, to an output file or to the
 * parent console. The flags ending in _Disabled or _TextChanged_, which these methods share with
 * the event handlers, keep programmatic control changes from feeding back into these methods.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PMCommandTool {
	/// <summary>
	/// Summary description for PMCommandToolForm.
	/// </summary>
	public partial class PMCommandToolForm : Form {
		/// <summary>
		/// Refreshes whatever depends on the option at row index, after its value has already been
		/// stored with SetOption; every branch reads the setting fields, so those must be current.
		/// Most branches scan only the rows after index, so dependent rows must come later in the
		/// row order; the Effect, NozzleRowSelection and LayerPrintingMethod branches scan from row
		/// 0.
		/// </summary>
		private void ConstrainForOptionAtIndex(int index) {
			// Re-entry guard, set only by the PrintQualityMode branch below, so a nested call made
			// while that branch changes selections or checkboxes returns at once.
			if(constrainForOptionAtIndex_Disabled) return;
			if(option[index]==Option.PrintQualityMode) {
				constrainForOptionAtIndex_Disabled = true;
				// Rows are handled in row order, and a refresh may call SetOption, so a later
				// query sees the values settled earlier; for example, the CarriageSpeed query uses
				// nPasses as just updated by the NPasses row. The break at PrintDirection ends the
				// scan there.
				for(int j = index+1; j<nOptions; j++) {
					Option o = option[j];
					if(o==Option.DotFamily||o==Option.DotSize) {
						string arguments = "dot-families";
						if(o==Option.DotSize) arguments = "dot-sizes";
						else if(o==Option.DotFamily) arguments = "dot-families";
						arguments +=
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot);
						UpdateComboBoxAtIndex(j, arguments);
					}
					else if(o==Option.NPasses) {
						string arguments = "n-passes" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --effect=\"{0}\"", effect) +
							string.Format(" --layer-printing-method=\"{0}\"", layerPrintingMethod) +
							string.Format(" --nozzle-row-selection=\"{0}\"", nozzleRowSelection);
						// For a checked NPasses row the stored value is re-read from the fresh
						// list before the combo refresh, so UpdateComboBoxAtIndex matches against
						// a value that the new list holds. The index is clamped: with a 3-entry
						// list, SelectedIndex -1 or 5 both give a[0], and an empty list gives "".
						if(checkBox[j].Checked) {
							ComboBox comboBox = control[j] as ComboBox;
							if(comboBox!=null) {
								string[] a = stringArray[j] = PMCommands.GetStringArray(arguments);
								int i = comboBox.SelectedIndex;
								string s = a.Length==0? "": a[i<0 || i>=a.Length?0:i];
								SetOption(o, s);
							}
						}
						UpdateComboBoxAtIndex(j, arguments);
					}
					else if(o==Option.CarriageSpeed) {
						string arguments = "carriage-speeds" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --dot-family=\"{0}\"", dotFamily) +
							string.Format(" --n-passes={0}", nPasses);
						UpdateComboBoxAtIndex(j, arguments);
					}
					else if(o==Option.PrintDirection) {
						string arguments = "print-directions" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --carriage-speed=\"{0}\"", carriageSpeed);
						UpdateComboBoxAtIndex(j, arguments);
						break;
					}
				}
				constrainForOptionAtIndex_Disabled = false;
			}
			else if(option[index]==Option.DotSize) {
				// Only the first DotSizeWV row after the DotSize row is refreshed, with the dot
				// size as an extra filter.
				for(int j = index+1; j<nOptions; j++) {
					if(option[j]==Option.DotSizeWV) {
						string arguments = "dot-sizes-wv" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --dot-size=\"{0}\"", dotSize);
						UpdateComboBoxAtIndex(j, arguments);
						break;
					}
				}
			}
			else if(option[index]==Option.DotFamily || option[index]==Option.NPasses) {
				// Dot family and pass count both filter the carriage speeds, so a change to either
				// one refreshes the first later CarriageSpeed row.
				for(int j = index+1; j<nOptions; j++) {
					if(option[j]==Option.CarriageSpeed) {
						string arguments = "carriage-speeds" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --dot-family=\"{0}\"", dotFamily) +
							string.Format(" --n-passes={0}", nPasses);
						UpdateComboBoxAtIndex(j, arguments);
						break;
					}
				}
			}
			else if(option[index]==Option.CarriageSpeed) {
				// Carriage speed filters the print directions, so only the first later
				// PrintDirection row is refreshed.
				for(int j = index+1; j<nOptions; j++) {
					if(option[j]==Option.PrintDirection) {
						string arguments = "print-directions" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --carriage-speed=\"{0}\"", carriageSpeed);
						UpdateComboBoxAtIndex(j, arguments);
						break;
					}
				}
			}
			else if(option[index]==Option.Effect || option[index]==Option.NozzleRowSelection) {
				// Scans from row 0. NPasses is refreshed for either source option, and only an
				// Effect change refreshes the nozzle row selections. The break there ends the
				// scan, so after an Effect change an NPasses row placed after the
				// NozzleRowSelection row is not reached.
				for(int j = 0; j<nOptions; j++) {
					Option o = option[j];
					if(o==Option.NPasses) {
						string arguments = "n-passes" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --effect=\"{0}\"", effect) +
							string.Format(" --layer-printing-method=\"{0}\"", layerPrintingMethod) +
							string.Format(" --nozzle-row-selection=\"{0}\"", nozzleRowSelection);
						if(checkBox[j].Checked) {
							ComboBox comboBox = control[j] as ComboBox;
							if(comboBox!=null) {
								string[] a = stringArray[j] = PMCommands.GetStringArray(arguments);
								int i = comboBox.SelectedIndex;
								string s = a.Length==0? "": a[i<0 || i>=a.Length?0:i];
								SetOption(o, s);
							}
						}
						UpdateComboBoxAtIndex(j, arguments);
					}
					else if(option[index]==Option.Effect && o==Option.NozzleRowSelection) {
						string arguments = "nozzle-row-selections" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --effect=\"{0}\"", effect);
						UpdateComboBoxAtIndex(j, arguments);
						break;
					}
				}
			}
			else if(option[index]==Option.LayerPrintingMethod) {
				// Filter shared by the layer-specific queries below. It has no leading space
				// because the format strings put one before it.
				string baseArguments =
					string.Format("--application=\"{0}\"", application) +
					string.Format(" --printer-model=\"{0}\"", printerModel) +
					string.Format(" --ink-set=\"{0}\"", inkSet) +
					string.Format(" --color-mode=\"{0}\"", colorMode) +
					string.Format(" --layer-printing-method=\"{0}\"", layerPrintingMethod);
				for(int j = 0; j<nOptions; j++) {
					Option o = option[j];
					if(o==Option.NPasses) {
						string arguments = "n-passes" +
							string.Format(" --application=\"{0}\"", application) +
							string.Format(" --printer-model=\"{0}\"", printerModel) +
							string.Format(" --ink-set=\"{0}\"", inkSet) +
							string.Format(" --color-mode=\"{0}\"", colorMode) +
							string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
							string.Format(" --n-bits-per-dot={0}", nBitsPerDot) +
							string.Format(" --effect=\"{0}\"", effect) +
							string.Format(" --layer-printing-method=\"{0}\"", layerPrintingMethod) +
							string.Format(" --nozzle-row-selection=\"{0}\"", nozzleRowSelection);
						if(checkBox[j].Checked) {
							ComboBox comboBox = control[j] as ComboBox;
							if(comboBox!=null) {
								string[] a = stringArray[j] = PMCommands.GetStringArray(arguments);
								int i = comboBox.SelectedIndex;
								string s = a.Length==0? "": a[i<0 || i>=a.Length?0:i];
								SetOption(o, s);
							}
						}
						UpdateComboBoxAtIndex(j, arguments);
					}
					else if(o==Option.LayerPrintingSpeed ||
						   o==Option.PrintCountForWhiteLayer ||
						   o==Option.PrintCountForVarnishLayer ||
						   o==Option.PrintCountForMetallicLayer) {
						// a stays null while the LayerPrintingMethod checkbox is unchecked, which
						// sends the row to the disable path below.
						string[] a = null;
						if(checkBox[index].Checked) {
							string arguments = null;
							switch(o) {
								case Option.PrintCountForMetallicLayer:
									arguments = string.Format("print-counts-for-metallic-layer {0}", baseArguments);
									break;
								case Option.PrintCountForVarnishLayer:
									arguments = string.Format("print-counts-for-varnish-layer {0}", baseArguments);
									break;
								case Option.PrintCountForWhiteLayer:
									arguments = string.Format("print-counts-for-white-layer {0}", baseArguments);
									break;
								case Option.LayerPrintingSpeed:
									arguments = string.Format("layer-printing-speeds {0}", baseArguments);
									break;
							}
							a = PMCommands.GetStringArray(arguments);
						}
						// Enabling restores the checked state that was saved when the row was
						// disabled. Disabling saves the current state and unchecks the row, so
						// switching availability off and on again keeps the user's choice.
						if(a != null && a.Length>0) {
							if(!checkBox[j].Enabled) {
								checkBox[j].Enabled = true;
								if(checkBox_checkedSave[j])
									checkBox[j].Checked = true;
							}
						}
						else {
							if(checkBox[j].Enabled) {
								checkBox[j].Enabled = false;
								checkBox_checkedSave[j] = checkBox[j].Checked;
								checkBox[j].Checked = false;
							}
						}
					}
				}
			}
			else if(option[index]==Option.UVRadiationMethod) {
				// This filter begins with a space because it is appended directly to the command
				// name.
				string baseArguments =
					string.Format(" --application=\"{0}\"", application) +
					string.Format(" --printer-model=\"{0}\"", printerModel) +
					string.Format(" --ink-set=\"{0}\"", inkSet) +
					string.Format(" --color-mode=\"{0}\"", colorMode) +
					string.Format(" --uv-radiation-method=\"{0}\"", uvRadiationMethod);
				for(int j = index+1; j<nOptions; j++) {
					if(option[j]==Option.UVControl) {
						// Whether the UVControl row is offered is judged from the L1CW range query
						// alone: a non-empty answer enables its checkbox.
						string[] a = PMCommands.GetStringArray("uv-control-l1cw-range" +
							baseArguments);
						if(a != null && a.Length>0) {
							if(!checkBox[j].Enabled) {
								checkBox[j].Enabled = true;
								if(checkBox_checkedSave[j])
									checkBox[j].Checked = true;
							}
						}
						else {
							if(checkBox[j].Enabled) {
								checkBox[j].Enabled = false;
								checkBox_checkedSave[j] = checkBox[j].Checked;
								checkBox[j].Checked = false;
							}
						}
						break;
					}
				}
			}
			else if(option[index]==Option.UVControl) {
				for(int j = index+1; j<nOptions; j++) {
					Option o = option[j];
					// Every row whose option lies between UVControlMin and UVControlMax is
					// handled, with no break. Each of these rows is cast to NumericUpDown, so each
					// must hold one.
					if(o>=Option.UVControlMin && o<=Option.UVControlMax) {
						NumericUpDown numericUpDown = control[j] as NumericUpDown;
						if(checkBox[index].Checked) {
							// While the text box is being parsed, a control that is already
							// enabled is reloaded too, so a value just saved into
							// control_valueSave reaches the control. With no saved value the
							// control starts at its Maximum.
							if(!numericUpDown.Enabled || pmCommandsTextBox_TextChanged_) {
								if(!numericUpDown.Enabled) numericUpDown.Enabled = true;
								string s = control_valueSave[j] as string;
								if(string.IsNullOrEmpty(s)) numericUpDown.Value = numericUpDown.Maximum;
								else numericUpDown.Value = decimal.Parse(s);
								numericUpDown.Text = s = numericUpDown.Value.ToString();
								if(label1[j]!=null) label1[j].Enabled = true;
								if(label2[j]!=null) label2[j].Enabled = true;
								SetOption(o, s);
							}
						}
						else {
							// Disabling saves the value as a string and blanks the text, so the
							// option is sent empty until the row is checked again.
							if(numericUpDown.Enabled) {
								numericUpDown.Enabled = false;
								control_valueSave[j] = numericUpDown.Value.ToString();
								numericUpDown.Text = "";
								if(label1[j]!=null) label1[j].Enabled = false;
								if(label2[j]!=null) label2[j].Enabled = false;
								SetOption(o, "");
							}
						}
					}
				}
			}
			else if(option[index]==Option.MultiplePassLayerPrinting) {
				string baseArguments =
					string.Format(" --application=\"{0}\"", application) +
					string.Format(" --printer-model=\"{0}\"", printerModel) +
					string.Format(" --ink-set=\"{0}\"", inkSet) +
					string.Format(" --color-mode=\"{0}\"", colorMode) +
					string.Format(" --multiple-pass-layer-printing=\"{0}\"", multiplePassLayerPrinting);
				// Upper bound for CurrentJobNumber. It starts at 1 and is raised only when this
				// call enables a TotalNumberOfJobs control that has no checkbox of its own.
				decimal totalNumberOfJobsMaximum = 1;
				for(int j = index+1; j<nOptions; j++) {
					Option o = option[j];
					if(o==Option.TotalNumberOfJobs) {
						// A TotalNumberOfJobs row without a checkbox follows the
						// MultiplePassLayerPrinting checkbox directly. The continue keeps the scan
						// going, so a later CurrentJobNumber row is updated too.
						if(checkBox[j]==null) {
							if(checkBox[index].Checked) {
								NumericUpDown numericUpDown = control[j] as NumericUpDown;
								if(!numericUpDown.Enabled) {
									numericUpDown.Enabled = true;
									string s = control_valueSave[j] as string;
									if(string.IsNullOrEmpty(s)) numericUpDown.Value = numericUpDown.Minimum;
									else numericUpDown.Value = decimal.Parse(s);
									numericUpDown.Text = s = numericUpDown.Value.ToString();
									totalNumberOfJobsMaximum = numericUpDown.Value;
									if(label1[j]!=null) label1[j].Enabled = true;
									SetOption(o, s);
								}
							}
							else {
								NumericUpDown numericUpDown = control[j] as NumericUpDown;
								if(numericUpDown.Enabled) {
									control_valueSave[j] = numericUpDown.Value.ToString();
									numericUpDown.Text = "";
									numericUpDown.Enabled = false;
									if(label1[j]!=null) label1[j].Enabled = false;
									SetOption(o, "");
								}
							}
							continue;
						}
						else {
							// A row with its own checkbox is offered only when the range query
							// returns more than one entry. On both paths the break after this
							// block ends the scan, so CurrentJobNumber is left untouched.
							string[] a = null;
							if(checkBox[index].Checked)
								a = PMCommands.GetStringArray("total-number-of-jobs-range" +
									baseArguments);
							if(a != null && a.Length>1) {
								if(!checkBox[j].Enabled) {
									checkBox[j].Enabled = true;
									checkBox[j].Checked = checkBox_checkedSave[j];
								}
							}
							else {
								if(checkBox[j].Enabled) {
									checkBox[j].Enabled = false;
									checkBox_checkedSave[j] = checkBox[j].Checked;
									checkBox[j].Checked = false;

									// During text-box parsing the numeric control is also blanked
									// and its option cleared, so the parsed text and the control
									// stay in step.
									if(pmCommandsTextBox_TextChanged_) {
										NumericUpDown numericUpDown = control[j] as NumericUpDown;
										if(numericUpDown.Enabled) {
											control_valueSave[j] = numericUpDown.Value.ToString();
											numericUpDown.Text = "";
											numericUpDown.Enabled = false;
											if(label2[j]!=null) label2[j].Enabled = false;
											SetOption(o, "");
										}
									}
								}
							}
						}
						break;
					}
					else if(o==Option.CurrentJobNumber) {
						NumericUpDown numericUpDown = control[j] as NumericUpDown;
						if(checkBox[index].Checked) {
							if(!numericUpDown.Enabled) {
								numericUpDown.Enabled = true;
								string s = control_valueSave[j] as string;
								if(string.IsNullOrEmpty(s)) numericUpDown.Value = numericUpDown.Minimum;
								else numericUpDown.Value = decimal.Parse(s);
								// Clamps the job number to the range 1 to total before setting
								// Maximum; for example, saved "7" with a total of 4 gives 4, and
								// saved "0" gives 1.
								if(totalNumberOfJobsMaximum < 1) totalNumberOfJobsMaximum = 1;
								if(numericUpDown.Value < 1) numericUpDown.Value = 1;
								else if(numericUpDown.Value > totalNumberOfJobsMaximum)
									numericUpDown.Value = totalNumberOfJobsMaximum;
								numericUpDown.Maximum = totalNumberOfJobsMaximum;
								numericUpDown.Text = s = numericUpDown.Value.ToString();
								if(label1[j]!=null) label1[j].Enabled = true;
								if(label2[j]!=null) label2[j].Enabled = true;
								SetOption(o, s);
							}
						}
						else {
							if(numericUpDown.Enabled) {
								control_valueSave[j] = numericUpDown.Value.ToString();
								numericUpDown.Text = "";
								numericUpDown.Enabled = false;
								if(label1[j]!=null) label1[j].Enabled = false;
								if(label2[j]!=null) label2[j].Enabled = false;
								SetOption(o, "");
							}
						}
						break;
					}
				}
			}
			else if(option[index]==Option.TotalNumberOfJobs) {
				for(int j = index+1; j<nOptions; j++) {
					Option o = option[j];
					if(o==Option.CurrentJobNumber) {
						NumericUpDown numericUpDownJob = control[j] as NumericUpDown;
						// Without a checkbox on the total row, the job number is only kept within
						// the total while its control is enabled; for example, job 5 with a total
						// of 3 becomes 3, and its Maximum becomes 3.
						if(checkBox[index]==null) {
							if(numericUpDownJob.Enabled) {
								NumericUpDown numericUpDownTotalNumberOfJobs = control[index] as NumericUpDown;
								if(numericUpDownJob.Value>numericUpDownTotalNumberOfJobs.Value)
									numericUpDownJob.Value = numericUpDownTotalNumberOfJobs.Value;
								if(numericUpDownJob.Maximum != numericUpDownTotalNumberOfJobs.Value)
									numericUpDownJob.Maximum = numericUpDownTotalNumberOfJobs.Value;
							}
						}
						else {
							// With a checkbox on the total row, checking enables the job number
							// control (saved value or its Minimum) and then clamps it to the total
							// the same way; unchecking saves the value and blanks it.
							if(checkBox[index].Checked) {
								if(!numericUpDownJob.Enabled) {
									numericUpDownJob.Enabled = true;
									string s = control_valueSave[j] as string;
									if(string.IsNullOrEmpty(s)) numericUpDownJob.Value = numericUpDownJob.Minimum;
									else numericUpDownJob.Value = decimal.Parse(s);
									numericUpDownJob.Text = s = numericUpDownJob.Value.ToString();
									if(label1[j]!=null) label1[j].Enabled = true;
									if(label2[j]!=null) label2[j].Enabled = true;
									SetOption(o, s);
								}
								NumericUpDown numericUpDownTotalNumberOfJobs = control[index] as NumericUpDown;
								if(numericUpDownJob.Value>numericUpDownTotalNumberOfJobs.Value)
									numericUpDownJob.Value = numericUpDownTotalNumberOfJobs.Value;
								if(numericUpDownJob.Maximum != numericUpDownTotalNumberOfJobs.Value)
									numericUpDownJob.Maximum = numericUpDownTotalNumberOfJobs.Value;
							}
							else {
								if(numericUpDownJob.Enabled) {
									numericUpDownJob.Enabled = false;
									control_valueSave[j] = numericUpDownJob.Value.ToString();
									numericUpDownJob.Text = "";
									if(label1[j]!=null) label1[j].Enabled = false;
									if(label2[j]!=null) label2[j].Enabled = false;
									SetOption(o, "");
								}
							}
						}
						break;
					}
				}
			}
			// Applies only when PrintQualityMode is the first row. A change to one of the listed
			// detail options filters the quality-mode list again by all current details, and its
			// checkbox is then disabled.
			if(option[0]==Option.PrintQualityMode) {
				if(option[index]==Option.NPasses ||
					option[index] == Option.CarriageSpeed ||
					option[index] == Option.PrintDirection ||
					option[index]==Option.Effect ||
					option[index]==Option.NozzleRowSelection ||
					option[index]==Option.LayerPrintingMethod) {
					for(int k = 0; k<nOptions; k++) {
						if(option[k]==Option.PrintQualityMode) {
							string arguments = "print-quality-modes" +
								string.Format(" --printer-model=\"{0}\"", printerModel) +
								string.Format(" --ink-set=\"{0}\"", inkSet) +
								string.Format(" --color-mode=\"{0}\"", colorMode) +
								string.Format(" --print-resolution-cr=\"{0}\" ", printResolutionCR) +
								string.Format(" --print-resolution-pf=\"{0}\"", printResolutionPF) +
								string.Format(" --n-bits-per-dot=\"{0}\"", nBitsPerDot) +
								string.Format(" --n-passes=\"{0}\"", nPasses) +
								string.Format(" --carriage-speed=\"{0}\"", carriageSpeed) +
								string.Format(" --print-direction=\"{0}\"", printDirection) +
								string.Format(" --effect=\"{0}\"", effect) +
								string.Format(" --layer-printing-method=\"{0}\"", layerPrintingMethod) +
								string.Format(" --nozzle-row-selection=\"{0}\"", nozzleRowSelection);
							UpdateComboBoxAtIndex(k, arguments);
							checkBox[k].Enabled = false;
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Reloads the choices of the combo at row j. a holds the raw values, also kept in
		/// stringArray[j] for the handlers; b holds the display strings, fetched with the language
		/// and --long. Only the first n = min(a.Length, b.Length) entries are matched, and n is 0
		/// when either query gives null; for example, lengths 3 and 2 give n = 2.
		/// </summary>
		private void UpdateComboBoxAtIndex(int j, string arguments) {
			Option o = option[j];
			ComboBox comboBox = control[j] as ComboBox;
			if(comboBox==null) return;
			string[] a = stringArray[j] = PMCommands.GetStringArray(arguments);
			string[] b = PMCommands.GetStringArray(arguments + string.Format(" --language=\"{0}\"", language) + " --long");
			int i = -1;
			int i0 = comboBox.SelectedIndex;
			int n;
			if(a != null && b != null) {
				n = b.Length;
				if(n>a.Length) n = a.Length;
			}
			else
				n = 0;
			// Saved here so the restore paths below can tell whether the row was checked before
			// the refresh.
			if(checkBox[j].Enabled)
				checkBox_checkedSave[j] = checkBox[j].Checked;
			comboBox.Items.Clear();
			if(n>0) {
				// All of b is shown, although only n entries take part in matching. The current
				// value is looked up case-insensitively among the raw values.
				comboBox.Items.AddRange(b);
				string s = GetOption(o);
				if(!string.IsNullOrEmpty(s)) {
					for(int k = 0; k<n; k++) {
						if(string.Compare(s, a[k], true)==0) {
							i = k;
							break;
						}
					}
				}
			}
			// With at most one choice there is nothing to pick. The single entry, or nothing, is
			// selected with the index handler suppressed, and an enabled checkbox is disabled. If
			// the row was checked, unchecking it does the clearing; otherwise the combo is
			// disabled and the option cleared here.
			if(n <= 1) {
				comboBox_SelectedIndexChanged_Disabled = true;
				comboBox.SelectedIndex = n==1? 0: -1;
				comboBox_SelectedIndexChanged_Disabled = false;
				if(checkBox[j].Enabled) {
					checkBox[j].Enabled = false;
					if(checkBox[j].Checked)
						checkBox[j].Checked = false;
					else {
						comboBox.Enabled = false;
						SetOption(o, "");
					}
				}
			}
			else {
				checkBox[j].Enabled = true;
				// The current value is still offered. An unchecked row gets the index through
				// control_valueSave, which checkBox_CheckedChanged reads when the box is checked.
				// A checked row is reselected silently, with no SetOption because the value has
				// not changed.
				if(i >= 0) {
					if(!checkBox[j].Checked) {
						control_valueSave[j] = i;
						checkBox[j].Checked = true;
					}
					else {
						comboBox_SelectedIndexChanged_Disabled = true;
						comboBox.SelectedIndex = i;
						comboBox_SelectedIndexChanged_Disabled = false;
						comboBox.Enabled = n>1;
					}
				}
				else {
					// The current value is gone. The index saved by an earlier call is reused when
					// it is in range and the row had been checked, and its value is stored;
					// otherwise a checked row falls back to entry 0 and is unchecked. The cast
					// needs control_valueSave[j] to hold an int, which the last line of this
					// method ensures after each call.
					i = (int)control_valueSave[j];
					if(i>=0 && i<n && checkBox_checkedSave[j]) {
						string s = a[i];
						if(!checkBox[j].Checked) {
							control_valueSave[j] = i;
							checkBox[j].Checked = true;
						}
						else {
							comboBox_SelectedIndexChanged_Disabled = true;
							comboBox.SelectedIndex = i;
							comboBox_SelectedIndexChanged_Disabled = false;
							comboBox.Enabled = n>1;
							SetOption(o, s);
						}
					}
					else if(checkBox[j].Checked) {
						comboBox_SelectedIndexChanged_Disabled = true;
						comboBox.SelectedIndex = 0;
						comboBox_SelectedIndexChanged_Disabled = false;
						checkBox[j].Checked = false;
					}
				}
			}
			// Records the selection the combo had on entry, or 0 if there was none, as the index
			// that later restores use.
			control_valueSave[j] = i0<0? 0: i0;
		}
		/// <summary>
		/// Regenerates the command text from every setting field through a generate query. It does
		/// nothing while the text box is being parsed, so the user's text is not replaced
		/// mid-parse.
		/// </summary>
		private void UpdatePMCommandsTextBox() {
			if(pmCommandsTextBox_TextChanged_) return;
			// With more than one bit per dot, dot size and dot-size-wv are sent as "Variable"
			// whatever their fields hold. File and user names are free text and go through
			// escapeArgument.
			string arguments =
				string.Format("generate --language=\"{0}\"", language) +
				string.Format(" --application=\"{0}\"", application) +
				string.Format(" --printer-model=\"{0}\"", printerModel) +
				string.Format(" --ink-set=\"{0}\"", inkSet) +
				string.Format(" --color-mode=\"{0}\"", colorMode) +
				string.Format(" --print-quality-mode=\"{0}\"", printQualityMode) +
				string.Format(" --user-definition=\"{0}\"", userDefinition) +
				string.Format(" --dot-family=\"{0}\"", dotFamily) +
				string.Format(" --dot-size=\"{0}\"", nBitsPerDot>1? "Variable": dotSize) +
				string.Format(" --dot-size-wv=\"{0}\"", nBitsPerDot>1? "Variable": dotSizeWV) +
				string.Format(" --n-passes=\"{0}\"", nPasses) +
				string.Format(" --carriage-speed=\"{0}\"", carriageSpeed) +
				string.Format(" --print-direction=\"{0}\"", printDirection) +
				string.Format(" --effect=\"{0}\"", effect) +
				string.Format(" --shuttle-width=\"{0}\"", shuttleWidth) +
				string.Format(" --side-margin=\"{0}\"", sideMargin) +
				string.Format(" --start-feed=\"{0}\"", startFeed) +
				string.Format(" --media-feed-adjustment=\"{0}\"", mediaFeedAdj) +
				string.Format(" --media-thickness=\"{0}\"", mediaThickness) +
				string.Format(" --media-vacuum=\"{0}\"", mediaVacuum) +
				string.Format(" --media-cutting-method=\"{0}\"", mediaCuttingMethod) +
				string.Format(" --drying-time=\"{0}\"", dryingTime) +
				string.Format(" --preheater-temp=\"{0}\"", preheaterTemp) +
				string.Format(" --platen-heater-temp=\"{0}\"", platenHeaterTemp) +
				string.Format(" --dryer-temp=\"{0}\"", dryerTemp) +
				string.Format(" --air-heater-temp=\"{0}\"", airHeaterTemp) +
				string.Format(" --layer-printing-method=\"{0}\"", layerPrintingMethod) +
				string.Format(" --layer-printing-speed=\"{0}\"", layerPrintingSpeed) +
				string.Format(" --print-count=\"{0}\"", printCount) +
				string.Format(" --print-count-for-white-layer=\"{0}\"", printCountForWhiteLayer) +
				string.Format(" --print-count-for-varnish-layer=\"{0}\"", printCountForVarnishLayer) +
				string.Format(" --print-count-for-metallic-layer=\"{0}\"", printCountForMetallicLayer) +
				string.Format(" --print-count-interval=\"{0}\"", printCountInterval) +
				string.Format(" --uv-radiation-method=\"{0}\"", uvRadiationMethod) +
				string.Format(" --uv-control-l1cw=\"{0}\" --uv-control-r1cw=\"{1}\"", uvControlL1CW, uvControlR1CW) +
				string.Format(" --uv-control-l2cw=\"{0}\" --uv-control-r2cw=\"{1}\"", uvControlL2CW, uvControlR2CW) +
				string.Format(" --uv-control-l3cw=\"{0}\" --uv-control-r3cw=\"{1}\"", uvControlL3CW, uvControlR3CW) +
				string.Format(" --uv-control-l4cw=\"{0}\" --uv-control-r4cw=\"{1}\"", uvControlL4CW, uvControlR4CW) +
				string.Format(" --uv-control-l5cw=\"{0}\" --uv-control-r5cw=\"{1}\"", uvControlL5CW, uvControlR5CW) +
				string.Format(" --uv-control-l6cw=\"{0}\" --uv-control-r6cw=\"{1}\"", uvControlL6CW, uvControlR6CW) +
				string.Format(" --uv-control-l1ccw=\"{0}\" --uv-control-r1ccw=\"{1}\"", uvControlL1CCW, uvControlR1CCW) +
				string.Format(" --uv-control-l2ccw=\"{0}\" --uv-control-r2ccw=\"{1}\"", uvControlL2CCW, uvControlR2CCW) +
				string.Format(" --uv-control-l3ccw=\"{0}\" --uv-control-r3ccw=\"{1}\"", uvControlL3CCW, uvControlR3CCW) +
				string.Format(" --uv-control-l4ccw=\"{0}\" --uv-control-r4ccw=\"{1}\"", uvControlL4CCW, uvControlR4CCW) +
				string.Format(" --uv-control-l5ccw=\"{0}\" --uv-control-r5ccw=\"{1}\"", uvControlL5CCW, uvControlR5CCW) +
				string.Format(" --uv-control-l6ccw=\"{0}\" --uv-control-r6ccw=\"{1}\"", uvControlL6CCW, uvControlR6CCW) +
				string.Format(" --n-uv-scans=\"{0}\"", nUVScans) +
				string.Format(" --printhead-height=\"{0}\"", printheadHeight) +
				string.Format(" --printhead-selection=\"{0}\"", printheadSelection) +
				string.Format(" --nozzle-row-selection=\"{0}\"", nozzleRowSelection) +
				string.Format(" --multiple-pass-layer-printing=\"{0}\"", multiplePassLayerPrinting) +
				string.Format(" --total-number-of-jobs=\"{0}\"", totalNumberOfJobs) +
				string.Format(" --current-job-number=\"{0}\"", currentJobNumber) +
				string.Format(" --table-height-change=\"{0}\"", tableHeightChange) +
				string.Format(" --printing-area-indication=\"{0}\"", printingAreaIndication) +
				string.Format(" --file-name=\"{0}\"", escapeArgument(fileName)) +
				string.Format(" --user-name=\"{0}\"", escapeArgument(userName));
			string s = PMCommands.GetString(arguments);
			// In DialogBox mode the raw result goes to outFileName when one is set, and otherwise
			// to standard output on the parent process's console.
			if(operationMode==OperationMode.DialogBox) {
				if(!string.IsNullOrEmpty(outFileName)) {
					File.WriteAllText(outFileName, s);
				}
				else {
					// If attaching to the parent console fails, the system text for the last Win32
					// error and its code are thrown as the exception message.
					if(!Win32.AttachConsole(Win32.ATTACH_PARENT_PROCESS)) {
						int lastError = Marshal.GetLastWin32Error();
						StringBuilder strbuf = new StringBuilder(256);
						Win32.FormatMessage(Win32.FORMAT_MESSAGE_FROM_SYSTEM|Win32.FORMAT_MESSAGE_IGNORE_INSERTS, IntPtr.Zero, (uint)lastError, 0u, strbuf, (uint)strbuf.Capacity, IntPtr.Zero);
						throw new Exception(strbuf + " (" + lastError + ")");
					}
					// An auto-flushing writer on standard output becomes Console.Out, so the text
					// is written out before FreeConsole detaches.
					Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
					Console.Write(s);
					Win32.FreeConsole();
				}
			}
			else {
				if(pmCommandsTextBox!=null) {
					pmCommandsTextBox_TextChanged_Disabled = true;
					// Only a result that starts with the '\a' marker is shown, without the marker;
					// any other result empties the box. The disabled flag keeps this assignment
					// from being parsed back by pmCommandsTextBox_TextChanged.
					pmCommandsTextBox.Text = !string.IsNullOrEmpty(s) && s[0]=='\a'?
						s.Substring(1): "";
					pmCommandsTextBox_TextChanged_Disabled = false;
				}
			}
		}
	}
}
