// The host's start: dotnet run --project host [-- DATA_DIR], then one command a line on standard input.
using System;
using Host;

string dir = args.Length > 0 ? args[0] : "save";
Game.Start(dir);
Game.Frames(1);
Console.WriteLine(Game.Status());
string line;
while (!Game.Quit && (line = Console.ReadLine()) != null)
    Console.WriteLine(Game.Run(line));
