/*
 * Lays out the form's option rows (check box, optional left label, input control, optional right
 * label) in one or two DPI-scaled columns, and handles the form's mouse, closing and menu events.
 * ResizeContent walks the shared option, checkBox, label1, control, label2 and stringArray arrays
 * in index order, placing each option below the previous one or on the same row as it. OnMouseMove
 * and toolTipTimer_Tick work together to show tooltips for disabled check boxes. OnFormClosing
 * uses DialogResult, set by the button and menu handlers, to decide whether to emit the initial
 * command text. The Edit menu handlers all act on the innermost focused TextBox.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using PMCommandTool;

namespace PMCommandTool
{
	public partial class PMCommandToolForm : Form
	{
		/// <summary>
		/// Positions every option control for the current client size and DPI. Before the form is
		/// created it sets full locations and sizes; afterwards it only moves controls horizontally
		/// and changes their widths. Exceptions are reported in a message box rather than
		/// propagated.
		/// </summary>
		private void ResizeContent()
		{
			try
			{
				if (nColumns > 0)
				{
					if (ClientSize.Width > 0)
					{
						if (ClientSize.Height > 0)
						{
							// Once the form exists only Left and Width are changed, so vertical
							// placement chosen at creation is kept on later resizes.
							bool init = Created;
							// At a non-96 DPI only widths are set on the first layout, leaving the
							// heights the controls already have.
							bool dpichanged = ((dpiXa != 96) || (dpiYa != 96));
							int dpiX = dpiXa;
							int dpiY = dpiYa;
							// Design sizes are given in 96-DPI pixels and scaled to the current
							// DPI before use.
							int height = ScaleForDpi(dpiY, 28);
							int leftskip = ScaleForDpi(dpiX, 12);
							int checkboxheight = ScaleForDpi(dpiY, 17);
							int fileboxheight = ScaleForDpi(dpiY, 21);
							int numericuddheight = ScaleForDpi(dpiY, 20);
							int comboboxheight = ScaleForDpi(dpiY, 20);
							int horizontalSeparatorHeight = ScaleForDpi(dpiX, 1);
							int textskip = ScaleForDpi(dpiX, 28);
							int labelskip = ScaleForDpi(dpiX, 18);
							int nUVControlArrows = ScaleForDpi(dpiX, 90);
							int nCWCCW = ScaleForDpi(dpiX, 72);
							int nTotalJobsCurrentJob = ScaleForDpi(dpiX, 72);
							int banksMinControlMin = ScaleForDpi(dpiX, 48);
							int nColumn = 0;
							int nColumnStart = 0;
							// nOption counts down from nOptions, so nOptions - nOption is the
							// array index counting up from 0.
							int nOption = nOptions;
							int nRow;
							int nLeft = ClientSize.Width;
							if (nColumns > 1 && separatorPictureBox != null)
							{
								// Column width: for example a client width of 801 with two columns
								// and a 1-pixel separator gives (801 - 1) / 2 = 400, which is also
								// the separator's X position.
								nLeft = (ClientSize.Width - horizontalSeparatorHeight * (nColumns - 1)) / nColumns;
								if (init)
									separatorPictureBox.Left = nLeft;
								else
								{
									if (operationMode == OperationMode.DialogBox)
									{
										// Separator starts 9 scaled pixels down and spans all rows
										// plus 6 pixels; the horizontal separator and label go
										// below it, offset by its top margin again.
										separatorPictureBox.Location = new Point(nLeft, ScaleForDpi(dpiY, 9));
										separatorPictureBox.Size = new Size(horizontalSeparatorHeight, (height * nRows) + ScaleForDpi(dpiY, 6));
										if (separatorPictureBoxH != null)
										{
											separatorPictureBoxH.Location = new Point(0, (separatorPictureBox.Top * 2) + separatorPictureBox.Height);
											separatorPictureBoxH.Size = new Size(ClientSize.Width, horizontalSeparatorHeight);
										}
										if (separatorLabel != null)
											separatorLabel.Location = new Point(0, (separatorPictureBox.Top * 2) + separatorPictureBox.Height);
									}
									else
									{
										// Outside dialog-box mode the options start below the
										// commands text box, so the separator is shifted down by
										// that box's bottom edge.
										separatorPictureBox.Location = new Point(nLeft, ScaleForDpi(dpiY, 9) + pmCommandsTextBox.Location.Y + pmCommandsTextBox.Size.Height);
										separatorPictureBox.Size = new Size(horizontalSeparatorHeight, (height * nRows) + ScaleForDpi(dpiY, 6));
									}
								}
							}
							// Each pass of this loop fills one column; when more options remain
							// after a pass, the next pass starts the second column.
							while (nOption > 0)
							{
								// top starts one row above the first row because it is advanced
								// before each option is placed.
								int top = ((operationMode == OperationMode.DialogBox) ? ScaleForDpi(dpiY, 16) : (pmCommandsTextBox.Location.Y + pmCommandsTextBox.Size.Height + ScaleForDpi(dpiY, 16))) - height;
								// A column ends after nRows rows, when options run out, or, in a
								// multi-column layout, when the first column reaches the UVControl
								// option, which therefore always starts the second column.
								for (nRow = 0;
									nOption > 0 && nRow < nRows &&
										(nColumns < 2 || nColumn != 0 || option[nOptions - nOption] != Option.UVControl);
									nOption--)
								{
									// Right-hand UV control options and CurrentJobNumber share the
									// row of the option before them, so they neither advance top
									// nor use up a row.
									switch (option[nOptions - nOption])
									{
										case Option.UVControlR1CW:
										case Option.UVControlR2CW:
										case Option.UVControlR3CW:
										case Option.UVControlR4CW:
										case Option.UVControlR5CW:
										case Option.UVControlR6CW:
										case Option.UVControlR1CCW:
										case Option.UVControlR2CCW:
										case Option.UVControlR3CCW:
										case Option.UVControlR4CCW:
										case Option.UVControlR5CCW:
										case Option.UVControlR6CCW:
										case Option.CurrentJobNumber:
											break;
										default:
											top += height;
											nRow++;
											break;
									}
									if (checkBox[nOptions - nOption] != null)
									{
										if (init)
										{
											// Keeps check boxes aligned with the first check box's
											// X, offset by the column start.
											checkBox[nOptions - nOption].Left = nColumnStart + ((checkBox[0] != null) ? checkBox[0].Location.X : 0);
											checkBox[nOptions - nOption].Width = checkBox_Size_Width[nColumn];
										}
										else if (dpichanged)
										{
											checkBox[nOptions - nOption].Location = new Point(nColumnStart + leftskip, top);
											checkBox[nOptions - nOption].Width = checkBox_Size_Width[nColumn];
										}
										else
										{
											checkBox[nOptions - nOption].Location = new Point(nColumnStart + leftskip, top);
											checkBox[nOptions - nOption].Size = new Size(checkBox_Size_Width[nColumn], checkboxheight);
										}
									}
									// A three-part string whose middle part is "..." marks a row
									// laid out as label1, control, label2 instead of check box and
									// control.
									if (stringArray[nOptions - nOption] != null && stringArray[nOptions - nOption].Length == 3 && string.Compare(stringArray[nOptions - nOption][1], "...", true) == 0)
									{
										int move;
										int size;
										if (label1[nOptions - nOption] != null)
										{
											switch (option[nOptions - nOption])
											{
												case Option.UVControlMin:
												case Option.UVControlL2CW:
												case Option.UVControlL3CW:
												case Option.UVControlL4CW:
												case Option.UVControlL5CW:
												case Option.UVControlL6CW:
												case Option.UVControlL1CCW:
												case Option.UVControlL2CCW:
												case Option.UVControlL3CCW:
												case Option.UVControlL4CCW:
												case Option.UVControlL5CCW:
												case Option.UVControlL6CCW:
													// Left-hand labels are right-aligned within a
													// label1L_Size_Width area so their controls line up.
													move = nColumnStart + textskip + label1L_Size_Width - label1[nOptions - nOption].PreferredWidth;
													break;
												case Option.UVControlR1CW:
												case Option.UVControlR2CW:
												case Option.UVControlR3CW:
												case Option.UVControlR4CW:
												case Option.UVControlR5CW:
												case Option.UVControlR6CW:
												case Option.UVControlR1CCW:
												case Option.UVControlR2CCW:
												case Option.UVControlR3CCW:
												case Option.UVControlR4CCW:
												case Option.UVControlR5CCW:
												case Option.UVControlR6CCW:
													// Right-hand labels are right-aligned within a
													// second label area placed after the left control
													// and a gap.
													move = nColumnStart + textskip + label1L_Size_Width + ScaleForDpi(dpiX, 3) + nCWCCW + labelskip + label1R_Size_Width - label1[nOptions - nOption].PreferredWidth;
													break;
												case Option.TotalNumberOfJobs:
													move = nColumnStart + textskip;
													break;
												case Option.CurrentJobNumber:
													// CurrentJobNumber sits after the previous option's
													// check box or label on the same row, leaving room
													// for that option's control.
													if (nOptions - nOption > 0)
													{
														if (checkBox[nOptions - nOption - 1] != null)
															move = checkBox[nOptions - nOption - 1].Location.X + checkBox[nOptions - nOption - 1].PreferredSize.Width + nTotalJobsCurrentJob + ScaleForDpi(dpiX, 15);
														else if (label1[nOptions - nOption - 1] != null)
															move = label1[nOptions - nOption - 1].Location.X + label1[nOptions - nOption - 1].PreferredSize.Width + nTotalJobsCurrentJob + ScaleForDpi(dpiX, 15);
														else
															move = nColumnStart + textskip + label1L_Size_Width + nTotalJobsCurrentJob + ScaleForDpi(dpiX, 15);
													}
													else
														move = nColumnStart + textskip;
													break;
												default:
													move = nColumnStart + textskip;
													break;
											}
											if (init)
												label1[nOptions - nOption].Left = move;
											else
											{
												label1[nOptions - nOption].Location = new Point(move, top + ScaleForDpi(dpiY, 2));
												label1[nOptions - nOption].Size = label1[nOptions - nOption].PreferredSize;
											}
										}
										// Chooses the input control's X and width for the row from
										// the same option groups as the label.
										switch (option[nOptions - nOption])
										{
											case Option.UVControlMin:
											case Option.UVControlL2CW:
											case Option.UVControlL3CW:
											case Option.UVControlL4CW:
											case Option.UVControlL5CW:
											case Option.UVControlL6CW:
											case Option.UVControlL1CCW:
											case Option.UVControlL2CCW:
											case Option.UVControlL3CCW:
											case Option.UVControlL4CCW:
											case Option.UVControlL5CCW:
											case Option.UVControlL6CCW:
												move = nColumnStart + textskip + label1L_Size_Width + ScaleForDpi(dpiX, 3);
												size = nUVControlArrows;
												break;
											case Option.UVControlR1CW:
											case Option.UVControlR2CW:
											case Option.UVControlR3CW:
											case Option.UVControlR4CW:
											case Option.UVControlR5CW:
											case Option.UVControlR6CW:
											case Option.UVControlR1CCW:
											case Option.UVControlR2CCW:
											case Option.UVControlR3CCW:
											case Option.UVControlR4CCW:
											case Option.UVControlR5CCW:
											case Option.UVControlR6CCW:
												move = nColumnStart + textskip + label1L_Size_Width + nCWCCW + labelskip + label1R_Size_Width + ScaleForDpi(dpiX, 6);
												size = nCWCCW;
												// The left-hand partner control on this row is reset
												// to the CW/CCW width so both controls match.
												control[nOptions - nOption - 1].Width = size;
												break;
											case Option.TotalNumberOfJobs:
												if (checkBox[nOptions - nOption] != null)
													move = checkBox[nOptions - nOption].Location.X + checkBox[nOptions - nOption].PreferredSize.Width + ScaleForDpi(dpiX, 3);
												else if (label1[nOptions - nOption] != null)
													move = label1[nOptions - nOption].Location.X + label1[nOptions - nOption].PreferredSize.Width + ScaleForDpi(dpiX, 3);
												else
													move = nColumnStart + textskip + label1L_Size_Width + ScaleForDpi(dpiX, 3);
												size = nTotalJobsCurrentJob;
												break;
											case Option.CurrentJobNumber:
												move = label1[nOptions - nOption].Location.X + label1[nOptions - nOption].PreferredWidth + ScaleForDpi(dpiX, 3);
												size = nTotalJobsCurrentJob;
												break;
											default:
												// Uses the wider of the check box's preferred width
												// and the column's stored width, so controls in a
												// column line up.
												int w = checkBox[nOptions - nOption].PreferredSize.Width;
												if (w < checkBox_Size_Width[nColumn])
													w = checkBox_Size_Width[nColumn];
												move = checkBox[nOptions - nOption].Location.X + w + ScaleForDpi(dpiX, 3);
												size = nUVControlArrows;
												break;
										}
										if (init)
										{
											control[nOptions - nOption].Left = move;
											control[nOptions - nOption].Width = size;
										}
										else if (dpichanged)
										{
											control[nOptions - nOption].Location = new Point(move, top);
											control[nOptions - nOption].Width = size;
										}
										else
										{
											control[nOptions - nOption].Location = new Point(move, top);
											control[nOptions - nOption].Size = new Size(size, numericuddheight);
										}
										if (label2[nOptions - nOption] != null)
										{
											// The trailing label starts just after the control
											// and, on first layout, extends to 12 scaled pixels
											// short of the column's right edge.
											move = control[nOptions - nOption].Location.X + size + ScaleForDpi(dpiX, 3);
											if (init)
												label2[nOptions - nOption].Left = move;
											else
											{
												label2[nOptions - nOption].Location = new Point(move, top + ScaleForDpi(dpiY, 2));
												label2[nOptions - nOption].Size = new Size(nLeft - move - ScaleForDpi(dpiX, 12), label2[nOptions - nOption].PreferredHeight);
											}
											switch (option[nOptions - nOption])
											{
												case Option.UVControlR1CW:
												case Option.UVControlR2CW:
												case Option.UVControlR3CW:
												case Option.UVControlR4CW:
												case Option.UVControlR5CW:
												case Option.UVControlR6CW:
												case Option.UVControlR1CCW:
												case Option.UVControlR2CCW:
												case Option.UVControlR3CCW:
												case Option.UVControlR4CCW:
												case Option.UVControlR5CCW:
												case Option.UVControlR6CCW:
												case Option.CurrentJobNumber:
													// When the trailing label on a shared row would
													// overflow the column, both controls are shrunk and
													// the row's later parts shifted left.
													if (nOptions - nOption > 0)
													{
														if (nLeft < move + ScaleForDpi(dpiX, 12) + label2[nOptions - nOption].PreferredSize.Width)
														{
															// Example: nLeft 400, move 300, gap 12, label width
															// 120 gives an overflow of 32; a control width of 72
															// becomes 72 - (33 / 2) = 56, never below
															// banksMinControlMin.
															size = move + ScaleForDpi(dpiX, 12) + label2[nOptions - nOption].PreferredSize.Width - nLeft;
															size = control[nOptions - nOption].Size.Width - ((size + 1) / 2);
															if (size < banksMinControlMin)
																size = banksMinControlMin;
															control[nOptions - nOption - 1].Width = size;
															move = control[nOptions - nOption - 1].Location.X + size + ScaleForDpi(dpiX, 12);
															label1[nOptions - nOption].Left = move;
															move = move + label1[nOptions - nOption].Width + ScaleForDpi(dpiX, 3);
															control[nOptions - nOption].Left = move;
															// Parts that no longer fit at all get zero width
															// instead of a negative one.
															control[nOptions - nOption].Width = (nLeft > move + size + ScaleForDpi(dpiX, 12)) ? size : 0;
															move = move + size + ScaleForDpi(dpiX, 3);
															label2[nOptions - nOption].Left = move;
															label2[nOptions - nOption].Width = (nLeft > move + ScaleForDpi(dpiX, 12) ? (nLeft - move - ScaleForDpi(dpiX, 12)) : 0);
														}
													}
													break;
											}
										}
									}
									else if (option[nOptions - nOption] == Option.FileName || option[nOptions - nOption] == Option.UserName)
									{
										// File and user name fields follow the check box and
										// stretch to the column's right edge, raised 2 pixels to
										// align with the check box text.
										int w = checkBox[nOptions - nOption].PreferredSize.Width;
										if (w < checkBox_Size_Width[nColumn])
											w = checkBox_Size_Width[nColumn];
										int move = checkBox[nOptions - nOption].Location.X + w + ScaleForDpi(dpiX, 3);
										if (init)
										{
											control[nOptions - nOption].Left = move;
											control[nOptions - nOption].Width = nLeft - move - ((checkBox[0] != null) ? checkBox[0].Location.X : 0);
										}
										else if (dpichanged)
										{
											control[nOptions - nOption].Location = new Point(move, top - ScaleForDpi(dpiY, 2));
											control[nOptions - nOption].Width = nLeft - move - ((checkBox[0] != null) ? checkBox[0].Location.X : 0);
										}
										else
										{
											control[nOptions - nOption].Location = new Point(move, top - ScaleForDpi(dpiY, 2));
											control[nOptions - nOption].Size = new Size(nLeft - move - ScaleForDpi(dpiX, 12), numericuddheight);
										}
									}
									else if (control[nOptions - nOption] != null)
									{
										// Any other control follows the same placement as the file
										// name field but uses the file box height on first layout.
										int w = checkBox[nOptions - nOption].PreferredSize.Width;
										if (w < checkBox_Size_Width[nColumn])
											w = checkBox_Size_Width[nColumn];
										int move = checkBox[nOptions - nOption].Location.X + w + ScaleForDpi(dpiX, 3);
										if (init)
										{
											control[nOptions - nOption].Left = move;
											control[nOptions - nOption].Width = nLeft - move - ((checkBox[0] != null) ? checkBox[0].Location.X : 0);
										}
										else if (dpichanged)
										{
											control[nOptions - nOption].Location = new Point(move, top - ScaleForDpi(dpiY, 2));
											control[nOptions - nOption].Width = nLeft - move - ((checkBox[0] != null) ? checkBox[0].Location.X : 0);
										}
										else
										{
											control[nOptions - nOption].Location = new Point(move, top - ScaleForDpi(dpiY, 2));
											control[nOptions - nOption].Size = new Size(nLeft - move - ScaleForDpi(dpiX, 12), fileboxheight);
										}
									}
								}
								if (nColumns > 1)
								{
									// The second column starts just right of the middle of the
									// client area, and its right edge becomes the client width.
									nColumnStart = (ClientSize.Width + separatorPictureBox.Width) / 2;
									nLeft = ClientSize.Width;
									nColumn++;
								}
							}
							// A single-column layout sets nColumns to 0, so every later call skips
							// layout at the top and the positions from this call stay.
							if (nColumns == 1)
								nColumns = 0;
						}
					}
				}
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Base handling runs first so ClientSize is current when the content is laid out.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			try
			{
				base.OnResize(e);
				ResizeContent();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			try
			{
				base.OnMouseMove(e);
				int dpiX = dpiXa;
				// Uses the ToolTip's non-public window handle to set a maximum tip width of 300
				// scaled pixels, so long tips wrap.
				if (typeof(ToolTip).GetProperty("Handle", BindingFlags.Instance | BindingFlags.NonPublic) != null)
				{
					IntPtr handle = (IntPtr)typeof(ToolTip).InvokeMember("Handle",
						BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty,
						null, toolTip, null);
					Win32.SendMessage(handle, Win32.TTM_SETMAXTIPWIDTH, 0, ScaleForDpi(dpiX, 300));
				}
				// Disabled controls take no mouse input, so the form finds the child under the
				// pointer itself to drive their tooltips.
				Control toolTipControl2 = GetChildAtPoint(e.Location);
				if (toolTipControl == null)
				{
					if (toolTipControl2 != null && toolTipControl2 is CheckBox && !toolTipControl2.Enabled && !string.IsNullOrEmpty(toolTip.GetToolTip(toolTipControl2)))
					{
						toolTipControl = toolTipControl2;
						toolTipLocation = e.Location;
						toolTipStartTime = DateTime.Now;
						// The timer delays the tip; toolTipTimer_Tick shows it for the recorded
						// control and position.
						toolTipTimer.Start();
					}
				}
				else if (toolTipControl == toolTipControl2)
					toolTipLocation = e.Location;
				else if ((DateTime.Now - toolTipStartTime).TotalMilliseconds > 100)
				{
					// Leaving the control more than 100 ms after tracking began cancels a pending
					// tip and hides a shown one.
					toolTipTimer.Stop();
					toolTip.Hide(toolTipControl);
					toolTipControl = null;
				}
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void toolTipTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// Stopping first makes each tracked hover show the tip at most once.
				toolTipTimer.Stop();
				Control t = toolTipControl;
				if (t != null)
				{
					string tooltiptext = toolTip.GetToolTip(t);
					if (!string.IsNullOrEmpty(tooltiptext))
					{
						int dpiY = dpiYa;
						// The tracked location is in form coordinates; subtracting the control's
						// location gives control coordinates, and the tip appears 18 scaled pixels
						// below the pointer.
						toolTip.Show(tooltiptext, t, toolTipLocation.X - t.Location.X, toolTipLocation.Y - t.Location.Y + ScaleForDpi(dpiY, 18), toolTip.AutoPopDelay);
					}
				}
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			try
			{
				base.OnFormClosing(e);
				// In dialog-box mode any close other than OK echoes the initial commands
				// unchanged, so the caller receives the original text.
				if (operationMode == OperationMode.DialogBox && DialogResult != DialogResult.OK && !string.IsNullOrEmpty(pmCommandsInitial))
				{
					string pmCommandsText = pmCommandsInitial;
					if (!string.IsNullOrEmpty(outFileName))
						File.WriteAllText(outFileName, pmCommandsText);
					else
					{
						// Without an output file the text goes to the parent process's console; if
						// attaching fails, the system message and error code are thrown and shown
						// by the catch below.
						if (!Win32.AttachConsole(Win32.ATTACH_PARENT_PROCESS))
						{
							int errorCode = Marshal.GetLastWin32Error();

							StringBuilder sb = new StringBuilder(256);
							Win32.FormatMessage(
								Win32.FORMAT_MESSAGE_FROM_SYSTEM | Win32.FORMAT_MESSAGE_IGNORE_INSERTS,
								IntPtr.Zero,
								(uint)errorCode,
								0,
								sb,
								(uint)sb.Capacity,
								IntPtr.Zero
							);

							throw new Exception(sb.ToString() + " (" + errorCode.ToString() + ")");
						}
						// Standard output is rebound with AutoFlush so the text is written before
						// the console is released.
						Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
						Console.Write(pmCommandsText);
						Win32.FreeConsole();
					}
				}
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			try
			{
				// The text box is updated before DialogResult is set to OK, which makes
				// OnFormClosing skip echoing the initial text.
				UpdatePMCommandsTextBox();
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				// A Cancel result makes OnFormClosing echo the initial commands in dialog-box
				// mode.
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// The using block disposes the about box once its modal display ends.
				using (AboutBox aboutBox = new AboutBox())
				{
					aboutBox.ShowDialog();
				}
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				TextBox textBox = null;
				// Follows ActiveControl through nested containers to the innermost focused
				// control.
				Control control = ActiveControl;
				while (control is ContainerControl)
					control = ((ContainerControl)control).ActiveControl;
				if (control is TextBox)
					textBox = control as TextBox;
				else if (control is NumericUpDown)
				{
					// For a NumericUpDown, its first TextBox child is used as the editable text.
					foreach (Control control2 in (control as NumericUpDown).Controls)
					{
						if (control2 is TextBox)
						{
							textBox = control2 as TextBox;
							break;
						}
					}
				}
				if (textBox != null && textBox.SelectionLength > 0)
					textBox.Copy();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void cutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				TextBox textBox = null;
				Control control = ActiveControl;
				while (control is ContainerControl)
					control = ((ContainerControl)control).ActiveControl;
				if (control is TextBox)
					textBox = control as TextBox;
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
				// Cut proceeds only when some text is selected.
				if (textBox != null && textBox.SelectedText != "")
					textBox.Cut();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				TextBox textBox = null;
				Control control = ActiveControl;
				while (control is ContainerControl)
					control = ((ContainerControl)control).ActiveControl;
				if (control is TextBox)
					textBox = control as TextBox;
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
				// Removes the selection by rebuilding Text rather than using the clipboard; for
				// example "abcdef" with start 2 and length 2 becomes "ab" + "ef" = "abef".
				if (textBox != null && textBox.SelectionLength > 0)
				{
					if (textBox.SelectionStart > 0)
					{
						if (textBox.SelectionStart + textBox.SelectionLength < textBox.Text.Length)
							textBox.Text = textBox.Text.Substring(0, textBox.SelectionStart) + textBox.Text.Substring(textBox.SelectionStart + textBox.SelectionLength);
						else
							textBox.Text = textBox.Text.Substring(0, textBox.SelectionStart);
					}
					else if (textBox.SelectionLength < textBox.Text.Length)
						textBox.Text = textBox.Text.Substring(textBox.SelectionLength);
					else
						textBox.Clear();
				}
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void editToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
		{
			try
			{
				TextBox textBox = null;
				Control control = ActiveControl;
				while (control is ContainerControl)
					control = ((ContainerControl)control).ActiveControl;
				if (control is TextBox)
					textBox = control as TextBox;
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
				// Menu items are enabled from the state of the focused text; with no text box all
				// of them are disabled.
				undoToolStripMenuItem.Enabled = (textBox != null && textBox.CanUndo);
				cutToolStripMenuItem.Enabled = (textBox != null && textBox.SelectedText != "");
				copyToolStripMenuItem.Enabled = (textBox != null && textBox.SelectionLength > 0);
				// Paste is offered only when the clipboard holds text in the Text format.
				pasteToolStripMenuItem.Enabled = (textBox != null && Clipboard.GetDataObject()?.GetDataPresent(DataFormats.Text) == true);
				deleteToolStripMenuItem.Enabled = (textBox != null && textBox.SelectionLength > 0);
				// Select All is disabled when everything is already selected, including when the
				// text is empty.
				selectAllToolStripMenuItem.Enabled = (textBox != null && textBox.SelectionLength < textBox.Text.Length);
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void exitToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				// Exit behaves like Cancel, including the dialog-box echo in OnFormClosing.
				DialogResult = DialogResult.Cancel;
				Close();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
		{
			try
			{
				TextBox textBox = null;
				Control control = ActiveControl;
				while (control is ContainerControl)
					control = ((ContainerControl)control).ActiveControl;
				if (control is TextBox)
					textBox = control as TextBox;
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
				// Paste runs only when the clipboard holds text.
				if (textBox != null && Clipboard.ContainsText())
					textBox.Paste();
			}
			catch (Exception excp)
			{
				MessageBox.Show(excp.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
