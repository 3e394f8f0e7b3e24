// Does the engine's part: starts the game, runs its frames at 60 a second, then prints the scene.
using System;
using System.Globalization;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3;
new GameObject("GameManager").AddComponent<GameManager>();
// The default of 3 seconds gives 180 frames of 1/60 s each.
for (int i = 0; i < seconds * 60; i++)
{
    Player.Frame(1f / 60);
}
foreach (GameObject obj in Player.Objects)
{
    // Only root objects start a print, because Print reaches the children itself.
    if (obj.transform.parent == null)
    {
        Print(obj.transform, "");
    }
}

void Print(Transform transform, string indent)
{
    Console.WriteLine(indent + transform.name + ": " + string.Join(", ", Array.ConvertAll(transform.gameObject.GetComponents<Component>(), component => component.GetType().Name)));
    foreach (Transform child in transform)
    {
        Print(child, indent + "    ");
    }
}
