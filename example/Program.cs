using System;
using UnityEngine;

// dotnet run --project example [-- INDEX]: opens build scene INDEX and plays commands from
// standard input, one a line, until its end or until the game quits.
var game = new Game(args.Length > 0 ? int.Parse(args[0]) : 0);
Console.Write(game.Run("wait 0.02"));
string line;
while (!Application.quitting && (line = Console.ReadLine()) != null)
{
    Console.WriteLine("> " + line);
    Console.Write(game.Run(line));
}
