/*
 * The start: plays the game on the console, one command a line from standard input, and prints
 * what the screen shows after each.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    const string Help = "commands: press NAME | level N | tap | space | left S | right S | mouse X | drag DY | wait S | hit ROW COL | paddle | floor [NAME] | catch NAME | quit";

    public static void Main()
    {
        // Both settings make numbers printed by Show use '.' for decimals whatever the machine's
        // locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Player.Begin();
        Console.WriteLine(Help);
        Console.Write(Player.Show());
        string line;
        // Runs until the end of input or a line that is just quit after trimming.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            // Only the first space splits, so rest keeps any later spaces, as hit needs for its
            // row and column.
            var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            var rest = words.Length > 1 ? words[1] : "";
            Console.WriteLine("> " + line.Trim());
            if (!Do(words[0], rest)) Console.WriteLine("not done: " + Help);
            Console.Write(Player.Show());
        }
    }

    /// <summary>
    /// Bad text throws FormatException, which Do turns into false.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static bool Do(string command, string rest)
    {
        try
        {
            switch (command)
            {
                case "press": return Player.Press(rest);
                // The cast truncates: level 2.7 picks level 2.
                case "level": return Player.Level((int)Number(rest));
                case "tap": Player.Tap(); return true;
                case "space": Player.Space(); return true;
                case "left": Player.Keys(-1, Number(rest)); return true;
                case "right": Player.Keys(1, Number(rest)); return true;
                case "mouse": Player.Mouse(Number(rest)); return true;
                case "drag": Player.Drag(Number(rest)); return true;
                case "wait": Player.Wait(Number(rest)); return true;
                case "hit":
                    var place = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    // A single number leaves place[1] out of range; the exception is caught below
                    // and the command reports false.
                    return Player.Contact(Player.Ball, Player.Brick((int)Number(place[0]), (int)Number(place[1])));
                case "paddle": return Player.Contact(Player.Ball, Player.Find("Paddle"));
                // Without a name the ball touches the floor, otherwise the first bonus whose name
                // starts with it.
                case "floor": return Player.Contact(rest == "" ? Player.Ball : Player.Bonus(rest), Player.Find("Floor"));
                case "catch": return Player.Contact(Player.Find("Paddle"), Player.Bonus(rest));
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { }
        // Unknown commands fall out of the switch to here.
        return false;
    }
}
