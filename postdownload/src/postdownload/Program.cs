/*
 * Rewrites setup.ini in the current working directory so that its language section comes from
 * setup_lang.ini. Everything from the first "[Languages]" header onward is dropped and the full
 * text of setup_lang.ini is appended in its place. If setup.ini does not exist, nothing is
 * written. Any exception is printed to the console and shown in an error dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace postdownload
{
    class Program
    {
        static void Main(string[] args)
        {
            // Paths depend on the process working directory, not on where the executable sits.
            string curpath = Directory.GetCurrentDirectory();
            string langPath = curpath + "\\setup_lang.ini";
            string productPath = curpath + "\\setup_product.ini";
            string setupINIPath = curpath + "\\setup.ini";

            // Stays empty when setup_lang.ini is missing, so setup.ini is then only truncated.
            String setuplang = "";
            String setupini = "";

            try
            {
                if (File.Exists(langPath))
                {
                    StreamReader sr = new StreamReader(langPath);
                    setuplang = sr.ReadToEnd();
                    sr.Close();
                }

                if (File.Exists(productPath))
                {
                    StreamReader sr = new StreamReader(productPath);
                    String setupproduct = sr.ReadToEnd();
                    sr.Close();
                }

                if (File.Exists(setupINIPath))
                {
                    StreamReader sr = new StreamReader(setupINIPath);
                    setupini = sr.ReadToEnd();
                    sr.Close();

                    // The header itself is cut too, so setup_lang.ini must supply it; without any
                    // header the language text is appended after the whole file.
                    int pos = setupini.IndexOf("[Languages]");
                    if(pos != -1){
                        setupini = setupini.Substring(0, pos);
                    }

                    setupini += setuplang;



                    // Overwrites setup.ini in place.
                    StreamWriter sw = new StreamWriter(setupINIPath);
                    sw.Write(setupini);
                    sw.Close();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("Handler: {0}", ex.ToString());
                MessageBox.Show(ex.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
