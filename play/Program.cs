using System;
using System.Globalization;
using UnityEngine;

// The start: builds the scene, then plays the typed input a line at a time until it ends or the game quits.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
GameScene scene = new GameScene();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
	scene.Run(line);
}
