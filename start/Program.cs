// The start: does the engine host's part. It loads the first scene through the engine stand-in,
// runs its frames and reads typed commands for what a player does, then prints what the screen
// shows. Commands: tap <path>, wait <seconds>, joy <x> <y>, release, touch <path> [seconds],
// swipe <x> <y>, show, quit. A path is an object's full path or the end of it.
using System;
using System.Globalization;
using System.Linq;
using HedgehogTeam.EasyTouch;
using UnityEngine;

static class Program
{
    static int Main()
    {
        Debug.Echo = true;
        Host.LoadScene("Boot");
        Host.Step();
        Console.Write(Host.Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(word[0].Length).Trim();
            switch (word[0])
            {
                case "tap":
                    if (!Host.Tap(rest)) Console.WriteLine("(nothing to tap at " + rest + ")");
                    Host.Step();
                    break;
                case "wait":
                    Host.Wait(Number(word[1]));
                    break;
                case "joy":
                case "release":
                    PlayerController player = Joystick();
                    if (player == null) Console.WriteLine("(no joystick)");
                    else if (word[0] == "joy") player.OnMoveJoy(new Vector2(Number(word[1]), Number(word[2])));
                    else player.OnStopPlayer();
                    Host.Step();
                    break;
                case "touch":
                    if (!Host.Touch(word[1], word.Length > 2 ? Number(word[2]) : 0)) Console.WriteLine("(nothing to touch at " + word[1] + ")");
                    break;
                case "swipe":
                    EasyTouch.Swipe(new Vector3(Number(word[1]), Number(word[2]), 0), 0.5f);
                    break;
                case "show":
                    break;
                case "quit":
                    Host.Quit();
                    return 0;
                default:
                    Console.WriteLine("(unknown command)");
                    continue;
            }
            Console.Write(Host.Describe());
        }
        Host.Quit();
        return 0;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>The joystick calls the hero's OnMoveJoy and OnStopPlayer while it is shown.</summary>
    static PlayerController Joystick()
    {
        GameObject joystick = Host.Find("Joystick");
        if (joystick == null || !joystick.activeInHierarchy) return null;
        return Host.Find("Player")?.GetComponent<PlayerController>();
    }
}
