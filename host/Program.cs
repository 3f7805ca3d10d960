// Starts the game (scene 0) and answers the commands read from standard input, one a line; the end of input quits.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        GameHost.Setup();
        GameHost.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line.Trim());
            string answer = GameHost.Execute(line);
            if (answer.Length > 0)
            {
                Console.WriteLine(answer);
            }
            // `quit`, or the game's own Application.Quit (e.g. the main menu's exit): the program ends.
            if (Engine.QuitRequested)
            {
                return 0;
            }
        }
        GameHost.Quit();
        return 0;
    }
}
