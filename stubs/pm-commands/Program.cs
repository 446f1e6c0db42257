// Stand-in for pm-commands.exe, the printer maker's printer database and PM-command generator,
// which cannot be had here. Written from PMCommandTool's calls only; it answers from
// pm-commands.txt beside it (made-up data for three models) and from its arguments:
//   pm-commands COMMAND [--name="value"...] [--language=L] [--title|--long|--description --remove-line-breaks|--keep-notation]
// A list prints one item a line; `generate` prints U+0007 and the PM commands, "Key=Value" joined
// by ';'; `inspect --PM-commands=... --setting=KEY` prints the value of KEY in them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

static class Program
{
    class Option { public string Command, Name, Key; }
    class Row { public string[] Models; public string Command, Value, English, Japanese; public Dictionary<string, string[]> Conditions; }

    static readonly StringComparer IgnoreCase = StringComparer.OrdinalIgnoreCase;
    static readonly List<Option> options = new List<Option>();
    static readonly List<Row> rows = new List<Row>();
    static readonly Dictionary<string, string> args = new Dictionary<string, string>(IgnoreCase);
    static readonly HashSet<string> flags = new HashSet<string>(IgnoreCase);
    static readonly string[] notConditions = { "application", "language", "printer-model", "PM-commands", "setting" };

    static int Main(string[] argv)
    {
        Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pm-commands.txt"));
        foreach (string arg in argv.Skip(1))
        {
            int i = arg.IndexOf('=');
            if (i > 2)
                args[arg.Substring(2, i - 2)] = arg.Substring(i + 1).Trim();
            else
                flags.Add(arg.TrimStart('-'));
        }
        string cr = Arg("print-resolution-cr") + Arg("print-resolution-h"), pf = Arg("print-resolution-pf") + Arg("print-resolution-v");
        if (cr != "" && pf != "")
            args["print-resolution"] = cr + "x" + pf;
        foreach (string name in new[] { "print-resolution-cr", "print-resolution-pf", "print-resolution-h", "print-resolution-v" })
            args.Remove(name);
        using (StreamWriter output = new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)))
        {
            foreach (string line in Answer(argv.Length > 0 ? argv[0] : ""))
                output.WriteLine(line);
        }
        return 0;
    }

    static void Load(string path)
    {
        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
        {
            if (line.Trim() == "" || line.StartsWith("#"))
                continue;
            string[] f = line.Split('|').Select(s => s.Trim()).Concat(Enumerable.Repeat("", 6)).ToArray();
            if (f[0] == "option")
                options.Add(new Option { Command = f[1], Name = f[2], Key = f[3] == "-" ? null : f[3] });
            else
                rows.Add(new Row
                {
                    Models = f[0].Split(','), Command = f[1], Value = f[2], English = f[3], Japanese = f[4],
                    Conditions = f[5].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(c => c.Split('=')).ToDictionary(c => c[0], c => c[1].Split(','), IgnoreCase),
                });
        }
    }

    static string Arg(string name)
    {
        string value;
        return args.TryGetValue(name, out value) ? value : "";
    }

    static bool Same(string a, string b)
    {
        return IgnoreCase.Equals(a, b);
    }

    static bool ForModel(Row row)
    {
        return row.Models[0] == "*" || row.Models.Contains(Arg("printer-model"), IgnoreCase);
    }

    static IEnumerable<Row> Rows(string command, string value)
    {
        return rows.Where(r => Same(r.Command, command) && Same(r.Value, value) && ForModel(r));
    }

    static bool Offered(string command)
    {
        return Rows(command, "@title").Any();
    }

    // The items of a list that the model offers and that fit every other option the caller names.
    static IEnumerable<Row> Items(string command)
    {
        if (!Offered(command))
            return new Row[0];
        Option own = options.FirstOrDefault(o => Same(o.Command, command));
        return rows.Where(r => Same(r.Command, command) && !r.Value.StartsWith("@") && ForModel(r) && Fits(r, own));
    }

    static bool Fits(Row item, Option own)
    {
        foreach (KeyValuePair<string, string> arg in args)
        {
            string[] allowed;
            if (arg.Value == "" || notConditions.Contains(arg.Key, IgnoreCase))
                continue;
            if (own != null && Same(arg.Key, own.Name))
            {
                if (!Same(arg.Value, item.Value))
                    return false;
                continue;
            }
            if (item.Conditions.TryGetValue(arg.Key, out allowed) && !allowed.Contains(arg.Value, IgnoreCase))
                return false;
            Option other = options.FirstOrDefault(o => Same(o.Name, arg.Key));
            if (own != null && other != null && Rows(other.Command, arg.Value).Any(r =>
                    r.Conditions.TryGetValue(own.Name, out allowed) && !allowed.Contains(item.Value, IgnoreCase)))
                return false;
        }
        return true;
    }

    static string DisplayName(Row row)
    {
        string name = Same(Arg("language"), "Japanese") && row.Japanese != "" ? row.Japanese : row.English;
        return name != "" ? name : row.Value;
    }

    static Dictionary<string, string> ParsePMCommands(string text)
    {
        Dictionary<string, string> pm = new Dictionary<string, string>(IgnoreCase);
        foreach (string command in text.Split(';'))
        {
            int i = command.IndexOf('=');
            if (i > 0)
                pm[command.Substring(0, i).Trim()] = command.Substring(i + 1).Trim();
        }
        return pm;
    }

    // The options of the model that have PM commands.
    static Option[] PMCommandOptions()
    {
        return options.Where(o => o.Key != null && Offered(o.Command)).ToArray();
    }

    static IEnumerable<string> Answer(string command)
    {
        bool knownModel = Rows("printer-models", Arg("printer-model")).Any();
        if (command == "generate")
        {
            if (!knownModel)
                return new[] { string.Format("Unknown printer model \"{0}\".", Arg("printer-model")) };
            Option[] offered = PMCommandOptions();
            Dictionary<string, string> pm = ParsePMCommands(Arg("PM-commands"));
            foreach (Option o in offered)
                if (Arg(o.Name) != "")
                    pm[o.Key] = Arg(o.Name);
            return new[] { "\a" + string.Join(";", offered.Where(o => pm.ContainsKey(o.Key)).Select(o => o.Key + "=" + pm[o.Key])) };
        }
        if (command == "inspect")
        {
            string value;
            return ParsePMCommands(Arg("PM-commands")).TryGetValue(Arg("setting"), out value) && value != "" ? new[] { value } : new string[0];
        }
        if (command == "pmc-spec")
            return knownModel ? new[] { Arg("printer-model") + ": " + string.Join(", ", PMCommandOptions().Select(o => o.Key)) } : new string[0];
        if (flags.Contains("title"))
            return Rows(command, "@title").Take(1).Select(DisplayName);
        if (flags.Contains("description"))
            return Rows(command, "@description").Take(1).Select(DisplayName)
                .SelectMany(d => flags.Contains("remove-line-breaks") ? new[] { d.Replace("\\n", " ") } : d.Split(new[] { "\\n" }, StringSplitOptions.None));
        IEnumerable<Row> items = Items(command);
        if (command.EndsWith("-range"))
            return items.Take(1).SelectMany(r => r.Value.Split(' '));
        return items.Select(r => Arg("language") != "" ? DisplayName(r) : r.Value);
    }
}
