/*
 * Runs the postdownload program's Main by reflection in a fresh temporary folder that holds a
 * given setup.ini and setup_lang.ini, then checks the setup.ini it leaves behind. The three cases
 * show how the two files are merged at the [Languages] section.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

public class PostdownloadTests
{
    // Runs postdownload's Program.Main in a new folder holding these files (name, text; null text = no file).
    static string Run(params string[] files)
    {
        // A random folder name under the temp folder keeps runs from seeing each other's files.
        // The files come in name and text pairs, so an odd count would index past the end of the
        // array.
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        for (int i = 0; i < files.Length; i += 2)
            if (files[i + 1] != null)
                File.WriteAllText(Path.Combine(folder, files[i]), files[i + 1]);
        // Main runs with the temp folder as the current directory, and the old directory is
        // restored in finally even if Main throws, so later tests are not affected.
        string current = Environment.CurrentDirectory;
        Environment.CurrentDirectory = folder;
        try
        {
            // Main is looked up as a non-public static method and given an empty argument array.
            // An exception inside it reaches the test wrapped in TargetInvocationException.
            Assembly.Load("postdownload").GetType("postdownload.Program")
                .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] });
        }
        finally
        {
            Environment.CurrentDirectory = current;
        }
        string setup = Path.Combine(folder, "setup.ini");
        // null means Main left no setup.ini in the folder.
        return File.Exists(setup) ? File.ReadAllText(setup) : null;
    }

    [Fact]
    public void SetupLangReplacesEverythingFromTheLanguagesSectionOn()
    {
        // Everything from [Languages] on, including the [0x0409] section, is expected to be
        // replaced by the text of setup_lang.ini.
        Assert.Equal("[Startup]\r\nProduct=PMCommandTool\r\n[Languages]\r\nDefault=0x0411\r\n",
            Run("setup.ini", "[Startup]\r\nProduct=PMCommandTool\r\n[Languages]\r\nDefault=0x0409\r\n[0x0409]\r\nName=English\r\n",
                "setup_lang.ini", "[Languages]\r\nDefault=0x0411\r\n"));
    }

    [Fact]
    public void SetupIniWithoutLanguagesSectionGetsSetupLangAppended()
    {
        // When setup.ini has no [Languages] section, the text of setup_lang.ini is expected after
        // it.
        Assert.Equal("[Startup]\r\n[Languages]\r\n", Run("setup.ini", "[Startup]\r\n", "setup_lang.ini", "[Languages]\r\n"));
    }

    [Fact]
    public void WithoutSetupLangOnlyThePartBeforeLanguagesStays()
    {
        // Without setup_lang.ini, setup.ini is expected to be cut just before [Languages].
        Assert.Equal("[Startup]\r\n", Run("setup.ini", "[Startup]\r\n[Languages]\r\nDefault=0x0409\r\n", "setup_lang.ini", null));
    }
}
