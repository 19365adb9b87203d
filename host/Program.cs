// Runs the game from its first level, fed by an input script (a file, or standard input): one
// event a line, "TIME down|up NAME", "TIME axis NAME VALUE" or "TIME quit", times in seconds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        string script = args.Length > 0 ? File.ReadAllText(args[0]) : Console.In.ReadToEnd();
        List<string[]> events = script.Split('\n')
            .Select(line => line.Split('#')[0].Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            .Where(words => words.Length > 0)
            .OrderBy(words => double.Parse(words[0]))
            .ToList();
        Host.Boot();
        for (int frame = 0; ; frame++)
        {
            while (events.Count > 0 && double.Parse(events[0][0]) <= frame / 60.0 + 1e-9)
            {
                string[] e = events[0];
                events.RemoveAt(0);
                if (e[1] == "quit")
                    return;
                if (e[1] == "axis")
                    Input.SetAxis(e[2], float.Parse(e[3]));
                else
                    Input.SetKey(e[2], e[1] == "down");
            }
            Engine.Frame();
        }
    }
}
