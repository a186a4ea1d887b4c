// Starts the game: builds scene LEVEL (default 0, the main menu) for PLATFORM, then runs the
// commands typed on standard input until the input ends or the game quits.
using System;
using UnityEngine;

var level = args.Length > 0 ? int.Parse(args[0]) : 0;
var platform = args.Length > 1 ? Enum.Parse<RuntimePlatform>(args[1]) : RuntimePlatform.WindowsPlayer;
var host = new Host(level, platform, "game.prefs", Console.Out);
string line;
while (!World.quit && (line = Console.ReadLine()) != null) host.Run(line);
