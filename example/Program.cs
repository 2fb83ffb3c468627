// The start: builds the game's scene, then plays each typed line "SECONDS [KEY ...]" and prints the state.
using System;
using System.Globalization;
using System.Linq;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
airshipScene scene = new airshipScene();
Console.WriteLine("Type SECONDS [KEY ...]; keys: " + string.Join(" ", airshipScene.keys.Keys));
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0 || !float.TryParse(words[0], out float seconds) || !float.IsFinite(seconds) || seconds < 0
        || words.Skip(1).Any(key => !airshipScene.keys.ContainsKey(key)))
    {
        Console.WriteLine("can't read: " + line);
        continue;
    }
    scene.play(seconds, words.Skip(1).ToArray());
    Console.WriteLine(scene.state());
}
