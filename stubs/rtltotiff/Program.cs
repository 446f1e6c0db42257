// Stand-in for rtltotiff.exe, the printer maker's print-data converter, which cannot be had here.
// Only what PMCommandTool calls: `rtltotiff FILE --print-PM-commands` prints \a (backslash, a) and the
// PM commands of FILE. The stand-ins' print data is a first line "PM-commands: ..." and then the
// data itself; a file without that line has no PM commands, and nothing is printed.
using System;
using System.IO;
using System.Linq;

static class Program
{
    const string Header = "PM-commands: ";

    static int Main(string[] args)
    {
        string file = args.FirstOrDefault(a => !a.StartsWith("--"));
        if (file == null || !args.Contains("--print-PM-commands"))
        {
            Console.Error.WriteLine("usage: rtltotiff FILE --print-PM-commands");
            return 2;
        }
        using (StreamReader reader = new StreamReader(file))
        {
            string line = reader.ReadLine();
            if (line != null && line.StartsWith(Header))
                Console.WriteLine("\\a" + line.Substring(Header.Length));
        }
        return 0;
    }
}
