using System;

// Plays the game as Unity would: builds the scene, then runs the player's commands from standard
// input until they end or the game quits.
Scene.Load();
var player = new Player(Console.Out);
string line;
while (!player.HasQuit && (line = Console.ReadLine()) != null)
{
    player.Run(line);
}
