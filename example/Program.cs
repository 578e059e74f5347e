// The start: plays Unity's part for the game. Reads commands, one a line, from standard input (see README.md).
using System;
using UnityEngine;

Scenes.Start();
Engine.Frame(Host.FrameTime);
string line;
while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Host.Run(line, Console.Out))
{
}
