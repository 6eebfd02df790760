// The start: does the engine's part for the battle scene. Presses are read one a line; after each,
// one second of game time runs and the HUD is printed. At the end of input the battle runs on
// until a scene is loaded.
using System;
using UnityEngine.SceneManagement;

var scene = new BattleScene();
// The first frame shows before anyone can press a button.
scene.Run(1);
string line;
while (!scene.Loaded && (line = Console.ReadLine()) != null)
{
    scene.Press(line);
    scene.Run(60);
    Console.WriteLine(scene.Hud());
}
if (!scene.Loaded)
{
    while (!scene.Loaded)
        scene.Run(60);
    Console.WriteLine(scene.Hud());
}
Console.WriteLine("Scene " + SceneManager.loadedScene + " loaded.");
