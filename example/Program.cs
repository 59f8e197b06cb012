// Starts the scene and reads commands, one a line, until input ends:
//   click NAME, type NAME TEXT, wait SECONDS
// NAME is the control's field name in UIController. The screen is printed after each command.
using System;

var scene = new Scene();
Console.WriteLine(scene.Screen());
string line;
while ((line = Console.ReadLine()) != null)
{
    // At most three parts, so the typed TEXT keeps its spaces; an empty line gives one empty word
    // and gets the help.
    string[] words = line.Trim().Split(' ', 3);
    if (words[0] == "click" && words.Length == 2)
        scene.Click(words[1]);
    else if (words[0] == "type" && words.Length >= 2)
        scene.Type(words[1], words.Length == 3 ? words[2] : "");
    else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
        scene.Wait(seconds);
    else
    {
        Console.WriteLine("commands: click NAME, type NAME TEXT, wait SECONDS");
        // A bad command leaves the screen unprinted.
        continue;
    }
    Console.WriteLine(scene.Screen());
}
