/*
 * Works out and caches the application's product name, its title and the path of a per-user INI
 * settings file, and wraps the Win32 profile functions that read and write that file.
 * AssemblyProduct and AssemblyTitle each try assembly attributes first and then fall back, keeping
 * the first result in a static field. IniFileName builds on AssemblyProduct. On first access it
 * may move an older file into place, rewrites an existing file as UTF-16 or creates a new one, and
 * caches the path. Each profile helper reads IniFileName, so the first profile call triggers that
 * setup. UILanguage is taken from application settings unless it has been set, and
 * SetUILanguageToCurrentThread applies it to the calling thread.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using System.Reflection;

namespace PMCommandTool
{
    class MainController
    {
        #region Special Folders
        public static string AssemblyProduct
        {
            get
            {
                // The fallbacks below never leave the field null, so the reflection lookup runs
                // only on the first call.
                if (assemblyProduct == null)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        assemblyProduct = ((AssemblyProductAttribute)attributes[0]).Product;
                    }
                    if (string.IsNullOrEmpty(assemblyProduct))
                        assemblyProduct = Application.ProductName;
                    if (string.IsNullOrEmpty(assemblyProduct))//Application.ProductName が空になることがあるので
                        assemblyProduct = Path.GetFileNameWithoutExtension(assembly.CodeBase);
                    if (assemblyProduct == null)
                        assemblyProduct = "";
                }
                return assemblyProduct;
            }
        }
        /// <summary>
        /// Null means the value has not been computed yet. Once set, it is never recomputed.
        /// </summary>
        static string assemblyProduct = null;

        public static string AssemblyTitle
        {
            get
            {
                // Same caching as AssemblyProduct, except there is no Application.ProductName step
                // before the file-name fallback.
                if (assemblyTitle == null)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                    if (attributes != null && attributes.Length > 0)
                    {
                        assemblyTitle = ((AssemblyTitleAttribute)attributes[0]).Title;
                    }
                    if (string.IsNullOrEmpty(assemblyTitle))
                        assemblyTitle = Path.GetFileNameWithoutExtension(assembly.CodeBase);
                    if (assemblyTitle == null)
                        assemblyTitle = "";
                }
                return assemblyTitle;
            }
        }
        static string assemblyTitle = null;

        public static string IniFileName
        {
            get
            {
                try
                {
                    // The path and the file preparation are worked out once. Later calls return
                    // the cached path without checking the file again.
                    if (iniFileName == null)
                    {
                        // UserAppDataPath ends in a version folder, so a path such as
                        // ...\Product\1.1 yields ...\Product\1.1\Product.ini.
                        iniFileName = Path.Combine(Application.UserAppDataPath, AssemblyProduct + ".ini");
                        if (iniFileName != null && iniFileName.Length > 0)
                        {
                            try
                            {
                                // Taking the parent of UserAppDataPath swaps the version folder
                                // for "1.0". Any exception here, including a ProductVersion that
                                // float.Parse rejects, is swallowed so that the encoding step
                                // still runs.
                                if (!File.Exists(iniFileName) && float.Parse(Application.ProductVersion) > (float)1.0)
                                {
                                    string iniFileName1_0 = Path.Combine(Path.Combine(Path.GetDirectoryName(Application.UserAppDataPath), "1.0"), AssemblyProduct + ".ini");
                                    if (File.Exists(iniFileName1_0))
                                    {
                                        File.Move(iniFileName1_0, iniFileName);
                                        // Directory.Delete without the recursive flag removes the
                                        // old version folder only if it is now empty. Otherwise it
                                        // throws into the empty catch.
                                        Directory.Delete(Path.GetDirectoryName(iniFileName1_0));
                                    }
                                }
                            }
                            catch (Exception) { }
                            if (File.Exists(iniFileName))
                            {
                                using (StreamReader sr = new StreamReader(iniFileName, Encoding.Default, true))
                                {
                                    // Peek forces the reader to inspect the byte order mark, so
                                    // CurrentEncoding reflects the file and not just the
                                    // Encoding.Default guess.
                                    sr.Peek();
                                    // A file that is not detected as UTF-16 little-endian is
                                    // copied through a temp file written with Encoding.Unicode,
                                    // which emits that byte order mark. The temp file then
                                    // replaces the original.
                                    if (!sr.CurrentEncoding.Equals(Encoding.Unicode))
                                    {
                                        string tmpFileName = Path.GetTempFileName();
                                        using (StreamWriter sw = new StreamWriter(tmpFileName, false, Encoding.Unicode))
                                        {
                                            sw.Write(sr.ReadToEnd());
                                        }
                                        // The reader must release the file before File.Delete can
                                        // remove it. The using block's own Dispose afterwards does
                                        // nothing more.
                                        sr.Dispose();
                                        File.Delete(iniFileName);
                                        File.Move(tmpFileName, iniFileName);
                                    }
                                }
                            }
                            else
                            {
                                // A missing file is created as UTF-16 with a single section header
                                // named after the product, e.g. "[Tool]".
                                using (StreamWriter sw = new StreamWriter(iniFileName, false, Encoding.Unicode))
                                {
                                    sw.WriteLine("[" + AssemblyProduct + "]");
                                }
                            }
                        }
                    }
                }
                catch (Exception) { }
                finally
                {
                    // After any failure the empty string is cached, so later calls neither retry
                    // nor return null.
                    if(iniFileName == null)
                        iniFileName = "";
                }
                return iniFileName;
            }
        }
        static string iniFileName = null;
        #endregion

        #region UI Language
        public static UILanguage UILanguage
        {
            get
            {
                // Unknown acts as a "not loaded" marker. The setting is compared
                // case-insensitively, and any value other than English or Japanese maps to
                // Default.
                if (uiLanguage == PMCommandTool.UILanguage.Unknown)
                {
                    string str = Properties.Settings.Default.UILanguage;
                    uiLanguage = (String.Compare(str, "English", true) == 0) ? PMCommandTool.UILanguage.English
                        : ((String.Compare(str, "Japanese", true) == 0) ? PMCommandTool.UILanguage.Japanese : PMCommandTool.UILanguage.Default);
                }
                return uiLanguage;
            }
            set
            {
                // Only changes the cached value. The application setting is left untouched.
                uiLanguage = value;
            }
        }
        static UILanguage uiLanguage = UILanguage.Unknown;
        #endregion

        #region params
        /// <summary>
        /// The Win32 call returns the number of characters copied, so a missing key or an empty
        /// value gives false. Only "True", "Yes" or "1", in any case, give true. Values longer than
        /// the 256-character buffer are cut off.
        /// </summary>
        public static bool GetPrivateProfileBool(string lpAppName, string lpKeyName)
        {
            StringBuilder sbtmp = new StringBuilder(256);
            return (Win32.GetPrivateProfileString(lpAppName, lpKeyName, "", sbtmp, (uint)sbtmp.Capacity, IniFileName) > 0)
                && (String.Compare(sbtmp.ToString(), "True", true) == 0 || String.Compare(sbtmp.ToString(), "Yes", true) == 0 || String.Compare(sbtmp.ToString(), "1", true) == 0);
        }

        public static string GetPrivateProfileString(string lpAppName, string lpKeyName)
        {
            StringBuilder sbtmp = new StringBuilder(256);
            // A missing key and an empty value both come back as "".
            if (Win32.GetPrivateProfileString(lpAppName, lpKeyName, "", sbtmp, (uint)sbtmp.Capacity, IniFileName) > 0)
                return sbtmp.ToString();
            return "";
        }

        public static bool WritePrivateProfileBool(string lpAppName, string lpKeyName, bool flag)
        {
            return (Win32.WritePrivateProfileString(lpAppName, lpKeyName, flag ? "True" : "False", IniFileName) == 1);
        }

        public static bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString)
        {
            // Null is passed for an empty or null value, which makes the Win32 call delete the key
            // instead of writing an empty entry.
            return (Win32.WritePrivateProfileString(lpAppName, lpKeyName, String.IsNullOrEmpty(lpString) ? null : lpString, IniFileName) == 1);
        }
        #endregion

        /// <summary>
        /// Default leaves both cultures as they are. The setting applies only to the calling
        /// thread, so each thread that shows localized text must call this.
        /// </summary>
        public static void SetUILanguageToCurrentThread()
        {
            if (MainController.UILanguage == UILanguage.English)
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            }
            else if (MainController.UILanguage == UILanguage.Japanese)
            {
                Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("ja-JP");
            }
        }
    }
}
