// The host example: it does Unity's part and no more. It sets the data and save folders, loads scene
// `splash`, and runs frames at 30 per game second, reading one command a line from standard input:
//   wait S | click X Y | move X Y | key NAME | type TEXT | screen | quit
// Options: --data DIR (default: the repo's data/), --saves DIR (default: a folder in the user's local
// application data), --screen WxH (default 1024x768).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        string data = null, saves = null;
        int width = 1024, height = 768;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--saves") saves = args[i + 1];
            else if (args[i] == "--screen") { var p = args[i + 1].Split('x'); width = int.Parse(p[0]); height = int.Parse(p[1]); }
        }
        data ??= FindData();
        saves ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "oz-tower-defence");
        GC.KeepAlive(typeof(Global));
        Engine.Boot(data, saves, "splash", width, height);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            string arg = w.Length > 1 ? w[1] : "";
            switch (w[0])
            {
                case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); break;
                case "click": { var p = Nums(arg); Input.QueueClick(p[0], p[1]); Engine.Frame(); break; }
                case "move": { var p = Nums(arg); Input.QueueMove(p[0], p[1]); Engine.Frame(); break; }
                case "key": Input.QueueKey(Enum.Parse<KeyCode>(arg)); Engine.Frame(); break;
                case "type": Input.QueueText(arg); Engine.Frame(); break;
                case "screen":
                    Console.WriteLine($"--- screen at {Time.time:0.00}s ({Screen.width}x{Screen.height}, level {Application.loadedLevelName}) ---");
                    // a stroked label is nine labels of one text a pixel around the front one (the shadows in a style
                    // named like the front's): print the front one only
                    var shown = GUI.LastFrame;
                    for (int i = 0; i < shown.Count; i++)
                    {
                        var e = shown[i];
                        bool shadow = false;
                        for (int j = i + 1; j < shown.Count && j <= i + 8 && !shadow; j++)
                            shadow = shown[j].Kind == e.Kind && shown[j].Text == e.Text && (e.Style ?? "").StartsWith(shown[j].Style ?? "")
                                && Math.Abs(shown[j].Rect.x - e.Rect.x) <= 1 && Math.Abs(shown[j].Rect.y - e.Rect.y) <= 1;
                        if (!shadow) Console.WriteLine(e);
                    }
                    break;
                case "quit": return 0;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("the game quit");
        return 0;
    }

    static float[] Nums(string s) => Array.ConvertAll(s.Split(' ', StringSplitOptions.RemoveEmptyEntries), x => float.Parse(x, CultureInfo.InvariantCulture));

    static string FindData()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "data")) && File.Exists(Path.Combine(dir.FullName, "data", "splash")))
                return Path.Combine(dir.FullName, "data");
        return Path.Combine(Directory.GetCurrentDirectory(), "data");
    }
}
