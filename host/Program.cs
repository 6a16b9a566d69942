using System;
using System.IO;
using UnityEngine;

// The start: builds the scene once, then reads one command a line from standard input:
// tap NAME, wait SECONDS, look, quit (end of input quits too). --data DIR picks the save folder.
public static class Program
{
    public static void Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "save");
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") data = args[i + 1];
        Scene.Build(data);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (line == "quit") break;
            string arg = line.Contains(' ') ? line.Substring(line.IndexOf(' ') + 1).Trim() : "";
            if (line.StartsWith("tap ")) Player.Tap(arg);
            else if (line.StartsWith("wait ") && float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float s)) Player.Wait(s);
            else if (line == "look") Console.Write(Player.Look());
            else Console.WriteLine("commands: tap NAME, wait SECONDS, look, quit");
        }
        EngineLoop.Quit();
    }
}
