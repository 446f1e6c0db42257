// Stand-in for modify-print-data.change-PM-commands.exe, the printer maker's tool that rewrites the
// PM commands of print data, which cannot be had here. Only what PMCommandTool calls:
//   modify-print-data.change-PM-commands -i IN -o OUT --PM-commands="..."
// writes OUT as IN with the given PM commands in place of IN's first line "PM-commands: ..."
// (added when IN has none); the rest of the data is copied unchanged (see rtltotiff's stand-in).
using System;
using System.IO;
using System.Text;

static class Program
{
    const string Header = "PM-commands: ";

    static int Main(string[] args)
    {
        string input = null, output = null, pmCommands = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "-i" && i + 1 < args.Length)
                input = args[++i];
            else if (args[i] == "-o" && i + 1 < args.Length)
                output = args[++i];
            else if (args[i].StartsWith("--PM-commands="))
                pmCommands = args[i].Substring("--PM-commands=".Length);
        }
        if (input == null || output == null || pmCommands == null)
        {
            Console.Error.WriteLine("usage: modify-print-data.change-PM-commands -i IN -o OUT --PM-commands=\"...\"");
            return 2;
        }
        byte[] data = File.ReadAllBytes(input);
        int start = 0;
        if (data.Length >= Header.Length && Encoding.ASCII.GetString(data, 0, Header.Length) == Header)
        {
            start = Array.IndexOf(data, (byte)'\n') + 1;
            if (start == 0)
                start = data.Length;
        }
        using (FileStream stream = File.Create(output))
        {
            byte[] header = Encoding.UTF8.GetBytes(Header + pmCommands + "\n");
            stream.Write(header, 0, header.Length);
            stream.Write(data, start, data.Length - start);
        }
        return 0;
    }
}
