using System;
using System.Linq;

// Starts the game at the splash scene and turns each line of standard input into a command (see Host.Run).
// --save DIR (or HIDDEN_OBJECTS_SAVE) sets the save folder; --cheats, --webgl and --fps set the scene options.
string save = args.SkipWhile(a => a != "--save").Skip(1).FirstOrDefault() ?? Environment.GetEnvironmentVariable("HIDDEN_OBJECTS_SAVE") ?? "save";
Host.cheats = args.Contains("--cheats");
Host.webGlDemo = args.Contains("--webgl");
Host.showFps = args.Contains("--fps");
Host.Start(save);
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    try { Console.Write(Host.Run(line)); }
    catch (Exception e) { Console.WriteLine("error: " + e); }
}
