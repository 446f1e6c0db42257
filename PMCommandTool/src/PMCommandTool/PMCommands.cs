/*
 * Runs an external "pm-commands" helper with a command line and returns its trimmed text output.
 * GetString first looks for a native library beside the executable and calls its pm_commands
 * export through the P/Invoke declaration that matches where the file was found. If no library
 * exists or its output may have been cut short, GetString launches pm-commands.exe instead and
 * reads its standard output. Exceptions on either path are shown in an error message box, and the
 * result stays null unless output had already been read. GetStringArray builds on GetString by
 * splitting the output into trimmed, non-empty lines.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;

namespace PMCommandTool
{
    class PMCommands
    {
        /// <summary>
        /// DllImport binds to the file name given in its attribute. That is why each library
        /// location has its own declaration of the same export, chosen through DLLID.
        /// </summary>
        [DllImport("pm-commands.dll", EntryPoint = "pm_commands", CharSet = CharSet.Unicode)]
        static extern int pm_commands(string programName, string arguments, StringBuilder outputBuf, int outputBufCapacity, StringBuilder errorBuf, int errorBufCapacity);
        [DllImport("pm-commands32.dll", EntryPoint = "pm_commands", CharSet = CharSet.Unicode)]
        static extern int pm_commands_32(string programName, string arguments, StringBuilder outputBuf, int outputBufCapacity, StringBuilder errorBuf, int errorBufCapacity);
        [DllImport("pm-commands64.dll", EntryPoint = "pm_commands", CharSet = CharSet.Unicode)]
        static extern int pm_commands_64(string programName, string arguments, StringBuilder outputBuf, int outputBufCapacity, StringBuilder errorBuf, int errorBufCapacity);
        [DllImport(@"bin\pm-commands.dll", EntryPoint = "pm_commands", CharSet = CharSet.Unicode)]
        static extern int pm_commands_bin(string programName, string arguments, StringBuilder outputBuf, int outputBufCapacity, StringBuilder errorBuf, int errorBufCapacity);
        [DllImport(@"bin\pm-commands32.dll", EntryPoint = "pm_commands", CharSet = CharSet.Unicode)]
        static extern int pm_commands_bin_32(string programName, string arguments, StringBuilder outputBuf, int outputBufCapacity, StringBuilder errorBuf, int errorBufCapacity);
        [DllImport(@"bin\pm-commands64.dll", EntryPoint = "pm_commands", CharSet = CharSet.Unicode)]
        static extern int pm_commands_bin_64(string programName, string arguments, StringBuilder outputBuf, int outputBufCapacity, StringBuilder errorBuf, int errorBufCapacity);

        /// <summary>
        /// Returns null for blank arguments or when an exception is caught. A null argument throws
        /// at Trim and is reported in the same way as any other error.
        /// </summary>
        public static string GetString(string arguments)
        {
            string ret = null;
            try
            {
                arguments = arguments.Trim();
                if (!String.IsNullOrEmpty(arguments))
                {
                    string path;
                    DLLID dllid;//以下 p/invoke で win mode によるプロセス間通信でシリアライズできない問題を回避するため
                    // IntPtr.Size is 8 in a 64-bit process and 4 in a 32-bit one, so the library
                    // that matches the process bitness is tried first.
                    if (IntPtr.Size == 8)//64bit
                    {
                        path = Path.Combine(Application.StartupPath, "pm-commands64.dll");
                        dllid = DLLID.Default64;
                    }
                    else//32bit
                    {
                        path = Path.Combine(Application.StartupPath, "pm-commands32.dll");
                        dllid = DLLID.Default32;
                    }
                    if (!File.Exists(path))
                    {
                        path = Path.Combine(Application.StartupPath, "pm-commands.dll");
                        dllid = DLLID.Default;
                    }
                    if (!File.Exists(path))//普通はない
                    {
                        // The search order is the bitness-specific library, then pm-commands.dll,
                        // then the same two names under the bin folder.
                        if (IntPtr.Size == 8)//64bit
                        {
                            path = Path.Combine(Application.StartupPath, @"bin\pm-commands64.dll");
                            dllid = DLLID.Bin64;
                        }
                        else //32bit
                        {
                            path = Path.Combine(Application.StartupPath, @"bin\pm-commands32.dll");
                            dllid = DLLID.Bin32;
                        }
                        if (!File.Exists(path))
                        {
                            path = Path.Combine(Application.StartupPath, @"bin\pm-commands.dll");
                            dllid = DLLID.Bin;
                        }
                    }
                    // When nothing was found, path still names the missing bin\pm-commands.dll, so
                    // this block is skipped and the executable path below runs.
                    if (File.Exists(path))
                    {
                        // Output and error buffers hold 512 characters each. The native return
                        // value and the error buffer are not read afterwards.
                        StringBuilder sb = new StringBuilder(512);
                        StringBuilder sberr = new StringBuilder(512);
                        if (dllid == DLLID.Default)
                            pm_commands(path, arguments, sb, sb.Capacity, sberr, sberr.Capacity);
                        else if(dllid == DLLID.Default32)
                            pm_commands_32(path, arguments, sb, sb.Capacity, sberr, sberr.Capacity);
                        else if(dllid == DLLID.Default64)
                            pm_commands_64(path, arguments, sb, sb.Capacity, sberr, sberr.Capacity);
                        else if(dllid == DLLID.Bin)
                            pm_commands_bin(path, arguments, sb, sb.Capacity, sberr, sberr.Capacity);
                        else if(dllid == DLLID.Bin32)
                            pm_commands_bin_32(path, arguments, sb, sb.Capacity, sberr, sberr.Capacity);
                        else if(dllid == DLLID.Bin64)
                            pm_commands_bin_64(path, arguments, sb, sb.Capacity, sberr, sberr.Capacity);
                        // Output that reaches Capacity - 1 characters is treated as possibly cut
                        // off. For example, 511 characters fails 511 < 511, so ret stays null and
                        // the executable is run to get the full text.
                        if (sb.Length < sb.Capacity - 1)
                        {
                            ret = sb.ToString().Trim();
                        }
                    }
                    // This also covers the case where no library was found at all.
                    if (ret == null)
                    {
                        using (Process p = new Process())
                        {
                            path = Path.Combine(Application.StartupPath, "pm-commands.exe");
                            if (File.Exists(path))
                            {
                                p.StartInfo.FileName = path;
                            }
                            else
                            {
                                path = Path.Combine(Application.StartupPath, @"bin\pm-commands.exe");
                                if (File.Exists(path))
                                {
                                    p.StartInfo.FileName = path;
                                }
                                else
                                {
                                    // With neither copy found, the bare name is left to the
                                    // system's executable search.
                                    p.StartInfo.FileName = "pm-commands.exe";
                                }
                            }
                            p.StartInfo.Arguments = arguments;
                            p.StartInfo.CreateNoWindow = true;
                            // Standard error is redirected and drained asynchronously by
                            // BeginErrorReadLine. Without this, the child could block on a full
                            // error pipe while standard output is being read to its end.
                            p.StartInfo.RedirectStandardError = true;
                            p.StartInfo.RedirectStandardInput = false;
                            p.StartInfo.RedirectStandardOutput = true;
                            p.StartInfo.UseShellExecute = false;
                            p.ErrorDataReceived += new DataReceivedEventHandler(HandleErrorDataReceivedEvent);
                            try
                            {
                                p.Start();
                            }
                            catch (System.ComponentModel.Win32Exception ex)
                            {
                                // Native error 2 is the Win32 "file not found" code. In that case,
                                // when the file is also absent, the error becomes a localized
                                // message naming the executable.
                                if (ex.NativeErrorCode == 2 && !File.Exists(p.StartInfo.FileName))
                                {
                                    throw new Exception(String.Format(Resources.GetLocalizedString("\"{0}\" cannot be found."), Path.GetFileName(p.StartInfo.FileName)));
                                }
                                else
                                {
                                    // Any other start failure goes to the outer catch and its
                                    // message box.
                                    throw ex;
                                }
                            }
                            p.BeginErrorReadLine();
                            // Reading all output before WaitForExit matters: the child may wait
                            // for pipe space, so waiting first could hang both processes.
                            ret = p.StandardOutput.ReadToEnd();
                            ret = ret.Trim();
                            p.WaitForExit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return ret;
        }

        /// <summary>
        /// Never returns null. The result is an empty array when there is no output or an error
        /// occurs. The first loop counts non-empty lines so the array can be sized exactly, and the
        /// second loop fills it. Trimming also removes the '\r' of CRLF endings, so "a\r\n\r\nb"
        /// gives ["a", "b"].
        /// </summary>
        public static string[] GetStringArray(string arguments)
        {
            string[] retArray = null;
            try
            {
                string retStr = GetString(arguments);
                if (!String.IsNullOrEmpty(retStr))
                {
                    string[] subs = retStr.Split('\n');
                    int subCount = 0;
                    foreach (string sub in subs)
                    {
                        if (sub.Trim() != "")
                        {
                            ++subCount;
                        }
                    }
                    if (subCount > 0)
                    {
                        retArray = new string[subCount];
                        subCount = 0;
                        foreach (string sub in subs)
                        {
                            string sub2 = sub.Trim();
                            if (sub2 != "")
                            {
                                retArray[subCount++] = sub2;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            if (retArray != null)
            {
                return retArray;
            }
            return new string[0];
        }

        /// <summary>
        /// Each line arriving on the helper's error stream is received here and not kept.
        /// </summary>
        private static void HandleErrorDataReceivedEvent(object sender, DataReceivedEventArgs e)
        {
            try
            {
                String.IsNullOrEmpty(e.Data);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resources.GetLocalizedString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Records which of the six library declarations matches the file that GetString found.
        /// </summary>
        enum DLLID : int
        {
            Default = 0,
            Default32,
            Default64,
            Bin,
            Bin32,
            Bin64,
        }
    }
}
